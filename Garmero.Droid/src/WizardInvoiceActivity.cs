/*
 * Collects the invoice settings for a charge, a payment wizard step or a standalone invoice, and
 * passes them on. Start first loads the customer's fiscal config, then opens the screen with that
 * config and a CreateInvoiceModel in the intent. OnCreate wires every view event before SetValues
 * runs. As the user edits, the handlers write into one WizardInvoiceModel and recompute the
 * displayed gross and net values. NextStep validates the fields, then either stores the model in
 * the payment wizard and moves to the next step, or attaches it to the CreateInvoiceModel and
 * opens the summary screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Services;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using AndroidX.AppCompat.Widget;
using Garmero.Droid.Components;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class WizardInvoiceActivity : BaseCompatActivity
    {
        /// <summary>
        /// Used as the request code whenever Start is called without one.
        /// </summary>
        public static readonly int REQUEST_CODE = 481;

        /// <summary>
        /// Read from the intent and describes where the invoice comes from: wizard, subscription,
        /// standalone or an existing charge.
        /// </summary>
        private CreateInvoiceModel mCreateInvoiceModel;
        private CustomerFiscalConfigModel mCustomerFiscalConfigModel;
        /// <summary>
        /// Built up by the view handlers and sent on by NextStep; it is the only place the user's
        /// choices are collected.
        /// </summary>
        private WizardInvoiceModel mWizardInvoiceModel;

        /// <summary>
        /// Assigned only in SetStandaloneInvoiceFields.
        /// </summary>
        private SearchCustomerView mSearchCustomerView;
        private InvoiceServicePickerView mInvoiceServicePickerView;
        private InvoiceCreationPeriodView mInvoiceCreationPeriodView;
        private RadioButton mOneInvoiceRadio,
            mInstallmentCountInvoicesRadio;
        private HeaderLineDivisorView mRetainedTaxesHeaderView;
        private InvoiceTaxesInputView mInvoiceTaxesInputView;
        private HeaderLineDivisorView mInvoiceValuesHeaderView;
        private SwitchCompat mSwitchUpdatePaymentValue,
                             mSwitchReplaceInvoice;
        private HeaderLineDivisorView mPeriodHeaderView;

        private GarmeroDisplayText mInvoiceValue,
                                 mInvoiceNetValue;
        private EditText mAdditionalObservations,
            mDeductionsInput,
            mCustomerName,
            mStandaloneInvoiceValueEditText;
        private GarmeroButton mProceedButton;

        protected override int LayoutResource => Resource.Layout.activity_wizard_invoice;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.anim_fixed_activity, Resource.Animation.anim_fixed_activity);

            mCreateInvoiceModel = IntentUtils.GetModel<CreateInvoiceModel>(Intent);
            mCustomerFiscalConfigModel = IntentUtils.GetModel<CustomerFiscalConfigModel>(Intent, IntentModelKeys.CUSTOMER_FISCAL_CONFIG_MODEL);
            mWizardInvoiceModel = new WizardInvoiceModel();

            // Wizard takes priority over subscription when picking the title.
            if (mCreateInvoiceModel.IsWizard)
            {
                SetToolbarTitle(Resource.String.frg_profile_option_invoice_set_up);
            }
            else if (mCreateInvoiceModel.IsSubscription)
            {
                SetToolbarTitle(Resource.String.frg_create_subscription_invoice_config_title);
            }
            else
            {
                SetToolbarTitle(Resource.String.frg_invoice_create_invoice_button);
            }

            if (mCreateInvoiceModel.IsWizard)
            {
                WizardTracker.InvoiceTaxInfoOpen();
            }

            mInvoiceServicePickerView = FindViewById<InvoiceServicePickerView>(Resource.Id.invoiceServicePickerView);
            mInvoiceServicePickerView.SetActivity(this);
            mOneInvoiceRadio = FindViewById<RadioButton>(Resource.Id.appCompatRadioButtonOneInvoice);
            mInstallmentCountInvoicesRadio = FindViewById<RadioButton>(Resource.Id.appCompatRadioButtonMultipleInvoices);
            mRetainedTaxesHeaderView = FindViewById<HeaderLineDivisorView>(Resource.Id.headerRetainedTaxes);
            mInvoiceTaxesInputView = FindViewById<InvoiceTaxesInputView>(Resource.Id.invoiceTaxesInputView);

            mInvoiceValuesHeaderView = FindViewById<HeaderLineDivisorView>(Resource.Id.headerInvoiceValues);
            mSwitchUpdatePaymentValue = FindViewById<SwitchCompat>(Resource.Id.switchUsarValorLiquido);
            mSwitchReplaceInvoice = FindViewById<SwitchCompat>(Resource.Id.switchReplaceInvoice);
            mInvoiceValue = FindViewById<GarmeroDisplayText>(Resource.Id.txtInvoiceValue);
            mInvoiceNetValue = FindViewById<GarmeroDisplayText>(Resource.Id.txtInvoiceNetValue);
            mAdditionalObservations = FindViewById<EditText>(Resource.Id.edtAdditionalInfo);
            mDeductionsInput = FindViewById<EditText>(Resource.Id.edtDeductions);

            mPeriodHeaderView = FindViewById<HeaderLineDivisorView>(Resource.Id.headerPeriod);
            mInvoiceCreationPeriodView = FindViewById<InvoiceCreationPeriodView>(Resource.Id.invoiceCreationPeriodView);

            mProceedButton = FindViewById<GarmeroButton>(Resource.Id.btnProceed);

            // These handlers are attached before SetValues runs, so the programmatic text and
            // checked changes made there also update mWizardInvoiceModel.
            mOneInvoiceRadio.CheckedChange += CheckedChange;
            mInstallmentCountInvoicesRadio.CheckedChange += CheckedChange;
            mAdditionalObservations.TextChanged += TextChanged;
            mDeductionsInput.TextChanged += TextChanged;

            // RetainIss is kept on the taxes model so that the net value calculation sees it.
            mInvoiceServicePickerView.OnRetainIssCheckChanged += isChecked =>
            {
                mWizardInvoiceModel.Taxes.RetainIss = isChecked;

                SetInvoiceNetValue();
            };

            mInvoiceServicePickerView.OnServicePicked = servicePicked =>
            {
                ViewVisibilityUtils.SetParentVisible(mAdditionalObservations, visible: true);

                SetInvoiceNetValue();
            };

            mInvoiceServicePickerView.OnIssChanged += issValue =>
            {
                SetInvoiceNetValue();
            };

            // The taxes view produces a fresh taxes model without the ISS retention flag, so the
            // current flag is copied in before the old model is replaced; otherwise it would be
            // lost.
            mInvoiceTaxesInputView.OnValueChange = taxesModel =>
            {
                taxesModel.RetainIss = mWizardInvoiceModel.Taxes.RetainIss;
                mWizardInvoiceModel.Taxes = taxesModel;

                SetInvoiceNetValue();
            };

            mInvoiceCreationPeriodView.SetOnTitleUpdateNecessary(mPeriodHeaderView.SetHeaderText);
            // Seeds the period view with the customer's configured start dates for both the
            // due-date-month and next-month options.
            mInvoiceCreationPeriodView.SetStartDatePeriod(mCustomerFiscalConfigModel.OnDueDateMonthInvoiceStartDate, mCustomerFiscalConfigModel.OnNextMonthInvoiceStartDate);

            mProceedButton.OnClick = NextStep;

            SetValues();
        }

        /// <summary>
        /// One handler serves both text fields, and the sender decides which model property is
        /// updated.
        /// </summary>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == mDeductionsInput)
            {
                // The money mask is applied before parsing, so Deductions is read from the masked
                // text.
                EditTextUtils.ApplyMoneyMask(mDeductionsInput, TextChanged);

                mWizardInvoiceModel.Deductions = mDeductionsInput.Text.ToDecimal();
            }
            else if (sender == mAdditionalObservations)
            {
                mWizardInvoiceModel.AdditionalObservations = mAdditionalObservations.Text;
            }
        }

        /// <summary>
        /// Both radios share this handler, and unchecking fires it too, so only the newly checked
        /// radio acts. That prevents the model from being set twice per switch.
        /// </summary>
        private void CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (!e.IsChecked)
                return;

            if (sender == mOneInvoiceRadio)
            {
                mWizardInvoiceModel.InvoiceOnceForAllPayments = true;
            }
            else
            {
                mWizardInvoiceModel.InvoiceOnceForAllPayments = false;
            }

            // Switching between one invoice and one per installment changes the gross value (see
            // GetInvoiceValue), so both values, the header verbs and the period view are
            // refreshed.
            SetInvoiceValue();
            SetInvoiceNetValue();

            AdapteVerbs();

            mInvoiceCreationPeriodView.OnConsistenceValuesChanged(mCreateInvoiceModel, mWizardInvoiceModel.InvoiceOnceForAllPayments);
        }

        /// <summary>
        /// Initial population. The gross value is set before the net value so the taxes view
        /// already knows the invoice value.
        /// </summary>
        private void SetValues()
        {
            SetInvoiceValue();
            SetInvoiceNetValue();
            // May check the per-installment radio; through CheckedChange, that sets
            // InvoiceOnceForAllPayments to false before the period view is configured below.
            ConfigureFromChargeType();
            AdapteVerbs();

            // Because TextChanged is already attached, this also copies the default observations
            // into the model.
            mAdditionalObservations.Text = mCustomerFiscalConfigModel.DefaultExtraObservations;
            mInvoiceServicePickerView.SetDefaultService(mCustomerFiscalConfigModel.DefaultService);
            mInvoiceCreationPeriodView.OnConsistenceValuesChanged(mCreateInvoiceModel, mWizardInvoiceModel.InvoiceOnceForAllPayments);

            if (mCreateInvoiceModel.ShouldShowReplaceOption())
            {
                ViewVisibilityUtils.SetVisible(mSwitchReplaceInvoice, visible: true);
                // The label names the cancelled invoice number that the new invoice would replace.
                mSwitchReplaceInvoice.Text = "Substituir nota fiscal cancelada de número " + mCreateInvoiceModel.InvoiceInfo.Number;
            }

            if (mCreateInvoiceModel.IsStandalone)
            {
                SetStandaloneInvoiceFields();
            }
        }

        /// <summary>
        /// Switches the screen to a free-standing invoice. The customer is picked by search, the
        /// value is typed in, and emission is either immediate or scheduled. The config set here is
        /// kept because NextStep does not overwrite it for standalone invoices.
        /// </summary>
        private void SetStandaloneInvoiceFields()
        {
            mWizardInvoiceModel.Config = WizardInvoiceFiscalConfigModel.Standalone();
            ViewVisibilityUtils.SetVisible(FindViewById<LinearLayout>(Resource.Id.layoutScheduledToValue), visible: true);

            var nowRadio = FindViewById<RadioButton>(Resource.Id.appCompatRadioButtonEmitNow);
            var scheduleRadio = FindViewById<RadioButton>(Resource.Id.appCompatRadioButtonScheduleEmition);
            var effectiveDate = FindViewById<DateTextView>(Resource.Id.assignCompletionDatePayments);
            // Scheduled emission cannot be earlier than today, and the date starts at today.
            effectiveDate.SetMinDate(DateTime.Today);
            effectiveDate.SetDate(DateTime.Today);
            effectiveDate.OnDateSelected = (obj, date) => mWizardInvoiceModel.Config.EffectiveDate = date.ToApiRequest();

            mCustomerName = FindViewById<EditText>(Resource.Id.customerNameEditText);
            // The search overlay opens both on focus and on touch release, so tapping an already
            // focused field still opens it. These handlers use mSearchCustomerView, which is
            // assigned a few lines below but before any event can fire.
            mCustomerName.FocusChange += (s, e) =>
            {
                if (e.HasFocus)
                {
                    mSearchCustomerView.Show(mCustomerName.Text);
                }
            };

            mCustomerName.Touch += (s, e) =>
            {
                if (e.Event.Action == MotionEventActions.Up)
                {
                    mSearchCustomerView.Show(mCustomerName.Text);
                }
            };

            mSearchCustomerView = FindViewById<SearchCustomerView>(Resource.Id.searchCustomerView);
            // Only existing customers can be chosen here.
            mSearchCustomerView.ShouldShowCreateCustomerOptions = false;

            mSearchCustomerView.OnCustomerSelected = customer =>
            {
                // Clears any "Informe o cliente" error left by a failed validation.
                mCustomerName.SetErrorMessage(false);

                mCustomerName.Text = customer.Name;
                mWizardInvoiceModel.CustomerAccount = customer;
            };

            // "Now" resets the effective date to today. "Schedule" shows the date picker, hides it
            // again when unchecked, and sets the period to a custom date.
            EventHandler<CompoundButton.CheckedChangeEventArgs> onEmissionOptionChanged = (sender, e) => {
                if (sender == nowRadio && e.IsChecked)
                {
                    effectiveDate.SetDate(DateTime.Today);
                    mWizardInvoiceModel.Config.EffectiveDate = DateTime.Today.GetDateStringFormattedToAPI();
                }

                if (sender == scheduleRadio)
                {
                    ViewVisibilityUtils.SetVisible(effectiveDate, visible: e.IsChecked);

                    if (e.IsChecked)
                    {
                        mWizardInvoiceModel.Config.InvoiceCreationPeriodEnum = InvoiceCreationPeriodEnum.ON_CUSTOM_DATE;
                    }
                }
            };
            nowRadio.CheckedChange += onEmissionOptionChanged;
            scheduleRadio.CheckedChange += onEmissionOptionChanged;

            // Standalone invoices have no emission period and no computed gross value display; the
            // value comes from the edit text below.
            ViewVisibilityUtils.SetVisible(mInvoiceCreationPeriodView, visible: false);
            ViewVisibilityUtils.SetVisible(mPeriodHeaderView, visible: false);
            ViewVisibilityUtils.SetVisible(mInvoiceValue, visible: false);
            ViewVisibilityUtils.SetVisible(FindViewById<HeaderLineDivisorView>(Resource.Id.headerStandaloneInvoice), visible: true);

            mStandaloneInvoiceValueEditText = FindViewById<EditText>(Resource.Id.etStandaloneInvoiceValue);
            // Every keystroke updates the model value and the taxes view, then recomputes the net
            // value. Unparsable text yields whatever ToDecimal returns for it.
            mStandaloneInvoiceValueEditText.TextChanged += (sender, args) =>
            {
                mWizardInvoiceModel.InvoiceValue = mStandaloneInvoiceValueEditText.Text.ToDecimal();

                mInvoiceTaxesInputView.SetInvoiceValue(mWizardInvoiceModel.InvoiceValue);

                SetInvoiceNetValue();
            };

            EditTextInputTypeManager.ApplyOn(mStandaloneInvoiceValueEditText, InputType.MONETARY);
        }

        private void SetInvoiceValue()
        {
            var invoiceValue = GetInvoiceValue();
            mInvoiceValue.SetText(invoiceValue.FormatWithCurrencySymbol());
            mInvoiceTaxesInputView.SetInvoiceValue(invoiceValue);
        }

        /// <summary>
        /// The net value line is shown only when InvoiceService decides the taxes make it relevant.
        /// The update-payment switch depends on the same values, so it is re-evaluated on every
        /// call.
        /// </summary>
        private void SetInvoiceNetValue()
        {
            if (InvoiceService.ShouldDisplayNetValue(mWizardInvoiceModel.Taxes, mCreateInvoiceModel.IsStandalone))
            {
                ViewVisibilityUtils.SetVisible(mInvoiceNetValue, visible: true);
                mInvoiceNetValue.SetText(CalculateCurrentNetValue().FormatWithCurrencySymbol());
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mInvoiceNetValue, visible: false);
            }

            DisplayUpdatePaymentValueSwitchIfNecessary();
        }

        /// <summary>
        /// Computes the net value from the current gross value, the taxes model and the service
        /// chosen in the picker, so it changes when any of these changes.
        /// </summary>
        private decimal CalculateCurrentNetValue()
        {
            var invoiceValue = GetInvoiceValue();

            return InvoiceService.CalculateNetValue(invoiceValue, mCreateInvoiceModel.IsStandalone, mWizardInvoiceModel.Taxes, mInvoiceServicePickerView.GetSelectedService());
        }

        /// <summary>
        /// A standalone invoice uses the typed value. An installment charge billed as one invoice
        /// uses the installment total, and every other case uses the single charge value. Example:
        /// 3 remaining installments of 100 with a total of 300 give 300 for one invoice and 100 per
        /// installment.
        /// </summary>
        private decimal GetInvoiceValue()
        {
            if (mCreateInvoiceModel.IsStandalone)
            {
                return mWizardInvoiceModel.InvoiceValue;
            }
            else if (mCreateInvoiceModel.ChargeType == ChargeTypeEnum.INSTALLMENT && mWizardInvoiceModel.InvoiceOnceForAllPayments)
            {
                return mCreateInvoiceModel.InstallmentTotalValue;
            }

            return mCreateInvoiceModel.Value;
        }

        private void ConfigureFromChargeType()
        {
            if (mCreateInvoiceModel.ChargeType == ChargeTypeEnum.INSTALLMENT)
            {
                // The radios' grandparent container holds the whole one-or-many choice, and it is
                // shown only for installment charges.
                ViewVisibilityUtils.SetVisible(mOneInvoiceRadio.GetParentView().GetParentView(), visible: true);
                mOneInvoiceRadio.Text = "1 nota de " + mCreateInvoiceModel.InstallmentTotalValue.FormatWithCurrencySymbol() + " para todo o parcelamento.";
                mInstallmentCountInvoicesRadio.Text = string.Format("{0} notas de {1} (uma para cada parcela)", mCreateInvoiceModel.RemainingPaymentsCount, mCreateInvoiceModel.Value.FormatWithCurrencySymbol());

                // Outside the wizard, when one invoice for the whole plan is not allowed, that
                // option is hidden and per-installment invoices are forced. Checking the radio
                // fires CheckedChange.
                if (!mCreateInvoiceModel.IsWizard && !mCreateInvoiceModel.CanCreateInvoiceOnceForAllPayments)
                {
                    ViewVisibilityUtils.SetVisible(mOneInvoiceRadio, visible: false);
                    mInstallmentCountInvoicesRadio.Checked = true;
                }
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mOneInvoiceRadio.GetParentView().GetParentView(), visible: false);
            }
        }

        /// <summary>
        /// The option to change the payment to the net value exists only in the wizard. It does not
        /// apply to a single invoice covering all installments, and it is shown only when taxes
        /// make the net value differ from the gross value.
        /// </summary>
        private void DisplayUpdatePaymentValueSwitchIfNecessary()
        {
            if (!mCreateInvoiceModel.IsWizard)
            {
                ViewVisibilityUtils.SetVisible(mSwitchUpdatePaymentValue, visible: false);
                return;
            }

            if (mCreateInvoiceModel.ChargeType == ChargeTypeEnum.INSTALLMENT && mWizardInvoiceModel.InvoiceOnceForAllPayments)
            {
                ViewVisibilityUtils.SetVisible(mSwitchUpdatePaymentValue, visible: false);
                return;
            }

            var invoiceValue = GetInvoiceValue();
            var netValue = CalculateCurrentNetValue();

            if (invoiceValue == netValue)
            {
                ViewVisibilityUtils.SetVisible(mSwitchUpdatePaymentValue, visible: false);
                return;
            }

            ViewVisibilityUtils.SetVisible(mSwitchUpdatePaymentValue, visible: true);
        }

        /// <summary>
        /// The verb depends on the charge type and the one-or-many choice, and it is left empty for
        /// standalone invoices. It is inserted into both headers and the switch label.
        /// </summary>
        private void AdapteVerbs()
        {
            var verb = mWizardInvoiceModel.GetVerb(mCreateInvoiceModel.ChargeType);

            if (mCreateInvoiceModel.IsStandalone)
            {
                verb = string.Empty;
            }

            mRetainedTaxesHeaderView.SetHeaderText(AndroidString.Get(Resource.String.retainedTaxesHeaderText, verb));
            mInvoiceValuesHeaderView.SetHeaderText(AndroidString.Get(Resource.String.invoiceValuesHeaderText, verb));
            mSwitchUpdatePaymentValue.Text = AndroidString.Get(Resource.String.activity_wizard_invoice_tax_switch_update_payment_value, verb);
        }

        /// <summary>
        /// Validation runs first; nothing is written to the outgoing models unless every check
        /// passes.
        /// </summary>
        private void NextStep()
        {
            if (!ValidateFields())
                return;

            mWizardInvoiceModel.Service = mInvoiceServicePickerView.GetSelectedService();

            if (!mCreateInvoiceModel.IsStandalone)
            {
                mWizardInvoiceModel.Config = mInvoiceCreationPeriodView.GetModel();
            }

            // A switch that is hidden but still checked must not request a payment update, so
            // visibility is checked too.
            mWizardInvoiceModel.UpdatePayment = mSwitchUpdatePaymentValue.IsVisible() && mSwitchUpdatePaymentValue.Checked;

            if (mCreateInvoiceModel.IsWizard)
            {
                mCreateInvoiceModel.PaymentWizardModel.Invoice = mWizardInvoiceModel;

                WizardTracker.InvoiceTaxInfoSubmit(mWizardInvoiceModel);

                // In the wizard the invoice model travels inside PaymentWizardModel, and the
                // wizard decides which screen comes next.
                WizardUtils.ResolveNextStep(this, Intent.Extras, mCreateInvoiceModel.PaymentWizardModel);
            }
            else
            {
                if (mSwitchReplaceInvoice.Checked)
                {
                    // The replaced invoice id is only set when the user chose to replace the
                    // cancelled invoice.
                    mWizardInvoiceModel.Config.ReplacedInvoiceId = mCreateInvoiceModel.GetReplacedInvoiceId();
                }

                mCreateInvoiceModel.WizardInvoiceModel = mWizardInvoiceModel;

                CreateInvoiceSummaryActivity.Start(this, mCreateInvoiceModel);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so the user sees one problem
        /// at a time.
        /// </summary>
        private bool ValidateFields()
        {
            if (mCreateInvoiceModel.IsStandalone)
            {
                if (mWizardInvoiceModel.CustomerAccount.IsNull())
                {
                    mCustomerName.SetError("Informe o cliente");
                    // Scrolls to the top of the form so the customer field error is visible.
                    mCustomerName.GetScrollView().ScrollTo(mCustomerName.GetScrollView().ScrollX, 0);

                    GarmeroSnackbar.Build(this)
                        .WithText("Verifique os campos indicados")
                        .Show();
                    return false;
                }

                // Presumably flags the field when the model value is not above zero.
                if (mStandaloneInvoiceValueEditText.IsInvalid(this, text => mWizardInvoiceModel.InvoiceValue > 0M, true, "Informe o valor da nota fiscal"))
                {
                    return false;
                }
            }

            if (!mInvoiceServicePickerView.Validate())
            {
                return false;
            }

            // A net value of zero or less means the taxes consume the whole gross value.
            if (CalculateCurrentNetValue() <= 0)
            {
                GarmeroSnackbar.Build(this)
                             .WithText("A soma das taxas de impostos não pode ser igual ou superior a " + GetInvoiceValue().FormatWithCurrencySymbol())
                             .Show();

                return false;
            }

            // The period is validated against the due date only in the wizard or for detached
            // charge types.
            if (mCreateInvoiceModel.IsWizard || mCreateInvoiceModel.ChargeType.IsDetached())
            {
                if (!mInvoiceCreationPeriodView.Validate(mCreateInvoiceModel.DueDate))
                {
                    return false;
                }
            }

            // When the payment will be changed to the net value, that value must still be
            // acceptable for the billing type.
            if (mSwitchUpdatePaymentValue.IsVisible() && mSwitchUpdatePaymentValue.Checked)
            {
                if (!PaymentCreationValueValidator.IsValid(CalculateCurrentNetValue(), mCreateInvoiceModel.BillingType, out string errorMessage))
                {
                    GarmeroSnackbar.Build(this)
                                 .WithText(errorMessage)
                                 .Show();

                    return false;
                }
            }

            // Deductions are accepted when they do not exceed the gross value.
            if (mDeductionsInput.IsInvalid(this, text => text.ToDecimal() <= GetInvoiceValue(), true, "A soma dos descontos e deduções não pode ser igual ou superior a " + GetInvoiceValue().FormatWithCurrencySymbol()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Back first closes the customer search overlay if it is open, and only otherwise leaves
        /// the screen with the slide-right animation.
        /// </summary>
        public override void OnBackPressed()
        {
            if (mSearchCustomerView.IsVisible())
            {
                mSearchCustomerView.Hide();
            }
            else
            {
                base.OnBackPressed();

                this.CloseActivityToRight();
            }
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();

            // The toolbar home button behaves like back, including closing the search overlay.
            OnBackPressed();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Results are forwarded to the service picker, which may have started another screen.
            mInvoiceServicePickerView.OnActivityResult(requestCode, resultCode, data);
        }

        internal static void Start(Activity activity, object origin, int? requestCode = null)
        {
            // Builds the invoice model from an arbitrary origin object; the caller may supply its
            // own request code.
            Start(activity, extras: null, CreateInvoiceModel.CreateFrom(origin), requestCode);
        }

        internal static void Start(Activity activity, Bundle extras, PaymentWizardModel paymentWizardModel)
        {
            Start(activity, extras, CreateInvoiceModel.CreateFrom(paymentWizardModel));
        }

        internal static void Start(Activity activity)
        {
            // Opens the screen with a model created from no origin.
            Start(activity, extras: null, CreateInvoiceModel.CreateFrom(null));
        }

        /// <summary>
        /// The customer fiscal config is fetched first, and the intent is only built and started
        /// inside the callback, so the activity always receives it. Wizard extras are copied
        /// through so WizardUtils can read them later.
        /// </summary>
        private static void Start(Activity activity, Bundle extras, CreateInvoiceModel createInvoiceModel, int? requestCode = null)
        {
            CustomerFiscalConfigHelper.Get(activity, fiscalConfigModel =>
            {
                Intent intent = new Intent(activity, typeof(WizardInvoiceActivity));

                if (extras.IsNotNull())
                {
                    intent.PutExtras(extras);
                }

                IntentUtils.PutModel(intent, createInvoiceModel);
                IntentUtils.PutModel(intent, IntentModelKeys.CUSTOMER_FISCAL_CONFIG_MODEL, fiscalConfigModel);

                activity.StartActivityForResult(intent, requestCode ?? REQUEST_CODE);
            });
        }
    }
}
