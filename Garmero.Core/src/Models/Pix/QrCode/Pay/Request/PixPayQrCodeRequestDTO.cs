/*
 * A QR code payment sent through SynchronousCriticalActionService. The constructor creates QrCode
 * so that Payload can be assigned at once.
 */
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core.Models.Pix.QrCode.Pay.Request
{
    public class PixPayQrCodeRequestDTO : SynchronousCriticalAction
    {
        public QrCodeDataDTO QrCode { get; set; }

        public decimal Value { get; set; }

        public string Description { get; set; }

        public PixPayQrCodeRequestDTO()
        {
            QrCode = new QrCodeDataDTO();
        }
    }
}
