/*
 * Single-value StatusEnum checks that test equality only, so NONE makes IsNone true and every
 * other method false. PaymentStatusMethods extends the same enum, so a method name must stay
 * unique across the two classes.
 */
namespace Garmero.Core
{
    public static class StatusEnumMethods
    {
        public static bool IsReceivedInCash(this StatusEnum status)
        {
            return status == StatusEnum.RECEIVED_IN_CASH;
        }

        public static bool IsNone(this StatusEnum status)
        {
            return status == StatusEnum.NONE;
        }

        public static bool IsCancelled(this StatusEnum status)
        {
            return status == StatusEnum.CANCELLED;
        }

        public static bool IsFailed(this StatusEnum status)
        {
            return status == StatusEnum.FAILED;
        }

        public static bool IsOverdue(this StatusEnum status)
        {
            return status == StatusEnum.OVERDUE;
        }

        public static bool IsPaid(this StatusEnum status)
        {
            return status == StatusEnum.PAID;
        }
    }
}
