/*
 * A Pix transfer request that passes through the synchronous critical action flow and carries an
 * address key, external account details, or both.
 */
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.Pix.AddressKey;
using Newtonsoft.Json;

namespace Garmero.Core.Models.Pix.Transfer.Request
{
    public class PixTransferRequestDTO : SynchronousCriticalAction
    {
        public decimal Value { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// When AddressKey or ExternalAccount is null, it is left out of the JSON instead of being
        /// written as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public PixTransferAddressKeyDTO AddressKey { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public PixTransferExternalAccountDTO ExternalAccount { get; set; }
    }
}
