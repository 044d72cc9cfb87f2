/*
 * How a Pix transaction originated: manual, address key, or QR code variants.
 */
namespace Garmero.Core.Models.Pix.Transactions.Enums {

    public enum PixTransactionOriginType {
        MANUAL,
        ADDRESS_KEY,
        STATIC_QRCODE,
        DYNAMIC_QRCODE,
        LINK_STATIC_QRCODE,
        LINK_DYNAMIC_QRCODE
    }
}
