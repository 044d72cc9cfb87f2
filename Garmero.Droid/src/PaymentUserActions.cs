/*
 * Carries out the payment actions a user picks from a payment popup or from code holding a
 * PaymentModel. The popup overload handles disabled items and DETAILS, then passes everything else
 * to the model overload. That overload records the choice and runs one branch per
 * PaymentActionEnum value, each ending with a return. Many branches refresh the list through
 * paymentFragment.ResetValuesAndSearch when a fragment is given, and some also refresh an open
 * payment or subscription screen. Refund, dunning and cash-receipt flows live in separate helpers
 * that show their own confirmation dialogs.
 */
using Android.App;
using Android.Content;
using System.Threading.Tasks;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.Payment;
using Humanizer;

using Android.Widget;
using Garmero.Droid;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Helpers;
using Garmero.Droid.Views.Payment.Activity;

namespace Garmero.Droid
{
    public static class PaymentUserActions
    {
        /// <summary>
        /// Request code under which the share chooser is started, so a result handler can recognise
        /// the result as coming from a shared payment.
        /// </summary>
        public const int SHARED_PAYMENT_REQUEST_CODE = 844;
        public static void SharePayment(string message)
        {
            ActivityUtils.StartActivityForResult(ShareIntent.Create(AndroidString.Get(Resource.String.share), message), SHARED_PAYMENT_REQUEST_CODE);
        }

        public static async Task OnPaymentActionSelected(
            BaseCompatActivity baseActivity, 
            PaymentFragment paymentFragment, 
            PopupObject<PaymentModel> paymentPopupObject,
            int? requestCode = null)
        {
            // The popup item's name is parsed into the action enum that drives every check below.
            var selectedAction = paymentPopupObject.ItemName.GetEnum<PaymentActionEnum>();

            // A disabled item never runs. Only ANTICIPATE tells the user why, with a dialog
            // showing the model's ReceivableAnticipationDisabledReason. Other disabled actions
            // return silently.
            if (!paymentPopupObject.Enabled)
            {
                if (selectedAction == PaymentActionEnum.ANTICIPATE)
                    MaterialDialogManager.Create(
                            baseActivity, 
                            "Antecipação indisponível", 
                            paymentPopupObject.Model.ReceivableAnticipationDisabledReason)
                        .SetPositiveButton(Resource.String.ok);
                
                return;
            }

            // DETAILS opens the payment screen directly, so it is not tracked by the overload
            // below.
            if (selectedAction == PaymentActionEnum.DETAILS)
            {
                PaymentViewActivity.Start(baseActivity, paymentPopupObject.Model);
                return;
            }

            // Passes the same parsed action on. requestCode is only used by the invoice wizard
            // branch.
            await OnPaymentActionSelected(
                baseActivity, 
                paymentFragment, 
                paymentPopupObject.Model,
                paymentPopupObject.ItemName.GetEnum<PaymentActionEnum>(),
                requestCode
            );
        }
        
        public static async Task OnPaymentActionSelected(
            BaseCompatActivity baseActivity, 
            PaymentFragment paymentFragment, 
            PaymentModel paymentModel,
            PaymentActionEnum selectedOption,
            int? requestCode = null)
        {
            // The tracked flag records whether the action was chosen without a payment list
            // fragment.
            PaymentTracker.PaymentActionSelected(selectedOption, paymentFragment.IsNull());
            
            // One helper, bound to the activity, serves the notification and postal-service
            // branches.
            var paymentHelper = new PaymentHelper(baseActivity);
            
            if (selectedOption == PaymentActionEnum.CONFIRM_RECEIVING_BY_CASH)
            {
                // The cash confirmation is async void and is not awaited. This method returns
                // while its dialogs are still open.
                ConfirmReceivedInCashAction(
                    baseActivity, 
                    paymentModel,
                    paymentFragment);
                
                return;
            }

            if (selectedOption == PaymentActionEnum.REFUND)
            {
                // The refund flow is also fire-and-forget, for the same reason.
                RequestRefund(
                    baseActivity, 
                    paymentFragment, 
                    paymentModel);
                
                return;
            }
            
            if (selectedOption == PaymentActionEnum.RESEND_NOTIFICATION)
            {
                await paymentHelper.SendDueDateWarning(paymentModel);
                return;
            }

            if (selectedOption == PaymentActionEnum.PAY_BILLING_WITH_CREDIT_CARD)
            {
                CreditCardActivity.Start(baseActivity, paymentModel);
                return;
            }
            
            if (selectedOption == PaymentActionEnum.DOWNLOAD_BANK_SLIP)
            {
                // The bank slip download is started from the callback of the storage-permission
                // request.
                PermissionActivity.Create(
                    ActionPermission.DOWNLOAD_BOLETO, 
                    AppPermission.WRITE_EXTERNAL_STORAGE,
                    hasPermission =>
                    {
                        AndroidDownloadUtils.DownloadBankSlip(baseActivity, paymentModel);
                    });
                    
                return;
            }

            if (selectedOption == PaymentActionEnum.VIEW_INVOICE)
            {
                WebViewHelper.ShowPaymentCheckout(baseActivity, paymentModel);
                return;
            }

            if (selectedOption == PaymentActionEnum.SHARE_INVOICE)
            {
                // The share text is built from the formatted value, the due date and the invoice
                // URL.
                SharePayment(AndroidString.Format(Resource.String.payment_share_link_with_message, paymentModel.Value.FormatWithCurrencySymbol(), 
                        paymentModel.DueDate, paymentModel.InvoiceUrl));
                return;
            }

            if (selectedOption == PaymentActionEnum.VIEW_TRANSACTION_RECEIPT)
            {
                // The receipt opens in the in-app web view, with its URL passed under the "url"
                // extra.
                var intent = new Intent(baseActivity, typeof(WebViewActivity));
                intent.PutExtra("url", paymentModel.TransactionReceiptUrl);
                baseActivity.StartActivity(intent);
                return;
            }

            if (selectedOption == PaymentActionEnum.SHARE_INSTALLMENT_INFO)
            {
                // The default text uses this payment's own value. If the payment belongs to an
                // installment and fetching it succeeds, the text is replaced with the
                // installment's total value and count. A failed fetch falls back to the default
                // text without a message.
                var message = string.Format(baseActivity.GetString(Resource.String.payment_export_share_title),
                    paymentModel.Value.FormatWithCurrencySymbol(),
                    paymentModel.InvoiceUrl);

                var progressDialog = GarmeroProgressDialog.Create(baseActivity);
                if (paymentModel.Installment != null)
                {
                    var apiGenericRequest = await ApiInstallmentActions.Get(paymentModel.Installment);
                    
                    if (apiGenericRequest.ResponseRequest)
                    {
                        var installmentModel = (InstallmentModel)apiGenericRequest.ResponseGet;
                    
                        message = string.Format(baseActivity.GetString(Resource.String.payment_share_link_from_installment_with_message),
                            installmentModel.Value.FormatWithCurrencySymbol(), installmentModel.InstallmentCount, paymentModel.InvoiceUrl);
                    }
                }
                
                // The progress dialog is closed before the share chooser opens, on both paths.
                progressDialog.TryDismiss();
                
                SharePayment(message);
                return;
            }

            if (selectedOption == PaymentActionEnum.SEND_BY_POSTAL_SERVICE)
            {
                // false sends the payment without a collection book, and the branch below passes
                // true. The list is refreshed only when the send succeeded and a fragment is
                // present.
                var success = await paymentHelper.SendByPostalService(paymentModel, false);
                
                if (success && paymentFragment != null)
                    await paymentFragment.ResetValuesAndSearch();
                
                return;
            }
            
            if (selectedOption == PaymentActionEnum.SEND_BY_POSTAL_SERVICE_WITH_COLLECTION_BOOK)
            {
                var success = await paymentHelper.SendByPostalService(paymentModel, true);
                
                if (success && paymentFragment != null)
                    await paymentFragment.ResetValuesAndSearch();
                
                return;
            }

            if (selectedOption == PaymentActionEnum.ANTICIPATE)
            {
                // Anticipation opens its request screen with no third argument.
                await AnticipationHelper.OpenRequestActivity(baseActivity, paymentModel, null);
                return;
            }
            
            if (selectedOption == PaymentActionEnum.CANCEL_SEND_BY_POSTAL_SERVICE)
            {
                // As with sending, the list is refreshed only on success.
                var success = await paymentHelper.CancelSendByPostalService(paymentModel);
                
                if (success && paymentFragment != null)
                    await paymentFragment.ResetValuesAndSearch();
                
                return;
            }
            
            if (selectedOption == PaymentActionEnum.DELETE)
            {
                // Deletion confirms and runs inside PaymentHelper. The callback only refreshes the
                // list when a fragment exists.
                PaymentHelper.DeletePayment(baseActivity, paymentModel, async () =>
                {
                    if (paymentFragment != null)
                        await paymentFragment.ResetValuesAndSearch();
                });
                
                return;
            }

            if (selectedOption == PaymentActionEnum.UNDO_RECEIVED_IN_CASH)
            {
                var dialog = MaterialDialogManager.Create(baseActivity, 
                    Resource.String.payment_undo_receiving, 
                    Resource.String.payment_undo_receiving_text);
                
                // On confirm, undoing a cash receipt refreshes the list and any open payment
                // screen on success, or shows the server error on failure. The subscription screen
                // is updated in both cases, and the progress dialog is dismissed last.
                dialog.SetPositiveButton(Resource.String.undo, async (sender, args) =>
                {
                    var progress = GarmeroProgressDialog.Create(baseActivity);
                    var response = await ApiPaymentActions.UndoReceivedInCash(paymentModel.Id);

                    if (response.ResponseRequest)
                    {
                        if (paymentFragment != null)
                            await paymentFragment.ResetValuesAndSearch();
                        
                        PaymentViewActivity.RefleshPaymentIfOpened();
                    }
                    else CustomToast.Create(response.ErrorMessage);

                    await PaymentHelper.UpdateSubscriptionActivityIfOpened();
                    progress.TryDismiss();
                });
                
                dialog.SetNegativeButton(Resource.String.cancel);
                return;
            }

            if (selectedOption == PaymentActionEnum.REQUEST_DUNNING)
            {
                RequestDunningAction(baseActivity, paymentModel);
                return;
            }

            if (selectedOption == PaymentActionEnum.RESTORE_DELETED_PAYMENT)
            {
                // The restored payment passed to the callback is unused. Only the list is
                // refreshed.
                PaymentHelper.RestorePayment(baseActivity, paymentModel, async restoredPayment =>
                {
                    if (paymentFragment != null)
                        await paymentFragment.ResetValuesAndSearch();
                });
                return;
            }
            
            // The last branch starts the invoice wizard for creating or syncing an invoice. Any
            // action not matched above does nothing.
            if (selectedOption == PaymentActionEnum.CREATE_INVOICE || selectedOption == PaymentActionEnum.SYNC_INVOICE)
                WizardInvoiceActivity.Start(baseActivity, paymentModel, requestCode);
        }
        
        /// <summary>
        /// For a pending payment, the user is first told the dunning starts
        /// SharedPaymentDunningConfig.MinOverdueDays days after the due date, with the formatted
        /// start date, and must confirm. Any other status opens the request screen directly.
        /// </summary>
        private static void RequestDunningAction(Activity activity, PaymentModel paymentModel)
        {
            if (paymentModel.StatusEnum.IsPending())
            {
                var description = string.Format(
                    "A recuperação iniciará {0} dias após o vencimento da cobrança ({1}).", 
                    SharedPaymentDunningConfig.MinOverdueDays,
                    paymentModel.PaymentDunningInfo.StartDateFormatted);
                
                var dialog = MaterialDialogManager.Create(activity, "Solicitar recuperação", 
                    description);
                
                dialog.SetPositiveButton(Resource.String.request, () =>
                {
                    PaymentDunningHelper.OpenRequestActivity(activity, paymentModel);
                });
                
                dialog.SetNegativeButton(Resource.String.cancel);
            }
            else PaymentDunningHelper.OpenRequestActivity(activity, paymentModel);
        }
        
        /// <summary>
        /// async void, so nothing propagates to the caller. Every failure is caught and reported to
        /// MobileAlertManager, and each step is tracked under the same key. PIX payments use the
        /// authorised PIX flow. Payments without an installment get a single refund dialog.
        /// Installment payments first fetch the installment and offer to refund all of it.
        /// </summary>
        private static async void RequestRefund(Activity activity, PaymentFragment paymentFragment, PaymentModel paymentModel)
        {
            MobileAlertManager.TrackAction("PaymentUserActions.RequestRefund", MobileAlertManager.ValidateParameters(activity, paymentFragment, paymentModel.Installment));
            
            try
            {
                if (paymentModel.BillingTypeEnum == BillingTypeEnum.PIX)
                {
                    MobileAlertManager.TrackAction("PaymentUserActions.RequestRefund", "PIX");
                    RequestPixRefund(activity, paymentFragment, paymentModel);
                    return;
                }
                
                if (paymentModel.Installment == null)
                {
                    MobileAlertManager.TrackAction("PaymentUserActions.RequestRefund", "Installment null");
                    var dialog = MaterialDialogManager.Create(activity, Resource.String.refund_title, Resource.String.refund_text);

                    dialog.SetPositiveButton(Resource.String.dialog_yes, async (sender, e) =>
                    {
                        try
                        {
                            MobileAlertManager.TrackAction("PaymentUserActions.RequestRefund", "Refund detached");
                            var refund = await PaymentHelper.RefundPayment(activity, paymentModel);
                            
                            if (refund)
                            {
                                MobileAlertManager.TrackAction("PaymentUserActions.RequestRefund", "Refund detached - paymentFragment?.ResetValuesAndSearch");
                                if (paymentFragment != null)
                                    await paymentFragment.ResetValuesAndSearch();
                            }
                        }
                        catch (System.Exception exception)
                        {
                            MobileAlertManager.Alert(exception, "PaymentUserActions.RequestRefund", MobileAlertManager.ValidateParameters(sender, e, paymentModel, activity, paymentFragment));
                        }
                    });
                    
                    dialog.SetNegativeButton(Resource.String.cancel, (sender, e) =>
                    {
                        // Cancel only closes the dialog.
                        dialog.TryDismiss();
                    });
                    
                    return;
                }
                else
                {
                    MobileAlertManager.TrackAction("PaymentUserActions.RequestRefund", "Refund installment");
                    // If the installment fetch fails, no dialog is shown and the progress dialog
                    // is simply dismissed below.
                    var progressDialog = GarmeroProgressDialog.Create(activity);
                    var apiGenericRequest = await ApiInstallmentActions.Get(paymentModel.Installment);
                
                    if (apiGenericRequest.ResponseRequest)
                    {
                        MobileAlertManager.TrackAction("PaymentUserActions.RequestRefund", "Refund installment- Request success");
                        
                        var installmentModel = (InstallmentModel)apiGenericRequest.ResponseGet;
                        progressDialog.TryDismiss();
                    
                        // The title and text show the installment count, and the text also shows
                        // the total value, so the user sees the whole installment will be
                        // refunded.
                        var dialog = MaterialDialogManager.Create(activity, AndroidString.Format(Resource.String.refund_installment_title, installmentModel.InstallmentCount),
                            AndroidString.Format(Resource.String.refund_installment_text, installmentModel.InstallmentCount, installmentModel.Value.FormatWithCurrencySymbol()));

                        dialog.SetPositiveButton(Resource.String.dialog_yes, async (sender, e) =>
                        {
                            try
                            {
                                MobileAlertManager.TrackAction("PaymentUserActions.RequestRefund", "Refund installment- Refund");
                                var refund = await PaymentHelper.RefundInstallment(activity, installmentModel);
                                
                                if (refund)
                                {
                                    MobileAlertManager.TrackAction("PaymentUserActions.RequestRefund", "Refund installment- paymentFragment?.ResetValuesAndSearch");
                                    if (paymentFragment != null)
                                        await paymentFragment.ResetValuesAndSearch();
                                }
                            }
                            catch (System.Exception exception)
                            {
                                MobileAlertManager.Alert(exception, "PaymentUserActions.RequestRefund", MobileAlertManager.ValidateParameters(sender, e, installmentModel, activity, paymentFragment));
                            }
                        });

                        dialog.SetNegativeButton(Resource.String.cancel, (sender, e) =>
                        {
                            dialog.TryDismiss();
                        });
                    }
                    
                    progressDialog.TryDismiss();
                }
                
                // Reached only on the installment path, because the PIX and single-payment paths
                // return earlier. It runs as soon as the dialog is shown, not after the user
                // confirms.
                await PaymentHelper.UpdateSubscriptionActivityIfOpened();
            }
            catch (System.Exception exception)
            {
                MobileAlertManager.Alert(exception, "PaymentUserActions.RequestRefund");
            }
        }

        /// <summary>
        /// After the user confirms, the refund goes through the critical-action authorization
        /// screen as a PIX_REFUND_CREDIT request for this payment. When authorization completes,
        /// the list and any open payment and subscription screens are refreshed on the main thread,
        /// without waiting. A confirmation dialog is then shown.
        /// </summary>
        private static void RequestPixRefund(Activity activity, PaymentFragment paymentFragment, PaymentModel paymentModel)
        {
            var dialog = MaterialDialogManager.Create(activity, Resource.String.refund_title, Resource.String.refund_pix_text);
            
            dialog.SetPositiveButton(Resource.String.refund_pix_title, () =>
            {
                var pixRefundRequest = new PixRefundRequest(paymentModel.Id);
                
                SynchronousAuthorizationHelper.ResolveAction<PaymentSynchronousAuthorizationActivity, PixRefundRequest>(activity, CriticalActionType.PIX_REFUND_CREDIT, pixRefundRequest, _ =>
                {
                    GarmeroMainThread.InvokeOnMainThreadAsync(async () => {
                        if (paymentFragment != null)
                            await paymentFragment.ResetValuesAndSearch();
                        PaymentViewActivity.RefleshPaymentIfOpened();
                        await PaymentHelper.UpdateSubscriptionActivityIfOpened();
                    });
                    
                    var refundDialog = MaterialDialogManager.Create(activity, Resource.String.refund_pix_confirmation_title, Resource.String.refund_pix_confirmation_text);

                    refundDialog.SetPositiveButton(Resource.String.ok);
                });
            });
            
            dialog.SetNegativeButton(Resource.String.cancel);
        }

        /// <summary>
        /// When the payment's dunning charges a fee for cash receipt, the dunning is fetched and
        /// the confirmation dialog is built from it. If the fetch returns null, nothing is shown.
        /// Otherwise the dialog is built from the payment itself. Either way, the callback
        /// refreshes the list, fills any open payment screen with the received payment, and updates
        /// the subscription screen.
        /// </summary>
        public static async void ConfirmReceivedInCashAction(Activity activity, PaymentModel paymentModel, PaymentFragment paymentFragment)
        {
            if (paymentModel.PaymentDunningInfo.ShouldChargeReceivedInCashFee)
            {
                var paymentDunning = await PaymentDunningHelper.Get(activity, paymentModel.PaymentDunningInfo.PaymentDunningId);
                
                if (paymentDunning.IsNotNull())
                    ConfirmReceivingDialog.Create(activity, paymentDunning, async receivedPayment =>
                    {
                        if (paymentFragment != null)
                            await paymentFragment.ResetValuesAndSearch();
                
                        PaymentViewActivity.FillFieldsIfOpened(receivedPayment);
                        await PaymentHelper.UpdateSubscriptionActivityIfOpened();
                    });

                return;
            }
            
            ConfirmReceivingDialog.Create(activity, paymentModel, async receivedPayment =>
            {
                if (paymentFragment != null)
                    await paymentFragment.ResetValuesAndSearch();
                
                PaymentViewActivity.FillFieldsIfOpened(receivedPayment);
                await PaymentHelper.UpdateSubscriptionActivityIfOpened();
            });
        }
    }
}
