/*
 * Status predicates for payments and related flows, each an extension on StatusEnum. The two list
 * methods build new arrays that back CantPayWithCreditCard and DunningHasBeenProcessed through
 * LINQ Contains. The rest compare against a single status or a small fixed set.
 */
using System.Linq;

namespace Garmero.Core
{
    public static class PaymentStatusMethods
    {
        /// <summary>
        /// Statuses where the payment is already settled, refunded, or in chargeback or dunning.
        /// Both statuses from WithDunningStatusList are included, so a payment in dunning also
        /// cannot be paid by card.
        /// </summary>
        public static StatusEnum[] CantPayWithCreditCardStatusList()
        {
            return
                new[]
                {
                    StatusEnum.RECEIVED,
                    StatusEnum.CONFIRMED,
                    StatusEnum.REFUNDED,
                    StatusEnum.RECEIVED_IN_CASH,
                    StatusEnum.CHARGEBACK_REQUESTED,
                    StatusEnum.CHARGEBACK_DISPUTE,
                    StatusEnum.AWAITING_CHARGEBACK_REVERSAL,
                    StatusEnum.DUNNING_RECEIVED,
                    StatusEnum.DUNNING_REQUESTED
                };
        }

        public static StatusEnum[] WithDunningStatusList()
        {
            return
                new[]
                {
                    StatusEnum.DUNNING_RECEIVED,
                    StatusEnum.DUNNING_REQUESTED
                };
        }

        public static bool DunningHasBeenProcessed(this StatusEnum statusEnum)
        {
            return WithDunningStatusList().Contains(statusEnum);
        }

        public static bool CantPayWithCreditCard(this StatusEnum status)
        {
            return CantPayWithCreditCardStatusList().Contains(status);
        }

        /// <summary>
        /// PENDING counts as scheduled or sent here and also satisfies IsPending and
        /// IsPendingOrRejected, so these predicates can all be true for one status.
        /// </summary>
        public static bool ScheduledOrSent(this StatusEnum status)
        {
            return status == StatusEnum.AWAITING_TO_BE_PROCESSED
                   || status == StatusEnum.PENDING
                   || status == StatusEnum.PROCESSED;
        }

        public static bool IsPending(this StatusEnum status)
        {
            return status == StatusEnum.PENDING;
        }

        /// <summary>
        /// Covers PENDING and REJECTED, so it is true whenever IsPending or IsRejected is true.
        /// </summary>
        public static bool IsPendingOrRejected(this StatusEnum status)
        {
            return status == StatusEnum.PENDING
                   || status == StatusEnum.REJECTED;
        }

        public static bool IsApproved(this StatusEnum status)
        {
            return status == StatusEnum.APPROVED;
        }

        public static bool IsNeedAttention(this StatusEnum status)
        {
            return status == StatusEnum.NEED_ATTENTION;
        }

        public static bool IsCompleted(this StatusEnum status)
        {
            return status == StatusEnum.COMPLETED;
        }

        public static bool IsDone(this StatusEnum status)
        {
            return status == StatusEnum.DONE;
        }

        public static bool IsRejected(this StatusEnum status)
        {
            return status == StatusEnum.REJECTED;
        }
    }
}
