/*
 * Result of decoding a Pix QR code: the receiver, final value, whether the value may change and
 * errors listed in CanBePaidValidation. DynamicInfo and StaticInfo hold the details for each kind
 * of QR code.
 */
using System.Collections.Generic;
using Garmero.Core.Models.Error;

namespace Garmero.Core.Models.Pix.QrCode
{
    public class PixDecodedQrCodeDTO
    {
        public string ConciliationIdentifier { get; set; }

        public bool CanUpdateValue { get; set; }

        public string PixKey { get; set; }

        public decimal FinalValue { get; set; }

        public List<GarmeroErrorDTO> CanBePaidValidation { get; set; }

        public PixReceiverDataDTO Receiver { get; set; }

        public PixDynamicQrCodeInfoDTO DynamicInfo { get; set; }

        public PixStaticQrCodeInfoDTO StaticInfo { get; set; }
    }
}
