/*
 * Maps each financial transaction type to the icon and color that mark it in the statement list.
 * Bind is the override that turns one FinancialTransactionType value into a DomainStatusItem.
 * Every listed case returns an item built from the same drawable, so only the color tells the
 * types apart. A value with no case falls to the default branch and yields null.
 */
using Garmero.Core.Models.FinancialTransaction;

namespace Garmero.Droid.Views.MyMoney.Extract.Adapters
{
    public class ExtractItemTypeAdapter : BaseDomainStatusAdapter<FinancialTransactionType>
    {
        /// <summary>
        /// Hands the supplier of the current type to the base adapter; the parameterless
        /// constructor passes nothing.
        /// </summary>
        public ExtractItemTypeAdapter(System.Func<FinancialTransactionType> getStatus) : base(getStatus){ }

        public ExtractItemTypeAdapter() { }

        /// <summary>
        /// Every case below uses icon_wallet_extract_subscription, and the color comes from
        /// PRIMARY, WARNING, SUCCESS or ATTENTION. Bind(CREDIT) yields the shared icon in
        /// ColorUtils.SUCCESS, while Bind(DEBIT) yields it in ColorUtils.WARNING.
        /// </summary>
        override protected DomainStatusItem Bind(FinancialTransactionType enumValue)
        {
            switch (enumValue)
            {
                // Both customer subscription entries use PRIMARY; the matching YEARLY_SUBSCRIPTION
                // and CHANGE_SUBSCRIPTION_VALUE_EXPENDITURE further down use WARNING.
                case FinancialTransactionType.YEARLY_SUBSCRIPTION_CUSTOMER:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.PRIMARY);
                case FinancialTransactionType.CHANGE_SUBSCRIPTION_VALUE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.PRIMARY);
                // These two fee entries use WARNING, unlike ANTICIPATION further down, which uses
                // SUCCESS.
                case FinancialTransactionType.ANTHECIPATION_FEE_CREDIT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.ANTHECIPATION_REVERSAL_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // Authorized and refunded payments both use SUCCESS.
                case FinancialTransactionType.AUTHORIZED_PAYMENT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                case FinancialTransactionType.REFUNDED_PAYMENT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                // The processing fee credit uses PRIMARY, while the processing fee itself uses
                // WARNING.
                case FinancialTransactionType.PROCESSING_CHARGE_FEE_CREDIT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.PRIMARY);
                case FinancialTransactionType.PROCESSING_CHARGE_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // The deposit fee credit and its refund both use WARNING, unlike the processing
                // fee credit just above.
                case FinancialTransactionType.DEPOSIT_FEE_CREDIT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.REFUNDED_DEPOSIT_FEE_CREDIT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // ANTICIPATION uses SUCCESS and its reversal uses WARNING.
                case FinancialTransactionType.ANTICIPATION:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                case FinancialTransactionType.ANTICIPATION_REVERSAL:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // The bill schedule credit uses SUCCESS.
                case FinancialTransactionType.PAY_BILL_SCHEDULE_CREDIT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                // TRANSFER_REVERSAL uses SUCCESS, the opposite of TRANSFER below, which uses
                // WARNING.
                case FinancialTransactionType.TRANSFER_REVERSAL:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                // A run of WARNING entries: anticipation fee, interest, transfer, transfer fee and
                // bill payment.
                case FinancialTransactionType.ANTICIPATION_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.INTEREST:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.TRANSFER:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.TRANSFER_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.BILL_PAYMENT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // These two entries use PRIMARY.
                case FinancialTransactionType.MANAGE_ANTICIPATION_DEFAULT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.PRIMARY);
                case FinancialTransactionType.INTEREST_INVOICE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.PRIMARY);
                // YEARLY_SUBSCRIPTION and CHANGE_SUBSCRIPTION_VALUE_EXPENDITURE use WARNING, where
                // the customer-side pair at the top uses PRIMARY.
                case FinancialTransactionType.YEARLY_SUBSCRIPTION:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.CHANGE_SUBSCRIPTION_VALUE_EXPENDITURE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // New delayed balance and new available balance both use SUCCESS.
                case FinancialTransactionType.NEW_DELAYED_BALANCE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                case FinancialTransactionType.NEW_AVAILABLE_BALANCE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                // The partner company charge and credit entries use SUCCESS; the partner company
                // debit entry further down uses WARNING.
                case FinancialTransactionType.PARTNER_COMPANY_CHARGE_CREATED:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                case FinancialTransactionType.PARTNER_COMPANY_CREDIT_ANTECIPATION:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                // Commission and insufficient-funds fees use WARNING.
                case FinancialTransactionType.COMMISSION_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.INSUFFICIENT_FUNDS_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // Provision, delayed balance reversal and reprovide entries use WARNING.
                case FinancialTransactionType.PROVISION_ANTECIPATION:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.DELAYED_BALANCE_REVERSAL:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.REPROVIDE_ANTECIPATION:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // The debit counterpart of the partner company credit above uses WARNING.
                case FinancialTransactionType.PARTNER_COMPANY_DEBIT_ANTECIPATION:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // The transfer charge fee uses WARNING, like the other transfer fees.
                case FinancialTransactionType.TRANSFER_CHARGE_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // Bill payment variants differ by color: custody fee and reversal use WARNING,
                // cancelled uses PRIMARY, refunded uses SUCCESS, and the fee uses WARNING.
                case FinancialTransactionType.BILL_PAYMENT_CUSTODY_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.BILL_PAYMENT_REVERSAL:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.BILL_PAYMENT_CANCELLED:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.PRIMARY);
                case FinancialTransactionType.BILL_PAYMENT_REFUNDED:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                case FinancialTransactionType.BILL_PAYMENT_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // CHARGEBACK uses WARNING and its reversal uses SUCCESS, the same split as
                // TRANSFER and TRANSFER_REVERSAL.
                case FinancialTransactionType.CHARGEBACK:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.CHARGEBACK_REVERSAL:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                // DEBIT uses WARNING and CREDIT uses SUCCESS.
                case FinancialTransactionType.DEBIT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.CREDIT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                // SMS, phone call, credit bureau report and postal service fees use WARNING.
                case FinancialTransactionType.SMS_NOTIFICATION_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.PHONE_CALL_NOTIFICATION_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.CREDIT_BUREAU_REPORT_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.POSTAL_SERVICE_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // The document sent and delivery fees use PRIMARY, although the postal entries
                // around them use WARNING.
                case FinancialTransactionType.DOCUMENT_SENT_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.PRIMARY);
                case FinancialTransactionType.DOCUMENT_DELIVERY_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.PRIMARY);
                // POSTAL_SERVICE_CREATED and the undelivered-invoice document fee use WARNING.
                case FinancialTransactionType.POSTAL_SERVICE_CREATED:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                case FinancialTransactionType.DOCUMENT_WITHOUT_DELIVERED_INVOICE_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.WARNING);
                // One of only two cases in ATTENTION; the other is HYPOTHEC_UPDATE_FEE below.
                case FinancialTransactionType.REPROCESS_REVERSAL_ANTHCIPATION:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.ATTENTION);
                // An unexpected credit uses SUCCESS, like CREDIT.
                case FinancialTransactionType.UNEXPECTED_CREDIT:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.SUCCESS);
                // Like the reprocess reversal entry above, this fee uses ATTENTION and not
                // WARNING, which the other fees use.
                case FinancialTransactionType.HYPOTHEC_UPDATE_FEE:
                    return DomainStatusItem.Create(Resource.Drawable.icon_wallet_extract_subscription, ColorUtils.ATTENTION);
                // Any enum value not listed here returns null, not an item, so a type needs its
                // own case to get an icon and a color.
                default: return null;
            }
        }
    }
}
