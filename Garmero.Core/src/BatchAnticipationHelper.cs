/*
 * Extension methods that turn a BatchAnticipationInfoModel into display decisions. They compare
 * its boleto balance against its boleto limit and read its anticipation flags, and none of them
 * change the model.
 */
namespace Garmero.Core
{
    public static class BatchAnticipationHelper
    {
        /// <summary>
        /// Returns the smaller of balance and limit: a balance of 500 with a limit of 300 gives
        /// 300. On a tie the balance is returned, which equals the limit.
        /// </summary>
        public static decimal GetAvaiableBoletoValue(this BatchAnticipationInfoModel batchAnticipationInfoModel)
        {
            if (batchAnticipationInfoModel.BoletoBalanceAvailable > batchAnticipationInfoModel.BoletoLimitAvailable)
            {
                return batchAnticipationInfoModel.BoletoLimitAvailable;
            }

            return batchAnticipationInfoModel.BoletoBalanceAvailable;
        }

        public static bool HasLimitToAnticipate(this BatchAnticipationInfoModel batchAnticipationInfoModel)
        {
            return !DecimalUtils.IsZero(batchAnticipationInfoModel.TotalBalanceAvailable);
        }

        /// <summary>
        /// True exactly when GetAvaiableBoletoValue is capped by the limit, because both use the
        /// same strict comparison.
        /// </summary>
        public static bool ShouldShowLimitIncrementMessage(this BatchAnticipationInfoModel batchAnticipationInfoModel)
        {
            return batchAnticipationInfoModel.BoletoBalanceAvailable > batchAnticipationInfoModel.BoletoLimitAvailable;
        }

        public static bool ShouldShowFullScreenEmptyStateMessageSolvePendencies(
            this BatchAnticipationInfoModel batchAnticipationInfoModel)
        {
            return !batchAnticipationInfoModel.CanAnticipate && !batchAnticipationInfoModel.HasAlreadyAnticipated;
        }

        public static bool ShouldShowEmptyStateMessageSendPayment(
            this BatchAnticipationInfoModel batchAnticipationInfoModel)
        {
            return batchAnticipationInfoModel.CanAnticipate && !batchAnticipationInfoModel.HasCreatedPayments;
        }
    }
}
