/*
 * Decides which actions a payment offers and in what order. BuildAllowedActions reads flags and
 * URLs on a PaymentModel, along with app-wide checks from SharedModules and InvoiceService, and
 * collects each action whose conditions hold. It then hands that list to OrderActions, which
 * reorders it to follow the sequence EnumUtils.GetListEnum yields for PaymentActionEnum.
 * CanShowActionOnAndroidDetail is a separate filter that hides the actions listed by
 * NotAllowedActionOnAndroidDetailList.
 */
using System.Collections.Generic;
using System.Linq;
using Garmero.Core.Services;

namespace Garmero.Core
{
    public static class PaymentActionsMethods
    {
        #region Can Do Action

        /// <summary>
        /// Returns true unless the action is in the Android detail blocklist. The list is rebuilt
        /// on every call, so each check scans its six entries.
        /// </summary>
        public static bool CanShowActionOnAndroidDetail(this PaymentActionEnum paymentFabOptions)
        {
            return NotAllowedActionOnAndroidDetailList().Contains(paymentFabOptions) == false;
        }

        public static List<PaymentActionEnum> NotAllowedActionOnAndroidDetailList()
        {
            return new List<PaymentActionEnum>()
            {
                PaymentActionEnum.DELETE,
                PaymentActionEnum.SEND_BY_POSTAL_SERVICE,
                PaymentActionEnum.RESEND_BY_POSTAL_SERVICE,
                PaymentActionEnum.CANCEL_SEND_BY_POSTAL_SERVICE,
                PaymentActionEnum.RESTORE_DELETED_PAYMENT,
                PaymentActionEnum.EDIT
            };
        }

        public static List<PaymentActionEnum> BuildAllowedActions(this PaymentModel paymentModel)
        {
            var concreteAllowedPaymentActionList = new List<PaymentActionEnum>();

            // Resending a notification needs the payment to be undeleted and either overdue or
            // pending.
            if (!paymentModel.Deleted)
            {
                if (paymentModel.StatusEnum.IsOverdue() || paymentModel.StatusEnum.IsPending())
                    concreteAllowedPaymentActionList.Add(PaymentActionEnum.RESEND_NOTIFICATION);
            }

            // Anticipation needs both the payment's own flag and the financial module being
            // available.
            if (paymentModel.CanAnticipate && SharedModules.HasFinancial())
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.ANTICIPATE);

            if (paymentModel.CanPayWithCreditCard())
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.PAY_BILLING_WITH_CREDIT_CARD);

            // The bank slip download needs the permission flag and also a non-empty BoletoUrl.
            if (paymentModel.CanDownloadBoleto && string.IsNullOrEmpty(paymentModel.BoletoUrl) == false)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.DOWNLOAD_BANK_SLIP);

            // A receipt URL turns on viewing and sharing together.
            if (string.IsNullOrEmpty(paymentModel.TransactionReceiptUrl) == false)
            {
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.VIEW_TRANSACTION_RECEIPT);
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.SHARE_TRANSACTION_RECEIPT);
            }

            // Refund appears only when the provider flag is set and RefundDisabledReason is null,
            // so any non-null reason, even an empty string, hides it.
            if (paymentModel.ShowCreditCardRefundButtonForProvider && paymentModel.RefundDisabledReason == null)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.REFUND);

            if (paymentModel.CanRequestAtLeastOneDunningType)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.REQUEST_DUNNING);

            if (paymentModel.CanDelete)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.DELETE);

            // Cash confirmation is kept off deleted payments, whatever CanBeReceivedInCash says.
            if (!paymentModel.Deleted && paymentModel.CanBeReceivedInCash)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.CONFIRM_RECEIVING_BY_CASH);

            if (paymentModel.CanUndoReceivedInCash)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.UNDO_RECEIVED_IN_CASH);

            if (paymentModel.Deleted)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.RESTORE_DELETED_PAYMENT);

            if (paymentModel.CanBeSentByPostalService)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.SEND_BY_POSTAL_SERVICE);

            if (paymentModel.CanBeResentByPostalService)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.RESEND_BY_POSTAL_SERVICE);

            if (paymentModel.CanCancelSendByPostalService)
                concreteAllowedPaymentActionList.Add(PaymentActionEnum.CANCEL_SEND_BY_POSTAL_SERVICE);

            // The global fiscal check gates both invoice actions. Existing InvoiceInfo can only
            // add SYNC_INVOICE, and missing InvoiceInfo can only add CREATE_INVOICE, so the two
            // are never offered together.
            if (InvoiceService.CanCreateFiscal())
            {
                if (paymentModel.InvoiceInfo.IsNotNull())
                {
                    if (paymentModel.InvoiceInfo.CanBeReinvoiced)
                        concreteAllowedPaymentActionList.Add(PaymentActionEnum.SYNC_INVOICE);
                }
                else
                {
                    if (paymentModel.CanBeInvoiced)
                        concreteAllowedPaymentActionList.Add(PaymentActionEnum.CREATE_INVOICE);
                }
            }

            // Viewing and sharing the invoice are added on every call, with no condition on the
            // payment.
            concreteAllowedPaymentActionList.Add(PaymentActionEnum.VIEW_INVOICE);
            concreteAllowedPaymentActionList.Add(PaymentActionEnum.SHARE_INVOICE);

            return OrderActions(concreteAllowedPaymentActionList);
        }

        #endregion

        #region Actions order functions

        /// <summary>
        /// Builds a new list in the sequence EnumUtils.GetListEnum yields and keeps only the values
        /// found in actions. For example, input [DELETE, REFUND] returns whichever of the two the
        /// enum sequence lists first at the front. Output membership follows the enum sequence, so
        /// a value repeated in actions is not repeated in the result unless the sequence repeats
        /// it. Contains scans the list, so the cost is the enum count times the list length.
        /// </summary>
        private static List<PaymentActionEnum> OrderActions(List<PaymentActionEnum> actions)
        {
            var orderedList = new List<PaymentActionEnum>();

            EnumUtils.GetListEnum<PaymentActionEnum>().ForEach(orderAction =>
            {
                if (actions.Contains(orderAction))
                    orderedList.Add(orderAction);
            });

            return orderedList;
        }
        #endregion
    }
}
