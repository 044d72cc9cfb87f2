/*
 * Drives the configuration step of a payment campaign request: the amount, charge type
 * (installment or recurrent), billing types, bank slip due-date days and an optional end date.
 * Each control writes directly into StepHost.RequestModel from handlers wired in OnViewCreated.
 * UpdatePeriodSpinner rebuilds the shared spinner whenever the amount, charge type or refreshed
 * model changes, switching between installment options and subscription cycles. The next button
 * calls CanProceed, which validates the amount and billing types, before asking the host to
 * advance.
 */
using System;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core.Services;
using Garmero.Core.Models.PaymentCampaign.Request;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Components.Spinners;
using Garmero.Droid.Components.Radios.CardRadio;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Managers;
using Garmero.Droid.Views.PaymentCampaign.Request.Adapters;
using Android.Content;
using Android.App;
using System.Linq;
using Garmero.Core.Models.PaymentCampaign;
using Garmero.Droid.Views.PaymentCampaign.Adapters;
using RadioButton = Garmero.Droid.Components.Radios.CardRadio.RadioButton;

namespace Garmero.Droid.Views.PaymentCampaign.Request.Fragments
{
    public class PaymentCampaignRequestConfigurationStepFragment : PaymentCampaignRequestBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_payment_campaign_request_configuration_step;

        private EditText mValueEditText;
        private SpinnerField mSpinnerField;
        private RadioButton mInstallmentRadioButton;
        private RadioButton mSubscriptionRadioButton;
        private CheckBoxIcon mBankSlipCheckBox;
        private CheckBoxIcon mCreditCardCheckbox;
        private TextView mBillingTypesTitleText;
        private TextView mBillingTypesErrorText;
        private LinearLayout mBankSlipDueDateLayout;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mValueEditText = FindViewById<EditText>(Resource.Id.currencyEditText);
            mValueEditText.TextChanged += OnTextChanged;
            EditTextInputTypeManager.ApplyOn(mValueEditText, InputType.MONETARY);
            mSpinnerField = FindViewById<SpinnerField>(Resource.Id.spinnerQuota);
            mInstallmentRadioButton = FindViewById<RadioButton>(Resource.Id.installmentRadioButton);
            // Both radio buttons route to the same handler. That handler reads only the
            // installment button, so any state other than installment-checked is stored as
            // RECURRENT.
            mInstallmentRadioButton.CheckedChanged += (object sender, RadioButton button) => OnChargeTypeChanged();
            mSubscriptionRadioButton = FindViewById<RadioButton>(Resource.Id.recurrentRadioButton);
            mSubscriptionRadioButton.CheckedChanged += (object sender, RadioButton button) => OnChargeTypeChanged();
            mBankSlipCheckBox = FindViewById<CheckBoxIcon>(Resource.Id.bankSlipCheckbox);
            mBankSlipCheckBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => OnBillingTypeChanged();
            mCreditCardCheckbox = FindViewById<CheckBoxIcon>(Resource.Id.creditCardCheckbox);
            mCreditCardCheckbox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => OnBillingTypeChanged();
            mBillingTypesTitleText = FindViewById<TextView>(Resource.Id.billingTypesTitleText);
            mBillingTypesErrorText = FindViewById<TextView>(Resource.Id.billingTypesErrorText);
            mBankSlipDueDateLayout = FindViewById<LinearLayout>(Resource.Id.bankSlipDueDateLayout);
            var daysAdapter = new PaymentCampaignBankSlipDueDateLimitDaysSpinnerAdapter(Activity);
            // The chosen day count goes straight into the model. The summary step later shows it
            // as "N dias úteis".
            daysAdapter.OnItemSelected += (days) => StepHost.RequestModel.DueDateLimitDays = days;
            FindViewById<GarmeroSpinner>(Resource.Id.spinnerDueDate).Adapter = daysAdapter;
            var endDateTextView = FindViewById<DateTextView>(Resource.Id.endDateTextView);
            endDateTextView.SetMinDate(DateFormat.GetDateTime());
            // The picked date is stored in API request format. Clearing the field resets EndDate
            // to null, so the model never keeps a date the view no longer shows.
            endDateTextView.OnDateSelected += (object o, System.DateTime time) => StepHost.RequestModel.EndDate = DateFormat.ToApiRequest(time);
            endDateTextView.OnDateCleaned += (DateTextView textView) => StepHost.RequestModel.EndDate = null;
            view.FindViewById(Resource.Id.configurationStepNextButton).SetOnClickListener(action: () => {
                if (CanProceed())
                    StepHost.OnProceedRequested();
            });
            // Running both handlers once copies the controls' initial checked state into the model
            // and layout. Billing runs first, so the installment options built via
            // OnChargeTypeChanged see the current BillingType. If neither checkbox starts checked,
            // the billing-type warning is visible from the start.
            OnBillingTypeChanged();
            OnChargeTypeChanged();
        }

        public override void Refresh()
        {
            base.Refresh();
            var minimumValueLinearLayout = FindViewById<LinearLayout>(Resource.Id.minimumValueLinearLayout);
            // A non-null Value (zero from the "defined amount" choice) means a fixed amount to be
            // typed here, so only then is the minimum-value area shown; a null Value means the
            // customer decides it.
            if (StepHost.RequestModel.Value != null)
            {
                ViewVisibilityUtils.SetVisible(minimumValueLinearLayout, true);
                mSubscriptionRadioButton.Body = "É possível definir a frequência das cobranças, todas com o valor definido acima";
            }
            else
            {
                mSubscriptionRadioButton.Body = "É possível definir a frequência das cobranças, todas com o valor definido pelo cliente";
                ViewVisibilityUtils.SetVisible(minimumValueLinearLayout, false);
            }
            // The handler is detached around Clear. Otherwise clearing would run OnTextChanged,
            // overwrite RequestModel.Value (including the null that means a customer-defined
            // amount) from the emptied field, and re-run the minimum-value check.
            mValueEditText.TextChanged -= OnTextChanged;
            mValueEditText.Clear();
            mValueEditText.TextChanged += OnTextChanged;
            // The spinner is rebuilt against the freshly read model, since Value or ChargeType may
            // have changed since the view was created.
            UpdatePeriodSpinner();
        }

        /// <summary>
        /// Maps the checkbox combination to BillingType. Both checked gives UNDEFINED, which the
        /// summary renders as both methods; bank slip alone gives BOLETO; card alone gives
        /// CREDIT_CARD. None checked also gives UNDEFINED but raises the warning. The due-date
        /// section is visible whenever the bank slip box is checked.
        /// </summary>
        private void OnBillingTypeChanged()
        {
            // The warning is reset first, so only the none-checked branch leaves it shown.
            mBillingTypesTitleText.SetTextColor(ColorUtils.BLACK_87);
            ViewVisibilityUtils.SetVisible(mBillingTypesErrorText, false);
            BillingTypeEnum billingType;
            if (mBankSlipCheckBox.IsChecked && mCreditCardCheckbox.IsChecked)
            {
                billingType = BillingTypeEnum.UNDEFINED;
                ViewVisibilityUtils.SetVisible(mBankSlipDueDateLayout, true);
            }
            else if (mBankSlipCheckBox.IsChecked)
            {
                billingType = BillingTypeEnum.BOLETO;
                ViewVisibilityUtils.SetVisible(mBankSlipDueDateLayout, true);
            }
            else if (mCreditCardCheckbox.IsChecked)
            {
                billingType = BillingTypeEnum.CREDIT_CARD;
                ViewVisibilityUtils.SetVisible(mBankSlipDueDateLayout, false);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mBankSlipDueDateLayout, false);
                billingType = BillingTypeEnum.UNDEFINED;
                mBillingTypesTitleText.SetTextColor(ColorUtils.WARNING);
                ViewVisibilityUtils.SetVisible(mBillingTypesErrorText, true);
            }
            StepHost.RequestModel.BillingType = billingType;
        }

        private void OnChargeTypeChanged()
        {
            StepHost.RequestModel.ChargeType = mInstallmentRadioButton.IsChecked ? ChargeTypeEnum.INSTALLMENT : ChargeTypeEnum.RECURRENT;
            UpdatePeriodSpinner();
        }

        /// <summary>
        /// Refresh can be called without OnViewCreated having assigned the spinner field, so
        /// nothing is built then.
        /// </summary>
        private void UpdatePeriodSpinner()
        {
            if (mSpinnerField == null) return;
            if (StepHost.RequestModel.ChargeType.IsInstallment())
            {
                mSpinnerField.LabelTitle = "Parcelamento";
                // The installment options depend on billing type, charge type and amount. Because
                // OnTextChanged calls this method, the list is rebuilt on every change to the
                // amount.
                var installmentsQuantity = PaymentCampaignService.BuildInstallmentOptions(StepHost.RequestModel.BillingType, StepHost.RequestModel.ChargeType, StepHost.RequestModel.Value);
                var adapter = new PaymentCampaignInstallmentSpinnerAdapter(Activity, installmentsQuantity);
                mSpinnerField.Spinner.Adapter = adapter;
                adapter.OnItemSelected += ((int quantity, decimal? value) tuple) => StepHost.RequestModel.MaxInstallmentCount = tuple.quantity;
                // Each rebuild resets MaxInstallmentCount to 1. A previous choice is therefore
                // discarded whenever the amount or charge type changes.
                StepHost.RequestModel.MaxInstallmentCount = 1;
            }
            else
            {
                mSpinnerField.LabelTitle = "Frequência de cobrança";
                // The cycle adapter lists all CycleEnum values. SubscriptionCycle changes only
                // when the user selects an item, not when this adapter is created.
                var subscriptionCyclesAdapter = new PaymentCampaignSubscriptionCycleAdapter(Activity, EnumUtils.GetListEnum<CycleEnum>());
                mSpinnerField.Spinner.Adapter = subscriptionCyclesAdapter;
                subscriptionCyclesAdapter.OnItemSelected += (CycleEnum cycle) => StepHost.RequestModel.SubscriptionCycle = cycle;
            }
        }

        /// <summary>
        /// Parses the amount into the model, rebuilds the spinner for the new value, then checks
        /// the minimum for the current billing and charge types. For example, with a minimum of 5,
        /// typing 3 shows the formatted minimum as an error and typing 7 clears it. A value of 0
        /// skips the check and leaves the error state as it was.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == mValueEditText)
            {
                StepHost.RequestModel.Value = mValueEditText.Text.ToDecimal();
                UpdatePeriodSpinner();
                var minimumValueLabelValue = PaymentCampaignService.GetMinValue(StepHost.RequestModel.BillingType, StepHost.RequestModel.ChargeType);
                if (StepHost.RequestModel.Value != 0)
                {
                    if (StepHost.RequestModel.Value < minimumValueLabelValue)
                        mValueEditText.SetErrorMessage(true, AndroidString.Get(Resource.String.payment_campaign_request_configuration_value_min_error, minimumValueLabelValue.FormatWithCurrencySymbol(false)));
                    else
                        mValueEditText.SetErrorMessage(false);
                }
            }
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first, so each invalid field is marked
        /// before the single snackbar appears. A null Value (customer-defined amount) skips the
        /// amount checks. Zero is reported as a required field, and a value below GetMinValue is
        /// reported with the formatted minimum.
        /// </summary>
        private bool CanProceed()
        {
            bool hasError = false;
            if (StepHost.RequestModel.Value != null)
            {
                if (StepHost.RequestModel.Value.Value.IsZero())
                {
                    hasError = true;
                    mValueEditText.SetErrorMessage(true, $"O campo valor é obrigatório");
                }
                else
                {
                    var minimumValueLabelValue = PaymentCampaignService.GetMinValue(StepHost.RequestModel.BillingType, StepHost.RequestModel.ChargeType);
                    if (StepHost.RequestModel.Value.Value < minimumValueLabelValue)
                    {
                        hasError = true;
                        mValueEditText.SetErrorMessage(true, $"O valor mínimo permitido é {minimumValueLabelValue.FormatWithCurrencySymbol(false)}");
                    }
                }
            }
            // This repeats the none-checked warning from OnBillingTypeChanged, so the warning
            // shows even if the user never touched the checkboxes.
            if (!mBankSlipCheckBox.IsChecked && !mCreditCardCheckbox.IsChecked)
            {
                hasError = true;
                mBillingTypesTitleText.SetTextColor(ColorUtils.WARNING);
                ViewVisibilityUtils.SetVisible(mBillingTypesErrorText, true);
            }
            if (hasError)
            {
                GarmeroSnackbar.Build(this).WithText("Verifique as inconsistências e tente novamente").Show(true);
                return false;
            }
            return true;
        }

        public override void OnPosted()
        {
            base.OnPosted();
            var text = AndroidString.Get(Resource.String.payment_campaign_request_step_configuration_description);
            var rightText = this.FindViewById<TextView>(Resource.Id.paymentCampaignRequestStepConfigurationBoldText);
            var remainingText = this.FindViewById<TextView>(Resource.Id.paymentCampaignRequestStepConfigurationNormalText);

            // Fills the bold view with as many leading words as fit within its measured width, and
            // puts the rest of the text in the normal view. For the words "a b c", if "a b c"
            // measures at least the width but "a b" does not, bold gets "a b" and normal gets "c".
            // With a width of zero the first word already fails, so bold stays empty.
            void SplitText()
            {
                var fittingText = string.Empty;
                foreach (var word in text.Split(" "))
                {
                    var candidateText = fittingText + (string.IsNullOrEmpty(fittingText) ? "" : " ") + word;
                    if (rightText.Paint.MeasureText(candidateText) >= rightText.MeasuredWidth)
                        break;
                    fittingText = candidateText;
                }
                rightText.Text = fittingText.Trim();
                // The remainder is whatever follows the last occurrence of the fitting prefix in
                // the description.
                remainingText.Text = text.Split(fittingText).Last().Trim();
            }

            // The handler detaches itself while SplitText updates both texts and then reattaches.
            // It stays registered to re-split whenever rightText's layout changes, for example
            // when its width becomes known.
            void OnRightTextLayoutChange(object sender, View.LayoutChangeEventArgs e)
            {
                rightText.LayoutChange -= OnRightTextLayoutChange;
                SplitText();
                rightText.LayoutChange += OnRightTextLayoutChange;
            }

            // The first split uses whatever MeasuredWidth is at this point. Later layout changes
            // redo it through OnRightTextLayoutChange.
            SplitText();
            rightText.LayoutChange += OnRightTextLayoutChange;
        }

        public override void Init()
        {
            base.Init();
            // Both a first open (Init) and a restore report the step opening to the tracker.
            PaymentCampaignRequestTracker.OnConfigurationStepOpen();
        }

        public override void OnRestored()
        {
            base.OnRestored();
            PaymentCampaignRequestTracker.OnConfigurationStepOpen();
        }
    }
}
