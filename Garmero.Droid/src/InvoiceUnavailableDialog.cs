/*
 * Shows a dialog explaining why a customer's fiscal data blocks invoice issuing. The constructor
 * only stores the activity and the denial reason; all work happens in Show, which builds the
 * dialog, and GetBody, which picks the message. Both branch on the same reason value, so the
 * missing-legal-person case gets its own text and a two-button layout, while every other reason
 * gets one OK button that runs the caller's callback. Create constructs and shows the dialog in
 * one call.
 */
using System;
using Android.App;
using Android.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;

namespace Garmero.Droid
{
    public class InvoiceUnavailableDialog
    {
        private readonly Activity mActivity;
        /// <summary>
        /// Denial reason read by both Show and GetBody; its ReasonEnum picks the buttons and text,
        /// and FiscalUseDeniedReason.Message is the fallback body.
        /// </summary>
        private readonly CustomerFiscalValidationModel mDeniedReasonModel;

        public InvoiceUnavailableDialog(Activity activity, CustomerFiscalValidationModel deniedReasonModel)
        {
            mActivity = activity;
            mDeniedReasonModel = deniedReasonModel;
        }

        public void Show(Action onPositiveClick)
        {
            // With no activity nothing is shown and onPositiveClick is never called.
            if (mActivity.IsNull())
                return;

            MaterialDialog materialDialog = MaterialDialogManager.Create(mActivity, Resource.String.invoice_customer_info_inconsistency_title);
            // Cancelling the dialog also runs onPositiveClick, so the caller continues the same
            // way as when it is acknowledged.
            materialDialog.SetOnCancelListener(onPositiveClick);
            materialDialog.SetView(Resource.Layout.DialogScrollableMessageView);
            CustomTextView dialogMessageText = materialDialog.FindViewById<CustomTextView>(Resource.Id.dialog_message_text_view);
            dialogMessageText.Text = GetBody();
            // Tapping the message closes the dialog and goes to the customer invoices screen
            // without calling onPositiveClick.
            dialogMessageText.Click += (sender, args) =>
            {
                DialogUtils.TryDismiss(materialDialog);
                GarmeroAndroid.NavigationActivityInstance.ChangeFragment(SideBarTabId.CUSTOMER_INVOICE);
            };
            if (mDeniedReasonModel.ReasonEnum == CustomerFiscalInconsistenciesEnum.MISSING_LEGAL_PERSON_INFO)
            {
                // This button only opens the informations screen; it does not itself call
                // onPositiveClick.
                materialDialog.SetPositiveButton(Resource.String.update_address, () =>
                {
                    GarmeroAndroid.NavigationActivityInstance.ChangeFragment(SideBarTabId.INFORMATIONS);
                });
                // In this branch the negative button is the one that continues the caller's flow:
                // onPositiveClick runs first, then the dialog is dismissed.
                materialDialog.SetNegativeButton(Resource.String.LBL_I_UNDERSTAND, () =>
                {
                    onPositiveClick.Invoke();
                    DialogUtils.TryDismiss(materialDialog);
                });
                materialDialog.SetNegativeButtonTextColor(ColorUtils.BLACK_54);
            }
            else
            {
                // For every other reason the single button hands the caller's callback straight to
                // the dialog.
                materialDialog.SetPositiveButton(Resource.String.ok_caps, onPositiveClick);
            }
        }

        private string GetBody()
        {
            // Each known reason maps to its own string resource; the city message is filled in
            // with the customer's city and state code.
            if (mDeniedReasonModel.ReasonEnum == CustomerFiscalInconsistenciesEnum.MISSING_LEGAL_PERSON_INFO)
            {
                return AndroidString.Get(Resource.String.invoice_customer_info_inconsistency_body_cpf);
            }
            if (mDeniedReasonModel.ReasonEnum == CustomerFiscalInconsistenciesEnum.MISSING_NATURAL_PERSON_INFO)
            {
                return AndroidString.Get(Resource.String.invoice_customer_info_inconsistency_body_cnpj);
            }
            if (mDeniedReasonModel.ReasonEnum == CustomerFiscalInconsistenciesEnum.CITY_NOT_SUPPORTED)
            {
                // "seu cadastro" is used when no city name is known.
                return AndroidString.Get(Resource.String.invoice_customer_info_inconsistency_body_city, SharedCustomerInfo.CityNameWithStateCode ?? "seu cadastro");
            }
            // Any other reason falls back to the message sent by the server.
            return mDeniedReasonModel.FiscalUseDeniedReason.Message;
        }

        internal static void Create(FragmentActivity activity, CustomerFiscalValidationModel deniedReasonModel, Action onPositiveClick)
        {
            // The instance is not kept, so the dialog is built and shown immediately.
            new InvoiceUnavailableDialog(activity, deniedReasonModel).Show(onPositiveClick);
        }
    }
}
