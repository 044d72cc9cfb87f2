/*
 * Represents a registered Pix key with status, type and an optional QR code. TypeEnum and
 * StatusEnum parse the stored strings on every read.
 */
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.QrCode.Create;

namespace Garmero.Core.Models.Pix.AddressKey
{
    public class PixAddressKeyDTO
    {
        public string Id { get; set; }

        public string Key { get; set; }

        public string Status { get; set; }

        public string Type { get; set; }

        public string DateCreated { get; set; }

        public bool CanBeDeleted { get; set; }

        public PixQrCodeDTO QrCode { get; set; }

        public PixAddressKeyType TypeEnum => EnumUtils.GetEnum<PixAddressKeyType>(Type);

        public PixAddressKeyStatus StatusEnum => EnumUtils.GetEnum<PixAddressKeyStatus>(Status);

        /// <summary>
        /// The null-conditional read returns false when QrCode is null or its EncodedImage is null
        /// or empty, without throwing.
        /// </summary>
        public bool CanShareQrCode()
        {
            return !string.IsNullOrEmpty(QrCode?.EncodedImage);
        }
    }
}
