/*
 * Holds only the description carried by a static QR code.
 */
namespace Garmero.Core.Models.Pix.QrCode
{
    public class PixStaticQrCodeInfoDTO
    {
        public string Description { get; set; }
    }
}
