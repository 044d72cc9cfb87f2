/*
 * Builds a key claim request from a key request by copying its key, key type and ownership
 * confirmation token.
 */
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.AddressKey.Request;

namespace Garmero.Core.Models.Pix.AddressKey.Claims.Request
{
    public class PixCreateAddressKeyClaimRequestDTO
    {
        /// <summary>
        /// Reads three properties of the argument, so a null argument throws
        /// NullReferenceException. Later changes to that object are not reflected here.
        /// </summary>
        public PixCreateAddressKeyClaimRequestDTO(PixAddressKeyRequestDTO pixAddressKeyRequestDTO)
        {
            PixKey = pixAddressKeyRequestDTO.Key;
            PixKeyType = pixAddressKeyRequestDTO.Type;
            OwnershipConfirmationToken = pixAddressKeyRequestDTO.OwnershipConfirmationToken;
        }

        public PixAddressKeyType PixKeyType { get; set; }

        public string PixKey { get; set; }

        public string OwnershipConfirmationToken { get; set; }
    }
}
