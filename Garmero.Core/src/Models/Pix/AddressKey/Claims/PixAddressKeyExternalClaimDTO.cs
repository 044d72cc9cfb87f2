/*
 * Describes a claim on a Pix key, with the key and claimer attached. TypeEnum parses the Type
 * string through EnumUtils on each read, so Type is the stored state.
 */
using Garmero.Core.Models.Pix.AddressKey.Claims.Enums;

namespace Garmero.Core.Models.Pix.AddressKey.Claims
{
    public class PixAddressKeyExternalClaimDTO
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public bool CanBeCancelled { get; set; }

        public PixAddressKeyDTO AddressKey { get; set; }

        public PixAddressKeyExternalClaimClaimerDTO Claimer { get; set; }

        public PixAddressKeyClaimType TypeEnum => EnumUtils.GetEnum<PixAddressKeyClaimType>(Type);
    }
}
