/*
 * Holds a QR code as an encoded image plus its text payload.
 */
namespace Garmero.Core.Models.Pix.QrCode.Create
{
    public class PixQrCodeDTO
    {
        public string EncodedImage { get; set; }

        public string Payload { get; set; }
    }
}
