using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    /// <summary>
    /// Wizard section where the user chooses to receive the charge in advance (anticipation) or on
    /// its payment date. It shows only for a single billing type that can be anticipated: credit
    /// card, or boleto when the wizard config allows it. Choosing anticipation asks the server
    /// whether the charge as filled so far can be anticipated; a refusal is shown under the options
    /// and blocks ValidateFields.
    /// </summary>
    public class WizardAnticipationView : FrameLayout
    {
        private readonly RadioGroup mRadioGroup;
        private readonly RadioButton mAnticipationRadio;
        private readonly RadioButton mNotAnticipationRadio;
        private readonly TextView mMessageText;

        private PaymentWizardModel mPaymentModel;
        private BillingTypeEnum mBillingType = BillingTypeEnum.UNDEFINED;
        private bool mCanAnticipateBoleto;
        private Action<bool> mRadioGroupListener;
        private string mAnticipationDeniedReason;
        private int mValidationRequest;

        public ReceiptType ReceiptType => IsAvailable() && mAnticipationRadio.Checked ? ReceiptType.ANTICIPATION : ReceiptType.NOT_ANTICIPATION;

        public WizardAnticipationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var view = Inflate(context, Resource.Layout.wizard_anticipation_view, this);

            mRadioGroup = view.FindViewById<RadioGroup>(Resource.Id.wizard_anticipation_radio_group);
            mAnticipationRadio = view.FindViewById<RadioButton>(Resource.Id.wizard_anticipation_radio_yes);
            mNotAnticipationRadio = view.FindViewById<RadioButton>(Resource.Id.wizard_anticipation_radio_no);
            mMessageText = view.FindViewById<TextView>(Resource.Id.wizard_anticipation_message);

            mNotAnticipationRadio.Checked = true;
            mRadioGroup.CheckedChange += (sender, e) => OnReceiptTypeChanged();

            UpdateVisibility();
        }

        public void SetPaymentModel(PaymentWizardModel paymentModel)
        {
            mPaymentModel = paymentModel;
        }

        public void SetRadioGroupListener(Action<bool> listener)
        {
            mRadioGroupListener = listener;
        }

        public void SetCanAntecipateBoleto(bool canAnticipateBoleto)
        {
            mCanAnticipateBoleto = canAnticipateBoleto;
            UpdateVisibility();
        }

        public void SetBillingType(BillingTypeEnum billingType)
        {
            mBillingType = billingType;
            UpdateVisibility();
            OnConsistenceValueChange();
        }

        /// <summary>
        /// Called when the value, due date, installments or type of the charge change: an earlier
        /// answer of the server no longer applies, so an anticipation choice is checked again.
        /// </summary>
        public void OnConsistenceValueChange()
        {
            mAnticipationDeniedReason = null;
            ShowMessage(null);

            if (this.ReceiptType.IsAnticipation())
            {
                ValidateAnticipation();
            }
        }

        /// <summary>
        /// False only when anticipation was chosen and the server refused it.
        /// </summary>
        public bool ValidateFields()
        {
            if (!this.ReceiptType.IsAnticipation() || string.IsNullOrEmpty(mAnticipationDeniedReason))
            {
                return true;
            }

            ShowMessage(mAnticipationDeniedReason);
            CustomToast.Create(mAnticipationDeniedReason);
            return false;
        }

        private bool IsAvailable()
        {
            if (mBillingType == BillingTypeEnum.CREDIT_CARD)
            {
                return true;
            }

            return mBillingType == BillingTypeEnum.BOLETO && mCanAnticipateBoleto;
        }

        private void UpdateVisibility()
        {
            bool available = IsAvailable();
            bool wasAnticipation = mAnticipationRadio.Checked;

            ViewVisibilityUtils.SetVisible(this, available);

            // A section that disappears goes back to "on the payment date", so a hidden choice
            // never anticipates the charge.
            if (!available && wasAnticipation)
            {
                mNotAnticipationRadio.Checked = true;
            }
        }

        private void OnReceiptTypeChanged()
        {
            bool isAnticipation = this.ReceiptType.IsAnticipation();

            mAnticipationDeniedReason = null;
            ShowMessage(null);

            if (isAnticipation)
            {
                ValidateAnticipation();
            }

            mRadioGroupListener?.Invoke(isAnticipation);
        }

        /// <summary>
        /// Only the answer to the latest request is kept, so a slow answer for old values cannot
        /// overwrite a newer one.
        /// </summary>
        private async void ValidateAnticipation()
        {
            if (mPaymentModel == null || mPaymentModel.Value <= 0)
            {
                return;
            }

            int request = ++mValidationRequest;

            var map = new Map();
            map.Add("value", mPaymentModel.Value);
            map.Add("billingType", mBillingType.ToString());
            map.Add("chargeType", mPaymentModel.ChargeType.ToString());
            map.Add("dueDate", DateFormat.GetDateStringFormattedToAPI(mPaymentModel.DueDate));
            if (mPaymentModel.ChargeType == ChargeTypeEnum.INSTALLMENT)
            {
                map.Add("installmentCount", mPaymentModel.Installments);
            }

            var response = await ApiWizardActions.ValidateAnticipationRequest(map);

            if (request != mValidationRequest || !this.ReceiptType.IsAnticipation())
            {
                return;
            }

            if (!response.ResponseRequest)
            {
                mAnticipationDeniedReason = string.IsNullOrEmpty(response.ErrorMessage) ? "Não é possível antecipar esta cobrança." : response.ErrorMessage;
                ShowMessage(mAnticipationDeniedReason);
            }
        }

        private void ShowMessage(string message)
        {
            mMessageText.Text = message;
            ViewVisibilityUtils.SetVisible(mMessageText, !string.IsNullOrEmpty(message));
        }
    }
}
