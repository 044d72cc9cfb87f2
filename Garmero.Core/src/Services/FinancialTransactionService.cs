/*
 * Extension method that tells whether a financial-transaction entry links to a payment, a
 * transfer, an anticipation or a Pix transaction.
 */
using Garmero.Core.Models.FinancialTransaction;

namespace Garmero.Core.Services
{
    public static class FinancialTransactionService
    {
        /// <summary>
        /// Checks the four ids in order and returns true at the first non-empty one. If all four
        /// are null or empty, it returns false.
        /// </summary>
        public static bool HasAction(this FinancialTransaction financialTransaction)
        {
            if (!string.IsNullOrEmpty(financialTransaction.PaymentId))
            {
                return true;
            }

            if (!string.IsNullOrEmpty(financialTransaction.TransferId))
            {
                return true;
            }

            if (!string.IsNullOrEmpty(financialTransaction.AnticipationId))
            {
                return true;
            }

            if (!string.IsNullOrEmpty(financialTransaction.PixTransactionId))
            {
                return true;
            }

            return false;
        }
    }
}
