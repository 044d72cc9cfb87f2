/*
 * Classifies a Pix transaction type as credit: only DEBIT_REFUND and CREDIT qualify, and every
 * other value returns false.
 */
namespace Garmero.Core.Models.Pix.Transactions.Enums
{
    public static class TransactionTypeExtensions
    {
        public static bool IsCredit(this PixTransactionType pixTransactionType)
        {
            return pixTransactionType == PixTransactionType.DEBIT_REFUND ||
                   pixTransactionType == PixTransactionType.CREDIT;
        }
    }
}
