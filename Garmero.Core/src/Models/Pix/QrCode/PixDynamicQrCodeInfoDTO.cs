/*
 * Details of a dynamic QR code: the original value with interest, fine and discount, due and
 * expiration dates as strings, the payer and extra key-value entries.
 */
using System.Collections.Generic;

namespace Garmero.Core.Models.Pix.QrCode
{
    public class PixDynamicQrCodeInfoDTO
    {
        public decimal OriginalValue { get; set; }

        public decimal Interest { get; set; }

        public decimal Fine { get; set; }

        public decimal Discount { get; set; }

        public string DueDate { get; set; }

        public string ExpirationDate { get; set; }

        public string RequestedInformationForPayment { get; set; }

        public PixQrCodePayerDataDTO Payer { get; set; }

        public List<PixAdditionalInfoDTO> AdditionalInfo { get; set; }
    }
}
