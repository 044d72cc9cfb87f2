/*
 * Shows a confirmation dialog for marking a payment as received in cash. It has two layouts: a
 * dunning variant that shows the dunning value and the cash fee, and a plain variant with an
 * editable money field prefilled from the payment value. The static Create helpers build an
 * instance and call ShowDialog, which inflates the chosen view and wires the positive button to
 * ReceiveInCash. ReceiveInCash checks the typed amount only when the editable field exists. It
 * then posts the payment id, amount, chosen date and notify flag to the API, and either passes the
 * returned PaymentModel to the callback and closes the dialog or shows the error in a toast.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Newtonsoft.Json;
using DateFormat = Garmero.Core.DateFormat;

namespace Garmero.Droid
{
    public class ConfirmReceivingDialog
    {
        #region Properties

        private Activity mActivity;
        private MaterialDialog mDialog;
        private PaymentModel mPaymentModel;
        /// <summary>
        /// Null when built through the payment-only constructor; BuildView relies on that to choose
        /// between the two layouts.
        /// </summary>
        private readonly PaymentDunningModel mPaymentDunningModel;
        /// <summary>
        /// Stays null in the dunning layout. That is how ReceiveInCash knows to skip the minimum
        /// check and send zero as the amount.
        /// </summary>
        private AppCompatEditText mValueText;
        private DateTextView mDateTextView;
        private AppCompatCheckBox mNotifyCustomerCheckBox;
        private readonly Action<PaymentModel> mOnReceivedAction;

        #endregion

        #region Constructors

        public ConfirmReceivingDialog(Activity activity, PaymentModel paymentModel, Action<PaymentModel> onReceivedAction) : this(activity, paymentModel, null, onReceivedAction) { }

        /// <summary>
        /// The payment comes from paymentDunningModel.Payment, so a null dunning model fails here
        /// before any field is set.
        /// </summary>
        public ConfirmReceivingDialog(Activity activity, PaymentDunningModel paymentDunningModel, Action<PaymentModel> onReceivedAction) : this(activity, paymentDunningModel.Payment, paymentDunningModel, onReceivedAction) { }

        public ConfirmReceivingDialog(Activity activity, PaymentModel paymentModel, PaymentDunningModel paymentDunningModel, Action<PaymentModel> onReceivedAction)
        {
            mActivity = activity;
            mPaymentModel = paymentModel;
            mPaymentDunningModel = paymentDunningModel;
            mOnReceivedAction = onReceivedAction;
        }

        #endregion

        #region Show

        public void ShowDialog()
        {
            mDialog = MaterialDialogManager.Create(mActivity, Resource.Style.MaterialDialogSheetDialogTheme, false);
            mDialog.SetContentView(BuildView());
            // ReceiveInCash dismisses the dialog itself, and only after a successful response.
            mDialog.SetPositiveButton(Resource.String.confirm_received_in_cash, async (sender, e) => await ReceiveInCash());
            mDialog.SetNegativeButton(Resource.String.not_yet);
            mDialog.SetNegativeButtonTextColor(ColorUtils.BLACK_87);
        }

        #endregion

        #region BuildView

        private View BuildView()
        {
            if (ObjectUtils.IsNotNull(mPaymentDunningModel))
            {
                return BuildPaymentDunningReceivedInCashView();
            }

            return BuildPaymentReceivedInCashView();
        }

        private View BuildPaymentDunningReceivedInCashView()
        {
            View dialogBottomLayout = mActivity.LayoutInflater.Inflate(Resource.Layout.receive_in_cash_dunning_layout, null);

            // The dunning layout shows the value and fee read-only, so the user cannot change the
            // amount here.
            dialogBottomLayout.FindViewById<CustomTextView>(Resource.Id.textView).Text = AndroidString.Get(Resource.String.message_receive_in_cash_dunning,
                ValueFormat.FormatWithCurrencySymbol(mPaymentDunningModel.Value),
                ValueFormat.FormatWithCurrencySymbol(mPaymentDunningModel.ReceivedInCashFeeValue));

            mDateTextView = dialogBottomLayout.FindViewById<DateTextView>(Resource.Id.dateTextView);
            // The date defaults to the current date from DateFormat.GetDateTime; whatever the user
            // picks is read back in ReceiveInCash.
            mDateTextView.SetDate(DateFormat.GetDateTime());

            mNotifyCustomerCheckBox = dialogBottomLayout.FindViewById<AppCompatCheckBox>(Resource.Id.cb_notify_customer);

            return dialogBottomLayout;
        }

        private View BuildPaymentReceivedInCashView()
        {
            View dialogBottomLayout = mActivity.LayoutInflater.Inflate(Resource.Layout.receive_in_cash_layout, null);

            mDateTextView = dialogBottomLayout.FindViewById<DateTextView>(Resource.Id.dateTextView);
            mDateTextView.SetDate(DateFormat.GetDateTime());

            mValueText = dialogBottomLayout.FindViewById<AppCompatEditText>(Resource.Id.valueText);
            // The field starts as a currency-formatted string, so the later ToDecimal call parses
            // masked text rather than a plain number.
            mValueText.Text = ValueFormat.FormatWithCurrencySymbol(mPaymentModel.Value);
            // Every edit re-runs the money mask; the handler passes itself to ApplyMoneyMask along
            // with the field.
            mValueText.TextChanged += OnTextChanged;

            mNotifyCustomerCheckBox = dialogBottomLayout.FindViewById<AppCompatCheckBox>(Resource.Id.cb_notify_customer);

            return dialogBottomLayout;
        }

        #endregion

        #region Async

        public async Task ReceiveInCash()
        {
            // Stays zero on the dunning path, because there is no amount field to read.
            decimal value = default;

            if (ObjectUtils.IsNotNull(mValueText))
            {
                value = mValueText.Text.ToDecimal();

                //Valor mínimo para receber em dinheiro é diferente dos valores mínimos ligado ao pagamento selecionado
                if (value < SharedPaymentConfig.MinPaymentReceivedInCash)
                {
                    // Returns before the progress dialog exists, so an invalid amount leaves
                    // nothing to dismiss and keeps the dialog open.
                    CustomToast.Create(AndroidString.Format(Resource.String.message_invalid_received_in_cash_value, SharedPaymentConfig.MinPaymentReceivedInCash.FormatWithCurrencySymbol()), ToastLength.Long);
                    return;
                }
            }

            var garmeroProgress = GarmeroProgressDialog.Create(mActivity);

            // The date is sent as a yyyy-MM-dd string, and the checkbox state decides whether the
            // customer is notified.
            var response = await ApiPaymentActions.ReceiveInCash(mPaymentModel.Id, value, mDateTextView.Date.ToString("yyyy-MM-dd"), mNotifyCustomerCheckBox.Checked);

            if (response.ResponseRequest)
            {
                // The response body is cast to PaymentModel and handed to the caller before the
                // dialog closes.
                mOnReceivedAction?.Invoke((PaymentModel)response.ResponsePost);

                mDialog.TryDismiss();
            }
            else
            {
                CustomToast.Create(response.ErrorMessage, ToastLength.Long);
            }

            // Reached on both success and failure, so the progress indicator is closed once the
            // request has returned.
            garmeroProgress.TryDismiss();
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            EditTextUtils.ApplyMoneyMask(mValueText, OnTextChanged);
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Convenience entry point for a plain payment; it uses the editable-amount layout.
        /// </summary>
        public static void Create(Activity activity, PaymentModel paymentModel, Action<PaymentModel> onReceivedAction)
        {
            var confirmReceiveInCashDialog = new ConfirmReceivingDialog(activity, paymentModel, onReceivedAction);
            confirmReceiveInCashDialog.ShowDialog();
        }

        /// <summary>
        /// Entry point for a dunning; the amount comes from the dunning model and cannot be edited.
        /// </summary>
        public static void Create(Activity activity, PaymentDunningModel paymentDunningModel, Action<PaymentModel> onReceivedAction)
        {
            var confirmReceiveInCashDialog = new ConfirmReceivingDialog(activity, paymentDunningModel, onReceivedAction);
            confirmReceiveInCashDialog.ShowDialog();
        }

        #endregion
    }
}
