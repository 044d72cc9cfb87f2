/*
 * Builds the per-installment action menu, refreshes it and acts on the chosen entry. BuildOptions
 * creates one InstallmentPopupObject per InstallmentAction name, plus a remove entry when the
 * installment can be deleted. RefreshInstallmentPopup then sets each entry's Enabled flag from the
 * installment's state. OnMenuOptionSelected receives the chosen entry and branches on its parsed
 * action and that flag, opening activities, sharing text, or showing toasts and dialogs. The
 * remove and refund paths call the API through RemoveInstallment and RefundInstallment, which
 * return the request's success flag so callers can reload the list fragment afterwards.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment;
using Garmero.Core.Model.Installment;
using Garmero.Core.Services;

namespace Garmero.Droid
{
    public class InstallmentHelper
    {
        /// <summary>
        /// The caller may be an InstallmentFragment or an Activity. Either way the method resolves
        /// an Activity for UI calls and, when it can, the fragment whose list is reloaded after a
        /// removal or refund.
        /// </summary>
        public static async void OnMenuOptionSelected (object obj, InstallmentPopupObject installmentPopupObject)
        {
            InstallmentFragment installmentFragment = null;
            Activity activity = null;

            if (obj is InstallmentFragment installmentFragmentObj)
            {
                installmentFragment = installmentFragmentObj;
                activity = installmentFragment.Activity;
            }
            else
            {
                activity = obj as Activity;

                // When called from an Activity, the fragment is looked up on the navigation
                // activity, so a list is still refreshed if it is the one currently shown.
                // Otherwise installmentFragment stays null and the reload steps are skipped.
                if (GarmeroAndroid.NavigationActivityInstance?.CurrentFragment is InstallmentFragment)
                {
                    installmentFragment = GarmeroAndroid.NavigationActivityInstance.CurrentFragment.Cast<InstallmentFragment>();
                }
            }

            // ItemName holds the enum name for every action entry, and Enabled is the flag
            // computed earlier by RefreshInstallmentPopup.
            var selectedOption = EnumUtils.GetEnum<InstallmentAction>(installmentPopupObject.ItemName);
            var enabled = installmentPopupObject.Enabled;
            var installment = installmentPopupObject.Installment;

            // Branch order matters: a disabled CREATE_INVOICE entry fails every test below and
            // does nothing.
            if (selectedOption == InstallmentAction.CREATE_INVOICE && enabled)
            {
                WizardInvoiceActivity.Start(activity, installment);
            }
            else if (installmentPopupObject.ItemName == activity.GetString(Resource.String.action_remove_installment))
            {
                // An installment that already has invoice info, or has payments with pending
                // invoices, first gets a warning dialog. The dialog's callback then opens the same
                // confirmation used in the else branch.
                if (ObjectUtils.IsNotNull(installment.InvoiceInfo) || installment.HasPaymentsWithPendingInvoices)
                {
                    InvoiceOriginRemoveWarningDialog
                        .Create(activity, () => ShowConfirmDeleteInstallmentDialog(activity, installment, installmentFragment))
                        .Show(installment);
                }
                else
                {
                    ShowConfirmDeleteInstallmentDialog(activity, installment, installmentFragment);
                }
            }
            else if (selectedOption == InstallmentAction.ANTICIPATE_INSTALLMENT)
            {
                // A disabled anticipation still reaches this branch so the server-supplied reason
                // can be shown as a toast. Nothing is shown if no reason was given.
                if (enabled)
                {
                    await AnticipationHelper.OpenRequestActivity(activity, null, installment);
                }
                else
                {
                    if (installment.ReceivableAnticipationDisabledReason != null)
                    {
                        CustomToast.Create(installment.ReceivableAnticipationDisabledReason, ToastLength.Long);
                    }
                }

                // The anticipate event is tracked whether or not the option was enabled.
                Track.Installment(AnalyticsEvents.InstallmentAnticipate, installment);
            }
            else if (selectedOption == InstallmentAction.PAY_BILLING_WITH_CREDIT_CARD)
            {
                if (enabled)
                {
                    CreditCardActivity.Start(activity, installment);
                    Track.Installment(AnalyticsEvents.InstallmentPayWithCreditCard, installment);
                }
                else
                {
                    // These toasts explain why the option was disabled. An installment that cannot
                    // be edited is reported as paid; otherwise a non-credit-card billing type gets
                    // its own message. A credit-card installment that can be edited but has zero
                    // remaining payments matches neither test and shows nothing.
                    if (!installment.CanEdit)
                    {
                        CustomToast.Create(activity.GetString(Resource.String.text_installment_paid), ToastLength.Long);
                    }
                    else if (installment.BillingType != BillingTypeEnum.CREDIT_CARD.ToString())
                    {
                        CustomToast.Create(activity.GetString(Resource.String.text_warning_only_add_price_to_bill), ToastLength.Long);
                    }
                }
            }
            else if (selectedOption == InstallmentAction.SHARE_INVOICE)
            {
                // The format string receives, in order, the formatted value, the installment
                // count, the expiration day and the invoice URL.
                string message = string.Format(activity.GetString(Resource.String.text_share_checkout_message_one_year), ValueFormat.FormatWithCurrencySymbol(installment.Value, false), installment.InstallmentCount, installment.ExpirationDay, installment.InvoiceUrl);
                ActivityUtils.StartActivity(ShareIntent.Create(activity.GetString(Resource.String.text_app_name), message));
                Track.Installment(AnalyticsEvents.InstallmentShare, installment);
            }
            else if (selectedOption == InstallmentAction.VIEW_INVOICE)
            {
                WebViewHelper.ShowPaymentCheckout(activity, installment);
            }
            else if (selectedOption == InstallmentAction.VIEW_TRANSACTION_RECEIPT && enabled)
            {
                // The receipt page opens in the in-app WebViewActivity, which gets the address
                // through the "url" extra.
                var intentWebView = new Intent(activity, typeof(WebViewActivity));
                intentWebView.PutExtra("url", installment.TransactionReceiptUrl);
                activity.StartActivity(intentWebView);
            }
            else if (selectedOption == InstallmentAction.SHARE_TRANSACTION_RECEIPT && enabled)
            {
                // The arguments are the formatted value, the installment count and the receipt
                // URL, in that order.
                string message = string.Format(activity.GetString(Resource.String.text_share_installment_receipt_message), ValueFormat.FormatWithCurrencySymbol(installment.Value, false), installment.InstallmentCount, installment.TransactionReceiptUrl);
                ActivityUtils.StartActivity(ShareIntent.Create(activity.GetString(Resource.String.text_app_name), message));
            }
            else if (selectedOption == InstallmentAction.REFUND && enabled)
            {
                // The title is built from the installment count, and the message from the count
                // and the formatted value.
                var dialog = MaterialDialogManager.Create(activity, AndroidString.Format(Resource.String.text_refund_installment_dialog_title, installment.InstallmentCount), AndroidString.Format(Resource.String.text_refund_installment_dialog_message_one_year, installment.InstallmentCount, ValueFormat.FormatWithCurrencySymbol(installment.Value, false)));

                dialog.SetPositiveButton(Resource.String.button_refund, async (sender, e) =>
                {
                    // The list is reloaded only after a successful refund, and only when a
                    // fragment was resolved above.
                    if (await RefundInstallment(activity, installment))
                    {
                        if (installmentFragment != null)
                        {
                            await installmentFragment.ResetValuesAndSearch();
                        }
                    }
                });
                dialog.SetNegativeButton(Resource.String.button_cancel, (sender, e) => DialogUtils.TryDismiss(dialog));
            }
        }

        /// <summary>
        /// Confirms deletion and warns about the number of remaining payments. On confirmation it
        /// calls RemoveInstallment. Only if that request succeeds does it reload the supplied
        /// fragment's list (when a fragment was given) and track the removal.
        /// </summary>
        public static void ShowConfirmDeleteInstallmentDialog (Activity activity, InstallmentModel installment, InstallmentFragment installmentFragment)
        {
            var dialog = MaterialDialogManager.Create(activity, Resource.String.text_possible_data_loss, AndroidString.Get(Resource.String.text_remove_installment_warning_one_year, installment.RemainingPaymentsCount));
            dialog.SetNegativeButton(Resource.String.button_cancel);
            dialog.SetPositiveButton(Resource.String.button_yes_remove_payment, async (sender, e) =>
            {
                if (await RemoveInstallment(activity, installment))
                {
                    if (installmentFragment != null)
                    {
                        await installmentFragment.ResetValuesAndSearch();
                    }
                    Track.Installment(AnalyticsEvents.InstallmentRemove, installment);
                }
            });
        }

        /// <summary>
        /// Every InstallmentAction name becomes an entry, in the order EnumUtils returns them. The
        /// remove entry is appended last, and only when CanDelete is true.
        /// </summary>
        public static List<InstallmentPopupObject> BuildOptions (InstallmentModel installment)
        {
            var optionList = new List<InstallmentPopupObject>();

            EnumUtils.GetListEnumString<InstallmentAction>().ForEach(obj => { optionList.Add(new InstallmentPopupObject(installment, obj)); });

            if (installment.CanDelete)
            {
                optionList.Add(new InstallmentPopupObject(installment, AndroidString.Get(Resource.String.action_remove_installment)));
            }

            // Passsa todas as opções para saber se alguma será desabilitada
            foreach (var installmentPopupObject in optionList)
            {
                // The remove entry has no matching enum value, so it is left out of the refresh
                // and keeps whatever Enabled value its constructor gave it.
                if (installmentPopupObject.ItemName == AndroidString.Get(Resource.String.action_remove_installment))
                {
                    continue;
                }

                RefreshInstallmentPopup(installmentPopupObject, installment);
            }

            return optionList;
        }

        /// <summary>
        /// Sets Enabled only for options that have a rule here. Any other option, such as
        /// SHARE_INVOICE or VIEW_INVOICE, keeps its current value. Because it takes the model
        /// separately, it can also point an existing entry at a newer model and recompute its flag.
        /// </summary>
        public static void RefreshInstallmentPopup (InstallmentPopupObject installmentPopupObject, InstallmentModel installmentModel)
        {
            // Atualiza o objeto do InstallmentPopupObject
            installmentPopupObject.Installment = installmentModel;

            var option = EnumUtils.GetEnum<InstallmentAction>(installmentPopupObject.ItemName);
            var billingType = EnumUtils.GetEnum<BillingTypeEnum>(installmentModel.BillingType);

            if (option == InstallmentAction.CREATE_INVOICE)
            {
                // Creating an invoice needs fiscal support from InvoiceService and an installment
                // that has no invoice info yet and is not marked as not invoiceable.
                if (InvoiceService.CanCreateFiscal())
                {
                    if (ObjectUtils.IsNotNull(installmentModel.InvoiceInfo) || installmentModel.CanBeInvoiced == false)
                    {
                        installmentPopupObject.Enabled = false;
                    }
                    else
                    {
                        installmentPopupObject.Enabled = true;
                    }
                }
                else
                {
                    installmentPopupObject.Enabled = false;
                }
            }
            else if (option == InstallmentAction.ANTICIPATE_INSTALLMENT)
            {
                // Anticipation needs both the installment's own flag and the financial module.
                if (!installmentModel.CanAnticipate || !SharedModules.HasFinancial())
                {
                    installmentPopupObject.Enabled = false;
                }
                else
                {
                    installmentPopupObject.Enabled = true;
                }
            }
            else if (option == InstallmentAction.PAY_BILLING_WITH_CREDIT_CARD)
            {
                // Example: a CREDIT_CARD installment that can be edited but has 0 remaining
                // payments is disabled. So is any installment with another billing type.
                if (billingType != BillingTypeEnum.CREDIT_CARD || !installmentModel.CanEdit || installmentModel.RemainingPaymentsCount == 0)
                {
                    installmentPopupObject.Enabled = false;
                }
                else
                {
                    installmentPopupObject.Enabled = true;
                }
            }
            else if (option == InstallmentAction.VIEW_TRANSACTION_RECEIPT || option == InstallmentAction.SHARE_TRANSACTION_RECEIPT)
            {
                // Both receipt actions depend only on the receipt URL; a null or empty URL
                // disables them.
                if (string.IsNullOrEmpty(installmentModel.TransactionReceiptUrl))
                {
                    installmentPopupObject.Enabled = false;
                }
                else
                {
                    installmentPopupObject.Enabled = true;
                }
            }
            else if (option == InstallmentAction.REFUND)
            {
                // Refund is enabled only when the provider flag allows it and no disabled reason
                // was sent.
                if (!installmentModel.ShowCreditCardRefundButtonForProvider || installmentModel.RefundDisabledReason != null)
                {
                    installmentPopupObject.Enabled = false;
                }
                else
                {
                    installmentPopupObject.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shows a progress dialog during the delete request and dismisses it on both outcomes. A
        /// success toast appears only when the request succeeded, and the method returns the
        /// request's success flag.
        /// </summary>
        public static async Task<bool> RemoveInstallment (Activity activity, InstallmentModel installment)
        {
            var progressDialog = GarmeroProgressDialog.Create(activity, Resource.String.text_removing_installment);

            var request = await ApiInstallmentActions.Delete(installment.Id);

            if (request.ResponseRequest)
            {
                CustomToast.Create(Resource.String.text_removed_installment, ToastLength.Long);
                DialogUtils.TryDismiss(progressDialog);
                return true;
            }
            else
            {
                DialogUtils.TryDismiss(progressDialog);
                return false;
            }
        }

        /// <summary>
        /// Sends the refund request and, on success, treats ResponsePost as the updated
        /// installment. If an InstallmentDetailActivity is open, it is marked for update and its
        /// payment list is reloaded with that model. On failure the API error message is shown
        /// instead. The progress dialog is dismissed only after these steps, and the success flag
        /// is returned.
        /// </summary>
        public static async Task<bool> RefundInstallment (Activity activity, InstallmentModel installmentModel)
        {
            var progressDialog = GarmeroProgressDialog.Create(activity);

            var objApiGenericRequest = await ApiInstallmentActions.Refund(installmentModel);
            if (objApiGenericRequest.ResponseRequest)
            {
                var modelInstallment = (InstallmentModel)objApiGenericRequest.ResponsePost;

                CustomToast.Create(activity.GetString(Resource.String.text_you_are_in_control), ToastLength.Long);

                var installmentDetailsActivity = BaseCompatActivity.GetOpenedActivity<InstallmentDetailActivity>();

                if (installmentDetailsActivity != null)
                {
                    installmentDetailsActivity.SetNecessaryUpdate(true);
                    // Clearing this flag on the returned model means that a later
                    // RefreshInstallmentPopup with this model disables the REFUND option.
                    modelInstallment.ShowCreditCardRefundButtonForProvider = false;
                    await installmentDetailsActivity.GetPaymentList(modelInstallment);
                }
            }
            else
            {
                CustomToast.Create(objApiGenericRequest.ErrorMessage, ToastLength.Long);
            }

            DialogUtils.TryDismiss(progressDialog);

            return objApiGenericRequest.ResponseRequest;
        }
    }
}
