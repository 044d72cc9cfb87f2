/*
 * Builds a warning dialog shown before removing a payment, installment plan or subscription that
 * has invoices tied to it. The constructor inflates the content view once and wires a billing-info
 * link that opens the customer invoice tab. Each public Show overload writes a description that
 * fits its model into the shared text view and then calls the private Show. That private Show
 * creates the dialog, whose confirm button runs the continue action given at construction. Create
 * is a plain factory for the constructor.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;

namespace Garmero.Droid
{
    public class InvoiceOriginRemoveWarningDialog
    {
        private readonly Activity mActivity;
        /// <summary>
        /// Passed as the positive-button handler, so it runs only when the user confirms removal.
        /// </summary>
        private Action mOnContinue;

        private View mContentView;
        private CustomTextView mInvoiceInfoText;

        public InvoiceOriginRemoveWarningDialog(Activity activity, Action onContinue)
        {
            mActivity = activity;
            mOnContinue = onContinue;

            // Inflated once with no parent and reused by every Show call, so each call overwrites
            // the text set by the previous one.
            mContentView = LayoutInflater.From(mActivity).Inflate(Resource.Layout.InvoiceOriginWarningView, null);
            mInvoiceInfoText = mContentView.FindViewById<CustomTextView>(Resource.Id.invoice_info_text_view);
            CustomTextView billingInfoTextView = mContentView.FindViewById<CustomTextView>(Resource.Id.billing_info_text_view);
            // Tapping the billing info text opens the customer invoice section. This is
            // independent of the dialog's buttons.
            billingInfoTextView.Click += (sender, args) => FragmentViewActivity.Start(activity, SideBarTabId.CUSTOMER_INVOICE);
        }

        /// <summary>
        /// Expects paymentModel.InvoiceInfo to be set, because its Status and CanBeCanceled are
        /// read without a check.
        /// </summary>
        public void Show(PaymentModel paymentModel)
        {
            string description = $"Essa cobrança possui uma nota fiscal {GetInvoiceStatusText(paymentModel.InvoiceInfo.Status)}.\n";
            // The second sentence depends on CanBeCanceled: it says either that the invoice is
            // cancelled along with the removal or that it is not cancelled automatically.
            if (paymentModel.InvoiceInfo.CanBeCanceled)
            {
                description += $"Essa nota fiscal também será cancelada.";
            }
            else
            {
                description += $"Essa nota fiscal não será cancelada automaticamente!";
            }
            mInvoiceInfoText.Text = description;
            Show();
        }

        public void Show(InstallmentModel installmentModel)
        {
            string description = string.Empty;
            // With invoice info present, the text mirrors the payment case. Without it, the text
            // explains that the installments have scheduled invoices whose scheduling is cancelled
            // while already issued invoices are kept.
            if (installmentModel.InvoiceInfo.IsNotNull())
            {
                description = $"Esse parcelamento possui uma nota fiscal {GetInvoiceStatusText(installmentModel.InvoiceInfo.Status)}.\n";
                if (installmentModel.InvoiceInfo.CanBeCanceled)
                {
                    description += $"Essa nota fiscal também será cancelada.";
                }
                else
                {
                    description += $"Essa nota fiscal não será cancelada automaticamente!";
                }
            }
            else
            {
                description = $"As parcelas desse parcelamento possuem notas fiscais agendadas.\nA exclusão do parcelamento irá cancelar automaticamente o agendamento dessas notas.\nNotas fiscais já emitidas não serão canceladas.";
            }
            mInvoiceInfoText.Text = description;
            Show();
        }

        /// <summary>
        /// Subscriptions always get the fixed scheduled-invoices message and read nothing from the
        /// model.
        /// </summary>
        public void Show(SubscriptionModel subscriptionModel)
        {
            string description = $"Essa assinatura possui notas fiscais agendadas.\nA exclusão da assinatura irá cancelar automaticamente o agendamento dessas notas.\nNotas fiscais já emitidas não serão canceladas.";
            mInvoiceInfoText.Text = description;
            Show();
        }

        /// <summary>
        /// A new MaterialDialog is created on every call and reuses the single content view. The
        /// negative button has no handler, and the positive one runs mOnContinue.
        /// </summary>
        private void Show()
        {
            MaterialDialog materialDialog = MaterialDialogManager.Create(mActivity, Resource.String.lbl_attention);
            materialDialog.SetContentView(mContentView);
            materialDialog.SetNegativeButton(Resource.String.no_cancel);
            materialDialog.SetPositiveButton(Resource.String.yes_remove, mOnContinue);
        }

        private string GetInvoiceStatusText(string status)
        {
            // The status is first translated through the locale table using the given key prefix,
            // then passed with the raw status to GetInvoiceStatusTextFixed.
            return status.GetInvoiceStatusTextFixed(Locales.Translate(status, "customer_invoice_status_"));
        }

        public static InvoiceOriginRemoveWarningDialog Create(Activity activity, Action onContinue)
        {
            return new InvoiceOriginRemoveWarningDialog(activity, onContinue);
        }
    }
}
