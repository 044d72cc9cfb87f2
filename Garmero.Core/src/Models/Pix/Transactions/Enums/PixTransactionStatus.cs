/*
 * States of a Pix transaction, AWAITING_REQUEST being the zero default.
 */
namespace Garmero.Core.Models.Pix.Transactions.Enums {

    public enum PixTransactionStatus {
        AWAITING_REQUEST,
        REQUESTED,
        DONE,
        REFUSED,
        AWAITING_BALANCE
    }
}
