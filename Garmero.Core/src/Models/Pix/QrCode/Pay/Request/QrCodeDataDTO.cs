/*
 * Wraps the QR code payload text that is sent when paying.
 */
namespace Garmero.Core.Models.Pix.QrCode.Pay.Request
{
    public class QrCodeDataDTO
    {
        public string Payload { get; set; }
    }
}
