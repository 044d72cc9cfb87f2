/*
 * Carries what is needed to create a Pix QR code: key id, value with interest, fine and discount,
 * dates and payer.
 */
using Garmero.Core.Models.Pix.QrCode.Enums;

namespace Garmero.Core.Models.Pix.QrCode.Create.Request
{
    public class PixCreateQrCodeRequestDTO
    {
        /// <summary>
        /// Type is fixed at construction and Payer starts empty, so callers can set its fields
        /// without a null check. There is no parameterless constructor.
        /// </summary>
        public PixCreateQrCodeRequestDTO(PixQrCodeType type)
        {
            Type = type;
            Payer = new PixQrCodePayerDataDTO();
        }

        public string AddressKeyId { get; set; }

        public string Description { get; set; }

        public decimal Value { get; set; }

        public decimal Interest { get; set; }

        public decimal Fine { get; set; }

        public decimal Discount { get; set; }

        public string DueDate { get; set; }

        public string ExpirationDate { get; set; }

        public PixQrCodeType Type { get; set; }

        public PixQrCodePayerDataDTO Payer { get; set; }
    }
}
