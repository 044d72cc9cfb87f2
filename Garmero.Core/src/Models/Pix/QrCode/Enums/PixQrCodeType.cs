/*
 * Whether a Pix QR code is STATIC (0) or DYNAMIC (1).
 */
namespace Garmero.Core.Models.Pix.QrCode.Enums {
    public enum PixQrCodeType {
        STATIC,
        DYNAMIC
    }
}
