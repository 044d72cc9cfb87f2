/*
 * One key and value pair of extra data carried by a QR code.
 */
namespace Garmero.Core.Models.Pix.QrCode
{
    public class PixAdditionalInfoDTO
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
