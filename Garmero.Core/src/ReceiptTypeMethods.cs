/*
 * Tells whether a receipt type is ANTICIPATION, the only value it recognises.
 */
namespace Garmero.Core
{
    public static class ReceiptTypeMethods
    {
        public static bool IsAnticipation(this ReceiptType receiptType)
        {
            return receiptType == ReceiptType.ANTICIPATION;
        }
    }
}
