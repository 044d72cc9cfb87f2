/*
 * Eight actions offered on an installment: refund, anticipation, card payment, and invoice or
 * receipt viewing, sharing and creation.
 */
namespace Garmero.Core.Model.Installment
{
    public enum InstallmentAction
    {
        REFUND,
        ANTICIPATE_INSTALLMENT,
        PAY_BILLING_WITH_CREDIT_CARD,
        VIEW_INVOICE,
        SHARE_INVOICE,
        VIEW_TRANSACTION_RECEIPT,
        SHARE_TRANSACTION_RECEIPT,
        CREATE_INVOICE
    }
}
