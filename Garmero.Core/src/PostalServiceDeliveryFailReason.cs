/*
 * Reasons a postal delivery can fail; MOVED is 0 and the default, so NONE (9) must be set
 * explicitly.
 */
namespace Garmero.Core {
    public enum PostalServiceDeliveryFailReason {
        MOVED,
        INCORRECT_ADDRESS,
        ADDRESS_NUMBER_NONEXISTENT,
        RECIPIENT_DECEASED,
        RECIPIENT_UNKNOWN,
        RECIPIENT_REFUSED,
        RECIPIENT_AWAY,
        UNSOUGHT,
        OTHERS,
        NONE
    }
}
