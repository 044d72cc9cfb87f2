/*
 * Lists the states of a payment receiving item; NONE, value 0, is the default.
 */
namespace Garmero.Core
{
    public enum PaymentReceivingItemStatus
    {
        NONE,
        PENDING,
        RECEIVED,
        DEBITED
    }
}
