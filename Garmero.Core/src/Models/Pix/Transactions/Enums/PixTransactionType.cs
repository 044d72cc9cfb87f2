/*
 * Directions of a Pix transaction: debit, credit, and a refund of each.
 */
namespace Garmero.Core.Models.Pix.Transactions.Enums {

    public enum PixTransactionType {
        DEBIT,
        CREDIT,
        CREDIT_REFUND,
        DEBIT_REFUND
    }
}
