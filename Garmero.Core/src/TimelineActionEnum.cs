/*
 * Enumerates timeline action codes by position, from SMS_SENT at 0 to SENT_TO_BANK at 25.
 */
namespace Garmero.Core
{
    /// <summary>
    /// SMS_SENT is 0 and the default; NONE is last at 18.
    /// </summary>
    public enum TimelineActionEnum
    {
        SMS_SENT,
        SMS_FAILED,
        EMAIL_SENT,
        EMAIL_PROCESSED,
        EMAIL_DELIVERED,
        EMAIL_OPEN,
        EMAIL_INVOICE_CLICK,
        EMAIL_DROPPED,
        EMAIL_DEFERRED,
        EMAIL_BOUNCE,
        EMAIL_UNSUBSCRIBE,
        EMAIL_SPAMREPORT,
        PAYMENT_UNEXPECTED_VALUE,
        PAYMENT_POSTAL_SERVICE_SENT,
        PAYMENT_POSTAL_SERVICE_DELIVERY_FAIL,
        PAYMENT_DEPOSIT_RECEIPT_REMINDER,
        REFUND_REQUEST_CREATED,
        REFUND_REQUEST_EXPIRED,
        NONE,
        /// <summary>
        /// Values continue past NONE: EMAIL_OPENED_INTEGRATION is 19 and SENT_TO_BANK is 25. Adding
        /// entries only after the last one keeps every earlier value unchanged.
        /// </summary>
        EMAIL_OPENED_INTEGRATION,
        HAS_ARRIVED,
        POSTAL_SERVICE_DELIVERED,
        POSTAL_SERVICE_RETURNED,
        POSTAL_SERVICE_SIGNED,
        POSTAL_SERVICE_WAITING_SIGNATURE,
        SENT_TO_BANK
    }
}
