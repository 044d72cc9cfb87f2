/*
 * Identifies the destination key of a transfer by its text and a typed enum.
 */
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Enums;

namespace Garmero.Core.Models.Pix.Transfer.Request
{
    public class PixTransferAddressKeyDTO
    {
        public string Key { get; set; }

        public PixAddressKeyType Type { get; set; }

        /// <summary>
        /// Copies Key and takes Type from TypeEnum, parsing the source's string once. The
        /// parameterless constructor leaves Key null and Type at its default value.
        /// </summary>
        public PixTransferAddressKeyDTO(PixExternalAddressKeyDTO pixExternalAddressKeyDTO)
        {
            Key = pixExternalAddressKeyDTO.Key;
            Type = pixExternalAddressKeyDTO.TypeEnum;
        }

        public PixTransferAddressKeyDTO()
        {
        }
    }
}
