/*
 * Lets the user pick when a fiscal invoice is issued for a charge, and turns that choice into a
 * WizardInvoiceFiscalConfigModel. Five radios report through one RadioGroup, while the
 * before-due-date radio sits outside it, so each side's handler clears the other to keep a single
 * choice, and both record SelectedPeriod. OnConsistenceValuesChanged must supply the
 * CreateInvoiceModel before any radio changes, because CheckedChange and its helpers read that
 * model. SetStartDatePeriod supplies the dates shown in the start-date notice. Callers seed the
 * controls with SetDefault, check a due date with Validate and read the result with GetModel,
 * while OnChange reports every edit.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Garmero.Droid;
using Garmero.Droid.Components;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Core;
using System.Linq;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    /// <summary>
    /// Inflates its own layout into this FrameLayout, so it is built from XML through the (Context,
    /// IAttributeSet) constructor.
    /// </summary>
    public class InvoiceCreationPeriodView : FrameLayout
    {
        #region Components

        /// <summary>
        /// Looked up by the resource id on_due_month_radio; CheckedChange maps the ids this group
        /// reports to five of the radios below.
        /// </summary>
        readonly RadioGroup mRadioGroup;
        readonly RadioButton mOnCreationRadio;
        readonly RadioButton mOnDueDateRadio;
        readonly RadioButton mOnPaymentConfirmationRadio;
        /// <summary>
        /// Handled apart from mRadioGroup: checking it clears the group, and any check inside the
        /// group unchecks it.
        /// </summary>
        readonly RadioButton mBeforePaymentDueDate;
        readonly RadioButton mOnNextMonthDueDateRadio;
        readonly RadioButton mOnDueMonthStartRadio;
        readonly GarmeroSpinner mDaysBeforeSpinner;
        readonly CheckBox mReceivedOnlyCheckBox;
        readonly CheckBox mInvoiceFirstPaymentOnCreationCheckBox;

        TextView mBeforePaymentDueDateText;
        CustomTextView mInvoiceStartDateText;

        public Action OnChange { get; internal set; }
        /// <summary>
        /// Days before the due date picked in the spinner. It starts at 5 until the adapter reports
        /// a selection, and GetModel uses it only while mBeforePaymentDueDate is checked.
        /// </summary>
        int mDaysBeforeDueDate = 5;

        DefaultGarmeroSpinnerAdapter<int> mSpinnerAdapter;
        #endregion

        #region Private properties

        CreateInvoiceModel mCreateInvoiceModel;
        bool mInvoiceOnceForAllPayments;

        string mOnDueDateMonthInvoiceStartDate;
        string mOnNextMonthInvoiceStartDate;
        /// <summary>
        /// Last period recorded by the radio handlers; until any radio is checked it holds the
        /// enum's default value.
        /// </summary>
        InvoiceCreationPeriodEnum SelectedPeriod;

        Action<string> mOnTitleUpdateNecessary;
        #endregion

        #region Constructors

        public InvoiceCreationPeriodView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Inflating with this as root attaches the layout's views as children, which is what
            // lets the FindViewById calls below find them.
            View.Inflate(context, Resource.Layout.SelectInvoiceCreationPeriod, this);

            mRadioGroup = FindViewById<RadioGroup>(Resource.Id.on_due_month_radio);
            mOnCreationRadio = FindViewById<RadioButton>(Resource.Id.on_creation_radio);
            mOnDueDateRadio = FindViewById<RadioButton>(Resource.Id.on_due_date_radio);
            mOnPaymentConfirmationRadio = FindViewById<RadioButton>(Resource.Id.on_payment_confirmation_radio);
            mBeforePaymentDueDate = FindViewById<RadioButton>(Resource.Id.before_payment_due_date_radio);
            mOnNextMonthDueDateRadio = FindViewById<RadioButton>(Resource.Id.on_next_month_radio);
            mOnDueMonthStartRadio = FindViewById<RadioButton>(Resource.Id.on_due_month_start_radio);
            mInvoiceStartDateText = FindViewById<CustomTextView>(Resource.Id.invoice_start_date_text);
            mBeforePaymentDueDateText = FindViewById<TextView>(Resource.Id.on_due_date_text);

            // Tapping the label next to the standalone radio acts as a tap on the radio itself.
            mBeforePaymentDueDateText.Click += delegate
            {
                mBeforePaymentDueDate.PerformClick();
            };
            mBeforePaymentDueDate.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs args)
            {
                if (args.IsChecked)
                {
                    // When a group radio was checked, clearing the group fires CheckedChange with
                    // id -1, which keeps this radio checked, refreshes the dependent controls and
                    // raises OnChange.
                    mRadioGroup.ClearCheck();
                    SelectedPeriod = InvoiceCreationPeriodEnum.BEFORE_PAYMENT_DUE_DATE;
                }
            };

            mReceivedOnlyCheckBox = FindViewById<CheckBox>(Resource.Id.received_only_checkbox);
            mInvoiceFirstPaymentOnCreationCheckBox = FindViewById<CheckBox>(Resource.Id.invoice_first_payment_on_creation_checkbox);

            mReceivedOnlyCheckBox.CheckedChange += CheckboxCheckedChange;
            mInvoiceFirstPaymentOnCreationCheckBox.CheckedChange += CheckboxCheckedChange;

            mDaysBeforeSpinner = FindViewById<GarmeroSpinner>(Resource.Id.days_before_spinner);

            mSpinnerAdapter = new DefaultGarmeroSpinnerAdapter<int>(context);
            mSpinnerAdapter.SetConcatAtEndText(" dias");
            mSpinnerAdapter.SetData(UserSharedSettings.AccountConfig.InvoiceConfig.DaysBeforePaymentDueDateForEffectiveDate);

            // Each spinner pick updates the stored day count and notifies listeners; the offered
            // values come from the account's invoice configuration.
            mSpinnerAdapter.OnItemSelected += (periodInDays) =>
            {
                mDaysBeforeDueDate = periodInDays;
                OnChange?.Invoke();
            };

            mDaysBeforeSpinner.Adapter = mSpinnerAdapter;
            mRadioGroup.CheckedChange += CheckedChange;
        }

        void CheckboxCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            OnChange?.Invoke();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Checks the radio that matches a stored period, which fires the radio handlers, so
        /// OnConsistenceValuesChanged must already have run. An enum value with no case leaves
        /// every radio as it was.
        /// </summary>
        internal void SetDefault(InvoiceCreationPeriodEnum invoiceCreationPeriodEnum, bool receivedOnly, int daysBeforeDueDate)
        {
            switch (invoiceCreationPeriodEnum)
            {
                case InvoiceCreationPeriodEnum.ON_PAYMENT_CREATION:
                    mOnCreationRadio.Checked = true;
                    break;
                case InvoiceCreationPeriodEnum.BEFORE_PAYMENT_DUE_DATE:
                    // A zero day count is stored as BEFORE_PAYMENT_DUE_DATE but shown as the
                    // on-due-date radio; GetModel returns it the same way, since that radio maps
                    // to BEFORE_PAYMENT_DUE_DATE and yields DaysBeforeDueDate 0.
                    if (daysBeforeDueDate == 0)
                    {
                        mOnDueDateRadio.Checked = true;
                        break;
                    }

                    mBeforePaymentDueDate.Checked = true;
                    mDaysBeforeSpinner.SetSelected(daysBeforeDueDate, true);
                    break;
                case InvoiceCreationPeriodEnum.ON_PAYMENT_CONFIRMATION:
                    mOnPaymentConfirmationRadio.Checked = true;
                    break;
                case InvoiceCreationPeriodEnum.ON_DUE_DATE_MONTH:
                    mOnDueMonthStartRadio.Checked = true;
                    break;
                case InvoiceCreationPeriodEnum.ON_NEXT_MONTH:
                    mOnNextMonthDueDateRadio.Checked = true;
                    break;
            }

            // The checkbox holds the inverse of receivedOnly, and GetModel inverts it back:
            // receivedOnly true becomes an unchecked box and comes out again as ReceivedOnly true.
            mReceivedOnlyCheckBox.Checked = !receivedOnly;
        }

        /// <summary>
        /// Handles every group change, including -1 when the group is cleared. An id of -1 matches
        /// none of the radio ids, so SelectedPeriod keeps the value set by the standalone radio.
        /// </summary>
        void CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            if (e.CheckedId == mOnCreationRadio.Id)
            {
                SelectedPeriod = InvoiceCreationPeriodEnum.ON_PAYMENT_CREATION;
            }

            // The on-due-date radio records the same period as the standalone radio; in GetModel
            // they differ only in whether mDaysBeforeDueDate is used.
            if (e.CheckedId == mOnDueDateRadio.Id)
            {
                SelectedPeriod = InvoiceCreationPeriodEnum.BEFORE_PAYMENT_DUE_DATE;
            }

            if (e.CheckedId == mOnPaymentConfirmationRadio.Id)
            {
                SelectedPeriod = InvoiceCreationPeriodEnum.ON_PAYMENT_CONFIRMATION;
            }

            if (e.CheckedId == mOnNextMonthDueDateRadio.Id)
            {
                SelectedPeriod = InvoiceCreationPeriodEnum.ON_NEXT_MONTH;
            }

            if (e.CheckedId == mOnDueMonthStartRadio.Id)
            {
                SelectedPeriod = InvoiceCreationPeriodEnum.ON_DUE_DATE_MONTH;
            }

            // Any group selection unchecks the standalone radio, and its handler acts only on
            // checking, so this does not loop back. A cleared group (-1) checks it again.
            if (e.CheckedId != -1)
            {
                mBeforePaymentDueDate.Checked = false;
            }
            else
            {
                mBeforePaymentDueDate.Checked = true;
            }

            // The received-only option is visible only while the next-month radio is checked; when
            // hidden, GetModel still reads its Checked value.
            mReceivedOnlyCheckBox.SetVisible(e.CheckedId == mOnNextMonthDueDateRadio.Id);

            ShowInvoiceFirstPaymentOnCreationCheckBoxIfNecessary();
            ShowInvoiceStartDateInfoIfNecessary();

            OnChange?.Invoke();
        }

        internal void SetOnTitleUpdateNecessary(Action<string> action)
        {
            mOnTitleUpdateNecessary = action;
        }

        /// <summary>
        /// Shows the start-date notice only outside the wizard, for non-DETACHED charges, while a
        /// month-based radio is checked, and not for a subscription that already has fiscal config.
        /// Each failed test hides the notice and stops.
        /// </summary>
        void ShowInvoiceStartDateInfoIfNecessary()
        {
            if (mCreateInvoiceModel.IsWizard)
            {
                mInvoiceStartDateText.SetVisible(false);
                return;
            }

            if (mCreateInvoiceModel.ChargeType == ChargeTypeEnum.DETACHED)
            {
                mInvoiceStartDateText.SetVisible(false);
                return;
            }

            if (!mOnNextMonthDueDateRadio.Checked && !mOnDueMonthStartRadio.Checked)
            {
                mInvoiceStartDateText.SetVisible(false);
                return;
            }

            if (mCreateInvoiceModel.IsSubscription && mCreateInvoiceModel.SubscriptionModel.HasFiscalConfig)
            {
                mInvoiceStartDateText.SetVisible(false);
                return;
            }

            mInvoiceStartDateText.SetVisible(true);

            if (mOnNextMonthDueDateRadio.Checked)
            {
                // The next-month date from SetStartDatePeriod is formatted and placed between
                // ~bold! and !bold~ markers in the text given to the CustomTextView.
                mInvoiceStartDateText.Text = "Só serão geradas notas fiscais para cobranças com vencimento a partir do dia ~bold!" + DateFormat.GetDateStringFormatted(mOnNextMonthInvoiceStartDate) + "!bold~";
                return;
            }

            // Reaching here means the due-month-start radio is checked, so its own date is shown.
            mInvoiceStartDateText.Text = "Só serão geradas notas fiscais para cobranças com vencimento a partir do dia ~bold!" + DateFormat.GetDateStringFormatted(mOnDueDateMonthInvoiceStartDate) + "!bold~";
        }

        /// <summary>
        /// Hides the first-payment checkbox for DETACHED charges, for the installment cases, when
        /// the on-creation radio is checked, and for RECURRENT charges outside the wizard. It is
        /// shown only when all of these tests pass.
        /// </summary>
        void ShowInvoiceFirstPaymentOnCreationCheckBoxIfNecessary()
        {
            if (mCreateInvoiceModel.ChargeType == ChargeTypeEnum.DETACHED || (mCreateInvoiceModel.ChargeType == ChargeTypeEnum.INSTALLMENT && mInvoiceOnceForAllPayments))
            {
                mInvoiceFirstPaymentOnCreationCheckBox.SetVisible(false);
                return;
            }

            if (mCreateInvoiceModel.IsInstallment)
            {
                mInvoiceFirstPaymentOnCreationCheckBox.SetVisible(false);
                return;
            }

            if (mOnCreationRadio.Checked)
            {
                mInvoiceFirstPaymentOnCreationCheckBox.SetVisible(false);
                return;
            }

            if (!mCreateInvoiceModel.IsWizard && mCreateInvoiceModel.ChargeType == ChargeTypeEnum.RECURRENT)
            {
                mInvoiceFirstPaymentOnCreationCheckBox.SetVisible(false);
                return;
            }

            mInvoiceFirstPaymentOnCreationCheckBox.SetVisible(true);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Stores the charge model and flag that the other helpers read, then adapts the view to
        /// ChargeType: the text inserted into each radio label, whether on-creation is offered, and
        /// the title sent to the title callback. A ChargeType matching none of the three branches
        /// leaves the labels as they were and sends an empty title.
        /// </summary>
        public void OnConsistenceValuesChanged(CreateInvoiceModel createInvoiceModel, bool invoiceOnceForAllPayments)
        {
            mCreateInvoiceModel = createInvoiceModel;
            mInvoiceOnceForAllPayments = invoiceOnceForAllPayments;

            string textForTitle = string.Empty;

            if (mCreateInvoiceModel.ChargeType == ChargeTypeEnum.DETACHED)
            {
                mInvoiceFirstPaymentOnCreationCheckBox.SetVisible(false);
                mOnCreationRadio.SetVisible(true);
                SetRadiosVerbs(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                textForTitle = "Esta nota será emitida";
            }

            if (mCreateInvoiceModel.ChargeType == ChargeTypeEnum.RECURRENT)
            {
                mOnCreationRadio.SetVisible(false);
                if (mOnCreationRadio.Checked)
                {
                    // On-creation is hidden for RECURRENT charges, so an earlier on-creation
                    // choice moves to on-due-date; this fires CheckedChange and therefore
                    // OnChange.
                    mOnDueDateRadio.Checked = true;
                }

                ShowInvoiceFirstPaymentOnCreationCheckBoxIfNecessary();

                SetRadiosVerbs("de cada cobrança", string.Empty, "de cada cobrança", "de cada cobrança", "de cada cobrança");
                textForTitle = "Estas notas serão emitidas";
            }

            if (mCreateInvoiceModel.ChargeType == ChargeTypeEnum.INSTALLMENT)
            {
                mOnCreationRadio.SetVisible(true);

                // With one invoice for all installments, the labels refer to the first installment
                // and the title speaks of a single invoice.
                if (invoiceOnceForAllPayments)
                {
                    SetRadiosVerbs("da 1º parcela", "a 1º parcela", "da 1º parcela", "da 1º parcela", "da 1º parcela");
                    textForTitle = "Esta nota será emitida";
                }
                else
                {
                    // With one invoice per installment, the first-payment checkbox appears unless
                    // on-creation is checked.
                    if (mOnCreationRadio.Checked == false)
                    {
                        mInvoiceFirstPaymentOnCreationCheckBox.SetVisible(true);
                    }
                    SetRadiosVerbs("de cada parcela", "cada parcela", "de cada parcela", "de cada parcela", "de cada parcela");
                    textForTitle = "Estas notas serão emitidas";
                }
            }

            // Runs for every ChargeType, after the model is stored, so the notice matches the new
            // charge.
            ShowInvoiceStartDateInfoIfNecessary();

            // The checkbox label names an installment for INSTALLMENT charges and a charge
            // otherwise.
            mInvoiceFirstPaymentOnCreationCheckBox.Text = AndroidString.Get(Resource.String.first_invoice_on_payment_creation, mCreateInvoiceModel.ChargeType == ChargeTypeEnum.INSTALLMENT ? "parcela" : "cobrança");
            mOnTitleUpdateNecessary?.Invoke(textForTitle);
        }

        /// <summary>
        /// Each argument is inserted into the format string of one label, in this order:
        /// on-due-date, on-confirmation, the before-due-date text, next-month, due-month-start.
        /// </summary>
        void SetRadiosVerbs(string onDueDate, string onPaymentConfirmation, string beforePaymentDueDate, string onNextMonth, string onNextMonthStart)
        {
            mOnDueDateRadio.Text = AndroidString.Get(Resource.String.invoice_due_date_period, onDueDate);
            mOnPaymentConfirmationRadio.Text = AndroidString.Get(Resource.String.invoice_on_confirmation_period, onPaymentConfirmation);
            mBeforePaymentDueDateText.Text = AndroidString.Get(Resource.String.before_due_date_invoice_period, beforePaymentDueDate);
            mOnNextMonthDueDateRadio.Text = AndroidString.Get(Resource.String.invoice_next_month_period, onNextMonth);
            mOnDueMonthStartRadio.Text = AndroidString.Get(Resource.String.invoice_next_due_month, onNextMonthStart);
        }

        /// <summary>
        /// Returns false and shows a snackbar when the estimated issue date would fall before
        /// today, testing the due-month-start case first. It returns true otherwise, including for
        /// radios that have no date rule.
        /// </summary>
        public bool Validate(DateTime paymentDueDate)
        {
            if (mOnDueMonthStartRadio.Checked)
            {
                // Only a due date in the current month and year is refused here; the test compares
                // month and year, not days.
                if (paymentDueDate.Month == DateTime.Now.Month && paymentDueDate.Year == DateTime.Now.Year)
                {
                    GarmeroSnackbar
                   .Build(GarmeroAndroid.CurrentActivity)
                   .WithText("A data estimada para a emissão da nota fiscal não pode ser anterior ao dia de hoje")
                   .Show(true);

                    return false;
                }
            }

            // Subtracts the chosen days from the due date. With 5 days and a due date 3 days from
            // today, the issue date falls 2 days ago and is refused; with a due date 5 days away
            // it equals today and passes.
            if (mBeforePaymentDueDate.Checked && paymentDueDate.AddDays(mDaysBeforeDueDate * -1) < DateTime.Today)
            {
                GarmeroSnackbar
                   .Build(GarmeroAndroid.CurrentActivity)
                   .WithText("A data estimada para a emissão da nota fiscal não pode ser anterior ao dia de hoje")
                   .Show(true);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores the two start dates that ShowInvoiceStartDateInfoIfNecessary formats. The notice
        /// reads them only when it next refreshes, so call this before the model or radio changes
        /// that show it.
        /// </summary>
        public void SetStartDatePeriod(string dueDateMonth, string nextMonth)
        {
            mOnDueDateMonthInvoiceStartDate = dueDateMonth;
            mOnNextMonthInvoiceStartDate = nextMonth;
        }

        /// <summary>
        /// Builds the result from the controls. DaysBeforeDueDate is the spinner value only while
        /// the standalone radio is checked and 0 otherwise, so the on-due-date radio yields
        /// BEFORE_PAYMENT_DUE_DATE with 0 days.
        /// </summary>
        public WizardInvoiceFiscalConfigModel GetModel()
        {
            int daysBefore = 0;
            if (mBeforePaymentDueDate.Checked)
            {
                daysBefore = mDaysBeforeDueDate;
            }

            // ReceivedOnly inverts the checkbox, undoing the inversion applied in SetDefault.
            return new()
            {
                ReceivedOnly = !mReceivedOnlyCheckBox.Checked,
                InvoiceFirstPaymentOnCreation = mInvoiceFirstPaymentOnCreationCheckBox.Checked,
                InvoiceCreationPeriodEnum = SelectedPeriod,
                DaysBeforeDueDate = daysBefore
            };
        }

        #endregion
    }
}
