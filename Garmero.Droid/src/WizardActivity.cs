/*
 * Runs the first step of a charge wizard. It collects the amount, due date and charge type
 * (single, recurrent or installment), plus billing types, delivery channels, customer data and
 * address, into one PaymentWizardModel that every input handler writes to as the user edits. Text
 * listeners, checkbox callbacks and radio and spinner handlers keep that model and the dependent
 * anticipation, interest/fine and address views in step. The address view is shown or hidden by
 * recomputing ShouldShowAddressView after each relevant change. Continue runs
 * ValidateFieldsAndOpenSummary, which checks fields in a fixed order and stops at the first
 * failure, then goes either through a remote postal check or straight to OpenNextStep. A config
 * request started in OnCreate fills wizardConfigModel, which sets the earliest allowed due date
 * once it arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Core.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.AccountConfiguration.Information.BankSlip;
using Garmero.Core.Services;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.Button;
using Newtonsoft.Json;

namespace Garmero.Droid
{
    [Activity(Label = "", Icon = "@drawable/icon_garmero", ScreenOrientation = ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class WizardActivity : BaseCompatActivity, OnCheckBoxIconCheckedChangeListener, View.IOnTouchListener
    {
        /// <summary>
        /// Every one of these text fields routes its TextChanged event to the shared TextChanged
        /// method, which dispatches on the sender.
        /// </summary>
        private EditText valueText, installmentCountText, nameText, emailText, cpfCnpjText, mobilePhoneText, phoneText, descriptionText;
        /// <summary>
        /// dateTextView drives the model's DueDate. mSubscriptionEndDateTextView is visible only
        /// for recurrent charges, and its minimum date follows the selected due date.
        /// </summary>
        private DateTextView dateTextView, mSubscriptionEndDateTextView;
        private TextView billingTypeText, sendTypeText;
        private RadioGroup chargeTypeRadio;
        private RadioButton detachedRadio, recurrentRadio, installmentRadio;
        /// <summary>
        /// These CheckBoxIcons report to OnCheckedChange on this activity through the
        /// OnCheckBoxIconCheckedChangeListener interface.
        /// </summary>
        private CheckBoxIcon checkBoleto, checkCreditCard;
        private Spinner spinnerPeriod;
        private SwitchCompat switchCopy, switchInvoice;
        private CheckBoxIcon checkSms, checkEmail, checkPostalService;
        private AddressView addressView;
        private InterestFineView interestFineView; 
        private WizardAnticipationView anticipationView;
        private Button btnContinue;

        /// <summary>
        /// The single model shared with anticipationView and handed to WizardUtils.ResolveNextStep.
        /// Handlers write into it directly instead of reading the views at submit time.
        /// </summary>
        private PaymentWizardModel paymentModel;
        /// <summary>
        /// Cycle enum values as strings. A spinner item is turned back into a CycleEnum with
        /// EnumUtils.GetEnum on the selected text.
        /// </summary>
        private List<string> cycles;
        private SpinnerAdapter intervalSpinnerAdapter;
        private Handler handler;
        /// <summary>
        /// Intent extra that preselects a charge type when it equals the recurrent or installment
        /// string resource. Whether it is empty also selects the enter and exit animations.
        /// </summary>
        private string openedFrom;
        /// <summary>
        /// Mirrors switchCopy and is passed on as the copyLinkToClipBoard extra.
        /// </summary>
        private bool copyLinkToClipBoard;
        private ScrollView scrollView;
        /// <summary>
        /// Stays null until the config request succeeds. Validation then falls back to today as the
        /// earliest due date.
        /// </summary>
        private WizardConfigModel wizardConfigModel;
        /// <summary>
        /// Assigned at the end of OnCreate. The nameText touch and focus handlers dereference it,
        /// so they depend on that assignment having run.
        /// </summary>
        private SearchCustomerView searchCustomerView;

        protected override int LayoutResource => Resource.Layout.WizardView;

        /// <summary>
        /// Builds a fresh model, binds every view and its listener, applies defaults and the charge
        /// type implied by openedFrom, then starts the async config load.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            // The model must exist before SetPaymentModel and the address callbacks below capture
            // and write into it.
            this.paymentModel = new PaymentWizardModel();
            this.openedFrom = this.Intent.GetStringExtra("openedFrom");
            this.handler = new Handler();

            WizardTracker.PaymentOpen(this.openedFrom);
            this.SetToolbarTitle(Resource.String.new_charge);
            this.scrollView = FindViewById<ScrollView>(Resource.Id.scrollViewContent);

            this.anticipationView = FindViewById<WizardAnticipationView>(Resource.Id.anticipationView);
            // The anticipation view gets the same model instance, so its billing and value checks
            // see the same state as this activity.
            this.anticipationView.SetPaymentModel(this.paymentModel);
            // This keeps the address in step with the anticipation choice, using
            // ShouldShowAddressView.
            this.anticipationView.SetRadioGroupListener((bool isAnticipation) => this.ChangeAddressViewVisibilityIfNecessary());
            this.interestFineView = FindViewById<InterestFineView>(Resource.Id.interestFineView);
            this.dateTextView = FindViewById<DateTextView>(Resource.Id.editTextDate);
            this.mSubscriptionEndDateTextView = FindViewById<DateTextView>(Resource.Id.editTextSubscriptionEndDate);
            this.installmentCountText = FindViewById<EditText>(Resource.Id.installmentCountText);
            this.valueText = FindViewById<EditText>(Resource.Id.valueText);
            this.nameText = FindViewById<EditText>(Resource.Id.nameText);
            this.cpfCnpjText = FindViewById<EditText>(Resource.Id.cpfCnpjText);
            this.emailText = FindViewById<EditText>(Resource.Id.emailText);
            this.mobilePhoneText = FindViewById<EditText>(Resource.Id.mobilePhoneText);
            this.phoneText = FindViewById<EditText>(Resource.Id.phoneText);
            this.descriptionText = FindViewById<EditText>(Resource.Id.descriptionText);
            this.addressView = FindViewById<AddressView>(Resource.Id.addressView);
            this.addressView.TitleVisible = false;
            // Each edited address part is copied into the model as it changes. OpenNextStep never
            // reads the address view itself.
            this.addressView.OnAddressTextChanged = address => this.paymentModel.Address = address;
            this.addressView.OnAddressNumberTextChanged = addressNumber => this.paymentModel.AddressNumber = addressNumber;
            this.addressView.OnPostalCodeTextChanged = postalCode => this.paymentModel.PostalCode = postalCode;
            this.addressView.OnProvinceTextChanged = province => this.paymentModel.Province = province;
            this.addressView.OnComplementTextChanged = complement => this.paymentModel.Complement = complement;
            this.addressView.OnCitySelected = city => this.paymentModel.City = city;
            
            this.spinnerPeriod = FindViewById<Spinner>(Resource.Id.spinnerPeriod);

            this.chargeTypeRadio = FindViewById<RadioGroup>(Resource.Id.radioType);
            this.detachedRadio = FindViewById<RadioButton>(Resource.Id.radioDetached);
            this.recurrentRadio = FindViewById<RadioButton>(Resource.Id.radioRecurrent);
            this.installmentRadio = FindViewById<RadioButton>(Resource.Id.radioInstallment);
            this.chargeTypeRadio.CheckedChange += RadioButtonCheckChange;

            this.btnContinue = FindViewById<Button>(Resource.Id.btnContinue);

            this.checkBoleto = FindViewById<CheckBoxIcon>(Resource.Id.checkBoleto);
            this.checkCreditCard = FindViewById<CheckBoxIcon>(Resource.Id.checkCreditCard);

            this.switchCopy = FindViewById<SwitchCompat>(Resource.Id.switchCopy);
            this.switchInvoice = FindViewById<SwitchCompat>(Resource.Id.switchInvoice);

            // Hides the invoice switch's parent container when fiscal documents cannot be created,
            // so switchInvoice.Checked normally stays false.
            ViewVisibilityUtils.SetParentVisible(this.switchInvoice, InvoiceService.CanCreateFiscal());

            this.checkEmail = FindViewById<CheckBoxIcon>(Resource.Id.checkEmail);
            this.checkSms = FindViewById<CheckBoxIcon>(Resource.Id.checkSMS);
            this.checkPostalService = FindViewById<CheckBoxIcon>(Resource.Id.checkPostalService);

            // Both switches share OnCheckChanged, which tells them apart by sender.
            this.switchCopy.CheckedChange += this.OnCheckChanged;
            this.switchInvoice.CheckedChange += this.OnCheckChanged;

            this.billingTypeText = FindViewById<TextView>(Resource.Id.textViewPaymentType);
            this.sendTypeText = FindViewById<TextView>(Resource.Id.textViewSendType);

            this.btnContinue.Text = this.GetString(Resource.String.continue_v3);
            this.btnContinue.Click += OnClick;

            // The field starts with the model's default DueDate, and neither picker accepts a date
            // before today.
            this.dateTextView.Text = DateFormat.GetDateFormatted(this.paymentModel.DueDate);
            this.dateTextView.SetPreviousView(this.valueText);
            this.dateTextView.SetMinDate(DateFormat.GetDateTime());
            // Picking a due date stores it and raises the end-date minimum to it, so a
            // subscription end can't be picked before the first due date. It also lets the
            // interest/fine and anticipation views recompute for the new date.
            this.dateTextView.OnDateSelected = delegate(object sender, DateTime date)
            {
                 this.paymentModel.DueDate = date;
                 mSubscriptionEndDateTextView.SetMinDate(date);
                 this.interestFineView?.OnDueDateSelected(date);
                 this.anticipationView.OnConsistenceValueChange();
             };

            this.mSubscriptionEndDateTextView.SetMinDate(DateFormat.GetDateTime());
            // A picked end date is stored, and clearing the field sets it back to null, which
            // turns off the end-date check during validation.
            mSubscriptionEndDateTextView.OnDateSelected += delegate(object obj, DateTime date) { paymentModel.SubscriptionEndDate = date; };

            mSubscriptionEndDateTextView.OnDateCleaned += delegate(DateTextView obj) { paymentModel.SubscriptionEndDate = null; };
            // Touching the installment count field switches the charge type to installment, even
            // when another type was chosen.
            this.installmentCountText.Touch += delegate { this.SetInstallmentSelected(); };

            this.cycles = EnumUtils.GetListEnumString<CycleEnum>();
            // The adapter receives the spinner as well as the cycle strings, and the displayed
            // item text is bold.
            this.intervalSpinnerAdapter = new SpinnerAdapter(this, this.spinnerPeriod, Resource.Layout.SpinnerDefaultItem, Resource.Id.textViewSpinnerItemText, this.cycles, true) {ViewTextBold = true};
            this.spinnerPeriod.Adapter = this.intervalSpinnerAdapter;
            // Preselects the item at index 2 of the cycle list before the ItemSelected handler is
            // attached.
            this.spinnerPeriod.SetSelection(2);
            this.spinnerPeriod.ItemSelected += OnItemSelected;

            // All text fields share one handler that writes the edited value into the model and
            // applies masks where needed.
            this.installmentCountText.TextChanged += this.TextChanged;
            this.valueText.TextChanged += this.TextChanged;
            this.descriptionText.TextChanged += this.TextChanged;
            this.nameText.TextChanged += this.TextChanged;
            this.cpfCnpjText.TextChanged += this.TextChanged;
            this.emailText.TextChanged += this.TextChanged;
            this.mobilePhoneText.TextChanged += this.TextChanged;
            this.phoneText.TextChanged += this.TextChanged;
            this.checkCreditCard.SetOnCheckedChangeListener(this);
            this.checkBoleto.SetOnCheckedChangeListener(this);
            this.checkEmail.SetOnCheckedChangeListener(this);
            this.checkSms.SetOnCheckedChangeListener(this);
            this.checkPostalService.SetOnCheckedChangeListener(this);
            // The customer search opens both when the name field gains focus and on a touch
            // release (see OnTouch), and it is seeded with the typed name.
            this.nameText.SetOnTouchListener(this);
            this.nameText.FocusChange += (s, e) =>
            {
                if (e.HasFocus)
                {
                    searchCustomerView.Show(nameText.Text);
                }
            };

            // Boleto is checked only after the checkbox listeners are registered, so the default
            // goes through OnCheckedChange like a user tap.
            this.checkBoleto.Checked = true;
            this.valueText.SetSelection(this.valueText.Text.Length);

            // Opened from another screen, the wizard slides in sideways; otherwise it slides up
            // from the bottom. CloseActivity picks the matching exit animation from the same test.
            if (!string.IsNullOrEmpty(this.openedFrom))
            {
                this.OverridePendingTransition(Resource.Animation.slide_left_to_center, Resource.Animation.slide_left_to_center);
            }
            else
            {
                this.OverridePendingTransition(Resource.Animation.slide_bottom_to_top_fast, Resource.Animation.slide_bottom_to_top_fast);
            }

            // For a disabled account, a dialog is shown and the continue button is hidden, so
            // nothing can be submitted. The openedFrom preselection is skipped in that case.
            if (Account.IsDisabled())
            {
                MaterialDialogManager.Create(this, this.GetString(Resource.String.account_disabled_title), this.GetString(Resource.String.account_disabled_message));
                ViewVisibilityUtils.SetVisible(this.btnContinue, false);
            }
            else if (this.openedFrom == this.GetString(Resource.String.recurrent))
            {
                this.SetRecurrentSelected();
            }
            else if (this.openedFrom == this.GetString(Resource.String.installment))
            {
                this.SetInstallmentSelected();
            }
            
            // The lambda awaits the network call, so the view updates after it run once the
            // request completes. If the request fails, wizardConfigModel stays null and boleto
            // anticipation is left as the view's default.
            this.RunOnUiThread(async () =>
            {
                var apiGenericRequest = await ApiWizardActions.GetConfig();
                if (apiGenericRequest.ResponseRequest)
                {
                    this.wizardConfigModel = (WizardConfigModel) apiGenericRequest.ResponseGet;
                    this.anticipationView.SetCanAntecipateBoleto(this.wizardConfigModel.CanAnticipateBoleto);
                }

                // With no stored interest config, a default InterestConfigModel is used so the
                // interest view always gets a model before the current due date is applied.
                var interestConfig = UserSharedSettings.InterestConfig ?? new InterestConfigModel();
                
                this.interestFineView.SetInterestConfigModel(interestConfig);
                this.interestFineView.OnDueDateSelected(this.paymentModel.DueDate);
            });

            // Selecting an existing customer and adding a new one both go through
            // OnCustomerPicked. Clearing the search resets the customer fields.
            this.searchCustomerView = FindViewById<SearchCustomerView>(Resource.Id.searchCustomerView);
            this.searchCustomerView.OnCustomerSelected = this.OnCustomerPicked;
            this.searchCustomerView.OnAddNewCustomer = this.OnCustomerPicked;
            this.searchCustomerView.ClearAction = () => this.ClearCustomerFields();
        }

        /// <summary>
        /// A customer with an Id is treated as existing. The model links to it, keeps a separate
        /// copy in OriginalSelectedCustomer, and the address view is filled from it. A customer
        /// without an Id leaves the model link untouched and empties the address.
        /// </summary>
        private void OnCustomerPicked(CustomerModel customerModel)
        {
            if (customerModel.Id.IsNotNull())
            {
                paymentModel.OriginalSelectedCustomer = ObjectUtils.CreateNew<CustomerModel>(customerModel);
                paymentModel.Customer = customerModel;
                paymentModel.CustomerId = customerModel.Id;
                this.addressView.SetCustomerModel(customerModel);
            }
            else
            {
                this.addressView.ClearFields();
            }

            // Assigning Text fires TextChanged, so the model's name, email, CPF/CNPJ and phone
            // fields are set and masked through the normal edit path.
            this.nameText.Text = customerModel.Name;
            this.emailText.Text = customerModel.Email;
            this.cpfCnpjText.Text = customerModel.CpfCnpj;
            this.mobilePhoneText.Text = customerModel.MobilePhone;
            this.phoneText.Text = customerModel.Phone;

            // Contact fields are locked or unlocked per customer by the CustomerService rules.
            // ClearCustomerFields unlocks them again.
            this.emailText.Enabled = CustomerService.CanEditEmail(customerModel);
            this.mobilePhoneText.Enabled = CustomerService.CanEditMobilePhone(customerModel);
            this.phoneText.Enabled = CustomerService.CanEditPhone(customerModel);
        }

        /// <summary>
        /// Copies the anticipation choice into the model, adds the wizard options to the extras,
        /// and lets WizardUtils decide and open the next screen.
        /// </summary>
        private void OpenNextStep()
        {
            Keyboard.Hide(this.View);

            paymentModel.ReceiptType = anticipationView.ReceiptType;

            // The incoming intent extras are reused, so values the wizard was launched with, such
            // as openedFrom, travel on. A new Bundle is used when there are none.
            var extras = this.Intent.Extras ?? new Bundle();

            extras.PutBoolean("copyLinkToClipBoard", this.copyLinkToClipBoard);
            // The interest and fine settings go through as a JSON string of the view's map rather
            // than as separate extras.
            extras.PutString("interestMap", JsonConvert.SerializeObject(this.interestFineView.GetMap()));
            extras.PutBoolean("shouldConfigureInvoice", this.switchInvoice.Checked);

            WizardTracker.PaymentSubmit(paymentModel, switchInvoice.Checked);

            WizardUtils.ResolveNextStep(this, extras, paymentModel);
        }

        /// <summary>
        /// A click makes the button unclickable for the whole validation, including any postal
        /// request, and makes it clickable again 500 ms after it finishes. This keeps a second tap
        /// from submitting twice.
        /// </summary>
        private async void OnClick(object sender, EventArgs e)
        {
            Keyboard.Hide(this.View);

            btnContinue.Clickable = false;

            await this.ValidateFieldsAndOpenSummary();
            
            ViewUtils.EnableClickableAfter(btnContinue, 500);
        }

        /// <summary>
        /// The model is written only when the cycle really changes. Choosing a period then also
        /// switches the charge to recurrent.
        /// </summary>
        private void OnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (sender == this.spinnerPeriod)
            {
                var subscriptionCycle = EnumUtils.GetEnum<CycleEnum>(this.spinnerPeriod.SelectedItem);

                if (this.paymentModel.SubscriptionCycle != subscriptionCycle)
                {
                    this.paymentModel.SubscriptionCycle = subscriptionCycle;
                    this.SetRecurrentSelected();
                }
            }
        }

        /// <summary>
        /// One handler for every text field, chosen by sender. The masking branches unhook it while
        /// rewriting Text, so the reformatted text does not re-enter this method, and they move the
        /// cursor to the end afterwards.
        /// </summary>
        public void TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender == this.nameText)
            {
                paymentModel.CustomerName = this.nameText.Text;
            }

            // Empty text is skipped, so clearing the field leaves the model's previous Value in
            // place. The money mask gets this handler so it can manage its own rewrite.
            if (sender == this.valueText && !string.IsNullOrEmpty(this.valueText.Text))
            {
                EditTextUtils.ApplyMoneyMask(this.valueText, this.TextChanged);
                paymentModel.Value = this.valueText.Text.ToDecimal();
                this.anticipationView.OnConsistenceValueChange();
            }

            // Text that does not parse sets 0. For example, an empty field or "3a" gives 0, and
            // "12" gives 12.
            if (sender == this.installmentCountText)
            {
                try
                {
                    paymentModel.Installments = int.Parse(this.installmentCountText.Text);
                }
                catch
                {
                    paymentModel.Installments = 0;
                }
            }

            // The phone mask uses the event's BeforeCount and AfterCount to tell typing from
            // deleting. An empty field stores null instead of an empty string.
            if (sender == this.mobilePhoneText)
            {
                if (!string.IsNullOrEmpty(this.mobilePhoneText.Text))
                {
                    this.mobilePhoneText.TextChanged -= this.TextChanged;
                    this.mobilePhoneText.Text = PhoneMaskViewModel.Mask(this.mobilePhoneText.Text, e.BeforeCount, e.AfterCount);
                    this.mobilePhoneText.TextChanged += this.TextChanged;
                    this.mobilePhoneText.SetSelection(this.mobilePhoneText.Text.Length);

                    this.paymentModel.CustomerMobilePhone = this.mobilePhoneText.Text;
                }
                else
                {
                    this.paymentModel.CustomerMobilePhone = null;
                }
            }

            if (sender == this.phoneText)
            {
                if (!string.IsNullOrEmpty(this.phoneText.Text))
                {
                    this.phoneText.TextChanged -= this.TextChanged;
                    this.phoneText.Text = PhoneMaskViewModel.Mask(this.phoneText.Text, e.BeforeCount, e.AfterCount);
                    this.phoneText.TextChanged += this.TextChanged;
                    this.phoneText.SetSelection(this.phoneText.Text.Length);

                    this.paymentModel.CustomerPhone = this.phoneText.Text;
                }
                else
                {
                    this.paymentModel.CustomerPhone = null;
                }
            }

            // The handler is unhooked for the whole block. Text that is at least 11 characters and
            // passes the CPF check gets the CPF mask; otherwise text of at least 14 characters
            // that passes the CNPJ check gets the CNPJ mask; anything else is reduced to digits.
            // For example, 11 digits that fail the CPF check stay as bare digits. The model always
            // receives only the digits.
            if (sender == this.cpfCnpjText)
            {
                this.cpfCnpjText.TextChanged -= this.TextChanged;

                var text = this.cpfCnpjText.Text;

                var isCnpj = CnpjValidator.Validate(text);
                var isCpf = CpfValidator.Validate(text);

                if (text.Length >= 11 &&  isCpf)
                {
                    this.cpfCnpjText.Text = CpfCnpjMaskViewModel.MaskCpf(text, e.BeforeCount, e.AfterCount);
                }
                else if (text.Length >= 14 && isCnpj)
                {
                    this.cpfCnpjText.Text = CpfCnpjMaskViewModel.MaskCnpj(text, e.BeforeCount, e.AfterCount);
                }
                else
                {
                    this.cpfCnpjText.Text = StringUtils.RemoveAllExceptNumbers(text);
                }
                
                this.cpfCnpjText.TextChanged += this.TextChanged;
                this.cpfCnpjText.SetSelection(this.cpfCnpjText.Text.Length);

                paymentModel.CustomerCpfCnpj = StringUtils.RemoveAllExceptNumbers(this.cpfCnpjText.Text);
            }

            // Empty text is stored as null, so the model never holds an empty description.
            if (sender == this.descriptionText)
            {
                if (string.IsNullOrEmpty(this.descriptionText.Text))
                {
                    paymentModel.Description = null;
                }
                else
                {
                    paymentModel.Description = this.descriptionText.Text;
                }
            }

            if (sender == this.emailText)
            {
                if (!string.IsNullOrEmpty(this.emailText.Text))
                {
                    paymentModel.CustomerEmail = this.emailText.Text;
                }
                else
                {
                    paymentModel.CustomerEmail = null;
                }
            }
        }

        /// <summary>
        /// switchCopy only records its flag. switchInvoice also affects email delivery and whether
        /// the address is needed.
        /// </summary>
        private void OnCheckChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (sender == this.switchCopy)
            {
                this.copyLinkToClipBoard = e.IsChecked;
            }
            if (sender == this.switchInvoice)
            {
                // Turning the invoice on forces email delivery on and locks it. Turning it off
                // unlocks the box but leaves it checked.
                if (e.IsChecked)
                {
                    this.checkEmail.Checked = true;
                    this.checkEmail.Enabled = false;
                }
                else
                {
                    this.checkEmail.Enabled = true;
                }
                this.ChangeAddressViewVisibilityIfNecessary();
            }
        }

        /// <summary>
        /// Maps the checked radio to its Set*Selected method. The subscription end date is shown
        /// only while recurrent is checked.
        /// </summary>
        private void RadioButtonCheckChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            if (e.CheckedId == Resource.Id.radioDetached)
            {
                this.SetDetachedSelected();
            }
            else if (e.CheckedId == Resource.Id.radioRecurrent)
            {
                this.SetRecurrentSelected();
            }
            else if (e.CheckedId == Resource.Id.radioInstallment)
            {
                this.SetInstallmentSelected();
            }

            ViewVisibilityUtils.SetVisible(this.mSubscriptionEndDateTextView, e.CheckedId == Resource.Id.radioRecurrent);
        }

        /// <summary>
        /// Each Set*Selected sets the model's ChargeType, moves focus to the relevant field and
        /// asks the anticipation view to recheck the value against the new type.
        /// </summary>
        public void SetDetachedSelected()
        {
            paymentModel.ChargeType = ChargeTypeEnum.DETACHED;
            this.valueText.RequestFocus();
            this.valueText.SetSelection(this.valueText.Text.Length);
            this.anticipationView.OnConsistenceValueChange();
        }

        /// <summary>
        /// Checking recurrentRadio here makes the radio group report a change when it was not
        /// already checked, which runs this method once more and shows the end-date field. The
        /// second pass finds the radio already checked, so it stops there.
        /// </summary>
        public void SetRecurrentSelected()
        {
            this.valueText.RequestFocus();
            this.valueText.SetSelection(this.valueText.Text.Length);
            this.recurrentRadio.Checked = true;
            paymentModel.ChargeType = ChargeTypeEnum.RECURRENT;
            this.anticipationView.OnConsistenceValueChange();
        }

        /// <summary>
        /// Also reachable from a touch on the count field or from openedFrom. It checks the
        /// installment radio and loads the count into the model right away, treating empty text as
        /// 0.
        /// </summary>
        public void SetInstallmentSelected()
        {
            paymentModel.ChargeType = ChargeTypeEnum.INSTALLMENT;
            this.installmentCountText.SetSelection(this.installmentCountText.Text.Length);
            this.installmentCountText.RequestFocus();
            this.installmentRadio.Checked = true;
            paymentModel.Installments = !string.IsNullOrEmpty(this.installmentCountText.Text) ? int.Parse(this.installmentCountText.Text) : 0;
            Keyboard.Show(this.installmentCountText);
            this.anticipationView.OnConsistenceValueChange();
        }

        private void ChangeAddressViewVisibilityIfNecessary()
        {
            ViewVisibilityUtils.SetVisible(this.addressView, this.ShouldShowAddressView());
        }

        /// <summary>
        /// The address is required for postal delivery, for an invoice, or for a boleto-only charge
        /// that is being anticipated. For example, boleto plus credit card with anticipation hides
        /// it unless postal delivery or the invoice is on.
        /// </summary>
        private bool ShouldShowAddressView()
        {
            if (this.checkPostalService.Checked) return true;

            if (this.switchInvoice.Checked) return true;

            if (this.paymentModel.IsOnlyBoleto() && this.IsBeingAnticipated()) return true;
            
            return false;
        }

        private bool IsBeingAnticipated()
        {
            return this.anticipationView.ReceiptType.IsAnticipation();
        }

        /// <summary>
        /// A phone number is required only while the receipt type is an anticipation.
        /// </summary>
        private bool CustomerAccountPhoneIsMandatory()
        {
            if (this.IsBeingAnticipated()) return true;
            
            return false;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: billing type, value range,
        /// due date, end date, installments, anticipation, interest, name, CPF/CNPJ, phone, email,
        /// mobile phone, address, then the model's own rules. True means the local checks passed
        /// and a next step was attempted.
        /// </summary>
        public async Task<bool> ValidateFieldsAndOpenSummary()
        {
            // With no billing type selected, the type labels turn to the warning colour and the
            // scroll view jumps to the credit card checkbox.
            if (!checkBoleto.Checked && !checkCreditCard.Checked)
            {
                CustomToast.Create(this.GetString(Resource.String.select_billing_type));
                billingTypeText.SetTextColor(ColorUtils.GetColor(ColorString.WARNING));
                checkBoleto.SetTextColor(ColorUtils.GetColor(ColorString.WARNING));
                checkCreditCard.SetTextColor(ColorUtils.GetColor(ColorString.WARNING));
                scrollView.ScrollTo(0, System.Convert.ToInt32(checkCreditCard.GetY()));
                return false;
            }

            // The value and installment count are read from the text here rather than from the
            // model, and the lambdas below capture these copies.
            var paymentValue = this.valueText.Text.ToDecimal();
            var installmentCount = !string.IsNullOrEmpty(this.installmentCountText.Text) ? int.Parse(this.installmentCountText.Text) : 0;

            // The value must lie within the shared minimum and maximum, both inclusive. Each error
            // message shows its limit with a currency symbol.
            if (!EditTextUtils.ValidateField(this.valueText, () => paymentValue >= SharedPaymentConfig.MinPaymentValue, true, AndroidString.Get(Resource.String.message_payment_min_value, ValueFormat.FormatWithCurrencySymbol(SharedPaymentConfig.MinPaymentValue, false))))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(this.valueText, () => paymentValue <= SharedPaymentConfig.MaxPaymentValue, true, AndroidString.Get(Resource.String.message_payment_max_value, ValueFormat.FormatWithCurrencySymbol(SharedPaymentConfig.MaxPaymentValue, false))))
            {
                return false;
            }

            // The earliest allowed due date is today, or the server's minimum once the config has
            // loaded. A due date before it is rejected and the message shows the limit.
            var currentDate = DateFormat.GetDateTime();

            if (this.wizardConfigModel != null)
            {
                currentDate = DateFormat.GetDateFromString(this.wizardConfigModel.MinimumDueDateToBeRegistered);
            }
            
            if (this.paymentModel.DueDate < currentDate)
            {
                CustomToast.Create(AndroidString.Format(Resource.String.message_wizard_validation_due_date, DateFormat.GetDateFormatted(currentDate)));

                return false;
            }

            // For a subscription, an end date equal to the due date passes. Only an end date
            // earlier than the due date is rejected.
            if (this.paymentModel.ChargeType.IsRecurrent())
            {
                if (this.paymentModel.SubscriptionEndDate.HasValue)
                {
                    if (this.paymentModel.DueDate > this.paymentModel.SubscriptionEndDate.Value)
                    {
                        CustomToast.Create("A data de fim da assinatura não pode ser inferior ao vencimento da cobrança");
                        return false;
                    }
                }
            }

            // The count must be present and at least the minimum. Its upper limit is the credit
            // card maximum whenever the model reports credit card, otherwise the general maximum.
            if (this.paymentModel.ChargeType == ChargeTypeEnum.INSTALLMENT)
            {
                if (!EditTextUtils.ValidateField(this.installmentCountText))
                {
                    return false;
                }

                if (!EditTextUtils.ValidateField(this.installmentCountText, () => installmentCount >= SharedPaymentConfig.MinInstallmentCount, true, AndroidString.Get(Resource.String.message_installment_min_value, SharedPaymentConfig.MinInstallmentCount)))
                {
                    return false;
                }

                if (paymentModel.IsCreditCard())
                {
                    if (!EditTextUtils.ValidateField(this.installmentCountText, () => installmentCount <= SharedPaymentConfig.MaxCreditCardInstallmentCount, true, AndroidString.Get(Resource.String.message_installment_max_value_credit_card, SharedPaymentConfig.MaxCreditCardInstallmentCount)))
                    {
                        return false;
                    }   
                }
                else
                {
                    if (!EditTextUtils.ValidateField(this.installmentCountText, () => installmentCount <= SharedPaymentConfig.MaxInstallmentCount, true, AndroidString.Get(Resource.String.message_installment_max_value, SharedPaymentConfig.MaxInstallmentCount)))
                    {
                        return false;
                    }
                }
            }
            
            // The anticipation and interest/fine views validate their own inputs, and the interest
            // check uses the typed value and the current billing type.
            if (!this.anticipationView.ValidateFields()) return false;
            
            if (!this.interestFineView.ValidateFields(paymentValue, paymentModel.BillingType)) return false;

            if (!EditTextUtils.ValidateField(this.nameText))
            {
                return false;
            }

            if (!EditTextUtils.ValidateField(this.cpfCnpjText, () => CpfCnpjValidator.Validate(this.cpfCnpjText.Text)))
            {
                return false;
            }

            // The phone is required only when SMS is off and anticipation is on. When SMS is on,
            // the mobile phone check below applies instead. Because of short-circuiting,
            // ValidateField runs only when both earlier conditions hold.
            if (!checkSms.Checked && CustomerAccountPhoneIsMandatory() && !EditTextUtils.ValidateField(this.phoneText, () => !string.IsNullOrEmpty(this.phoneText.Text)))
            {
                return false;
            }

            // With email delivery on, the address must be valid. With it off, an invalid address
            // is cleared so it is not sent.
            if (this.checkEmail.Checked)
            {
                if (!EditTextUtils.ValidateField(this.emailText, () => EmailValidator.Validate(this.emailText.Text)))
                {
                    return false;
                }
            }
            else if (!this.checkEmail.Checked && !EmailValidator.Validate(this.emailText.Text))
            {
                TextViewUtils.Clear(this.emailText);
            }

            // SMS follows the same rule: required and valid when checked, cleared when unchecked
            // and invalid.
            if (this.checkSms.Checked)
            {
                if (!EditTextUtils.ValidateField(this.mobilePhoneText, () => MobilePhoneValidator.Validate(this.mobilePhoneText.Text)))
                {
                    return false;
                }
            }
            else if (!MobilePhoneValidator.Validate(this.mobilePhoneText.Text))
            {
                TextViewUtils.Clear(this.mobilePhoneText);
            }

            // The address is validated only while visible, which is the ShouldShowAddressView
            // case. A province chosen without a city fails with its own message.
            if (ViewVisibilityUtils.IsVisible(this.addressView))
            {
                if (!this.addressView.ValidateFields())
                {
                    return false;
                }

                if (this.paymentModel.Province != null && string.IsNullOrEmpty(this.paymentModel.City))
                {
                    CustomToast.Create(this.GetString(Resource.String.select_city));
                    return false;
                }
            }

            // The progress dialog is dismissed on both branches. On the postal branch it stays up
            // while the remote check is awaited.
            var progressDialog = GarmeroProgressDialog.Create(this);

            var validationResponse = paymentModel.Validate();

            if (validationResponse.Success)
            {
                if (checkPostalService.Checked)
                {
                    await ValidateSendByPostalService();
                }
                else
                {
                    OpenNextStep();
                }
            }
            else
            {
                // Only the first model error is shown.
                CustomToast.Create(validationResponse.Errors[0]);
                DialogUtils.TryDismiss(progressDialog);
                return false;
            }

            DialogUtils.TryDismiss(progressDialog);

            return true;
        }

        /// <summary>
        /// Asks the server whether the charge can go out by postal service. Success opens the next
        /// step, and a failed request shows its error message. A rejection builds a dialog whose
        /// wording depends on the charge type.
        /// </summary>
        public async Task ValidateSendByPostalService()
        {
			var apiGenericRequest = await ApiPostalServiceActions.Validate(paymentModel);

			if (apiGenericRequest.ResponseRequest)
			{
                var validationResult = (PostalServiceValidationModel)apiGenericRequest.ResponsePost;

                if (validationResult.Success)
                {
                    OpenNextStep();
                }
                else
                {
                    string message;

                    // A single charge lists every rejection reason, and the dialog offers no way
                    // to continue.
                    if (paymentModel.ChargeType == ChargeTypeEnum.DETACHED)
                    {
                        message = "Esta cobrança não pode ser enviada por Correios pelo(s) seguinte(s) motivo(s):\n\n";

                        foreach (var failReason in validationResult.failReasons)
                        {
                            message += "- " + failReason.Description + "\n\n";
                        }

                        MaterialDialogManager.Create(this, this.GetString(Resource.String.account_disabled_title), message);
                    }
                    else if (paymentModel.ChargeType == ChargeTypeEnum.RECURRENT || paymentModel.ChargeType == ChargeTypeEnum.INSTALLMENT)
                    {
                        // The nouns are chosen once so the same sentences read correctly for a
                        // subscription or an installment plan.
                        string currentChargeText, currentSubscritionOrInstallmentText, pluralChargeText;

                        if (paymentModel.ChargeType == ChargeTypeEnum.RECURRENT)
                        {
                            currentChargeText = "cobrança";
                            currentSubscritionOrInstallmentText = "esta assinatura";
                            pluralChargeText = "cobranças";
                        }
                        else
                        {
                            currentChargeText = "parcela";
                            currentSubscritionOrInstallmentText = "este parcelamento";
                            pluralChargeText = "parcelas";
                        }

                        // When the only reason is DELIVERY_OVERDUE, the rejection is soft: the
                        // first charge can't be mailed in time, but the send button still opens
                        // the next step. The next due date is mentioned only when the server
                        // returns one.
                        if (validationResult.failReasons.Count == 1 && validationResult.failReasons[0].Code == "DELIVERY_OVERDUE")
                        {
                            message = "Não será possível enviar via Correios a primeira " + currentChargeText + ", pois ela vence após a data prevista de entrega " + validationResult.EstimatedDeliveryDate +". ";

                            if (!string.IsNullOrEmpty(validationResult.NextDueDate))
                            {
                                message += "Mas não se preocupe, você pode cadastrar " + currentSubscritionOrInstallmentText + " e todas as " + pluralChargeText + " vencendo a partir de " + validationResult.NextDueDate + " serão enviadas normalmente.";
                            }
                            
                            var dialog = MaterialDialogManager.Create(this, this.GetString(Resource.String.account_disabled_title), message);

                            dialog.SetPositiveButton(Resource.String.money_activity_btn_send, () => this.OpenNextStep());
                            dialog.SetNegativeButton(this.GetString(Resource.String.cancel));
                        }
                        else
                        {
                            // Any other mix of reasons blocks the charge. DELIVERY_OVERDUE is left
                            // out of the list because the other reasons already stop the postal
                            // delivery.
                            if (paymentModel.ChargeType == ChargeTypeEnum.RECURRENT)
                            {
                                message = "Esta assinatura não pode ser enviada por Correios pelo(s) seguinte(s) motivo(s):\n\n";
                            }
                            else
                            {
                                message = "Este parcelamento não pode ser enviado por Correios pelo(s) seguinte(s) motivo(s):\n\n";
                            }
                            
                            foreach (var failReason in validationResult.failReasons)
                            {
                                if (failReason.Code != "DELIVERY_OVERDUE")
                                {
                                    message += "- " + failReason.Description + "\n\n";
                                }
                            }

                            MaterialDialogManager.Create(this, this.GetString(Resource.String.account_disabled_title), message);
                        }
                    }
                }
			}
			else
			{
                CustomToast.Create(apiGenericRequest.ErrorMessage, ToastLength.Long);
			}
        }

        /// <summary>
        /// The toolbar home button follows the same path as the back button, including closing an
        /// open search or address sub-view first.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            this.OnBackPressed();
        }

        /// <summary>
        /// Finishes the activity, then applies the exit animation that matches how it was entered
        /// and hides the keyboard.
        /// </summary>
        public void CloseActivity()
        {
            this.Finish();

            if (!string.IsNullOrEmpty(this.openedFrom))
            {
                this.OverridePendingTransition(Resource.Animation.slide_left_to_center, Resource.Animation.slide_left_exit);
            }
            else
            {
                this.OverridePendingTransition(Resource.Animation.anim_slide_top_to_bottom, Resource.Animation.anim_slide_top_to_bottom);
            }

            Keyboard.Hide(this.View);
        }

        /// <summary>
        /// Unlinks the customer from the model, unlocks the contact fields and clears them. The
        /// name field is left as typed.
        /// </summary>
        public void ClearCustomerFields()
        {
            this.paymentModel.Customer = null;
            this.paymentModel.CustomerId = null;
            this.paymentModel.OriginalSelectedCustomer = null;
            this.emailText.Enabled = true;
            this.mobilePhoneText.Enabled = true;
            this.phoneText.Enabled = true;
            TextViewUtils.Clear(emailText);
            TextViewUtils.Clear(mobilePhoneText);
            TextViewUtils.Clear(phoneText);
            TextViewUtils.Clear(cpfCnpjText);
        }

        /// <summary>
        /// Back first closes the customer search, then lets the address view consume it (it returns
        /// true when handled), and only then closes the wizard.
        /// </summary>
        public override void OnBackPressed()
        {
            if (ViewVisibilityUtils.IsVisible(this.searchCustomerView))
            {
                this.searchCustomerView.Hide();
                return;
            }
            if (this.addressView.OnBackpressed()) return;
			this.CloseActivity();
        }

        /// <summary>
        /// Delivery checkboxes maintain the model's SendType list and field visibility. Billing
        /// checkboxes maintain its billing type and the anticipation view. Both then recompute the
        /// address visibility and whether postal delivery is allowed.
        /// </summary>
        public void OnCheckedChange(CheckBoxIcon checkboxIcon, bool isChecked)
        {
            if (checkboxIcon == this.checkSms ||
                checkboxIcon == this.checkEmail ||
                checkboxIcon == this.checkPostalService)
            {
                // The EMAIL default is overwritten in each branch, since only these three boxes
                // reach this block.
                var sendTypeEnum = SendTypeEnum.EMAIL;

                if (checkboxIcon == this.checkEmail)
                {
                    ViewVisibilityUtils.SetParentVisible(this.emailText, isChecked);
                    sendTypeEnum = SendTypeEnum.EMAIL;
                }
                else if (checkboxIcon == this.checkSms)
                {
                    ViewVisibilityUtils.SetParentVisible(this.mobilePhoneText, isChecked);
                    sendTypeEnum = SendTypeEnum.SMS;
                }
                else if (checkboxIcon == this.checkPostalService)
                {
                    sendTypeEnum = SendTypeEnum.POSTAL_SERVICE;
                }

                // SendType is kept free of duplicates: an add happens only when absent and a
                // remove only when present.
                if (isChecked)
                {
                    if (!this.paymentModel.SendType.Contains(sendTypeEnum))
                    {
                        this.paymentModel.SendType.Add(sendTypeEnum);
                    }
                }
                else if (this.paymentModel.SendType.Contains(sendTypeEnum))
                {
                    this.paymentModel.SendType.Remove(sendTypeEnum);
                }

                // Any checked delivery box resets the warning colours that validation may have
                // set. Unchecking leaves them as they are.
                if (isChecked)
                {
                    this.sendTypeText.SetTextColor(ColorUtils.GetColor(ColorString.BLACK_87));
                    this.checkSms.SetTextColor(ColorUtils.GetColor(ColorString.BLACK_87));
                    this.checkEmail.SetTextColor(ColorUtils.GetColor(ColorString.BLACK_87));
                    this.checkPostalService.SetTextColor(ColorUtils.GetColor(ColorString.BLACK_87));
                }
            }
            else if (checkboxIcon == this.checkBoleto || checkboxIcon == this.checkCreditCard)
            {
                // Boleto and credit card are added to or removed from the model one at a time.
                // When neither is left, the model reports UNDEFINED and a toast asks for a billing
                // type.
                if (checkboxIcon == this.checkBoleto)
                {
                    if (isChecked)
                    {
                        this.paymentModel.AddBillingType(BillingTypeEnum.BOLETO);
                    }
                    else
                    {
                        this.paymentModel.RemoveBillingType(BillingTypeEnum.BOLETO);
                    }
                }
                if (checkboxIcon == this.checkCreditCard)
                {
                    if (isChecked)
                    {
                        this.paymentModel.AddBillingType(BillingTypeEnum.CREDIT_CARD);
                    }
                    else
                    {
                        this.paymentModel.RemoveBillingType(BillingTypeEnum.CREDIT_CARD);
                    }
                }
                
                if (isChecked)
                {
                    this.billingTypeText.SetTextColor(ColorUtils.GetColor(ColorString.BLACK_87));
                    this.checkBoleto.SetTextColor(ColorUtils.GetColor(ColorString.BLACK_87));
                    this.checkCreditCard.SetTextColor(ColorUtils.GetColor(ColorString.BLACK_87));
                }
                else if (paymentModel.BillingType == BillingTypeEnum.UNDEFINED)
                {
                    CustomToast.Create(Resource.String.select_billing_type, ToastLength.Long);
                }

                // The anticipation view is told the combined billing type after each change.
                this.anticipationView.SetBillingType(paymentModel.BillingType);
            }
            
            this.ChangeAddressViewVisibilityIfNecessary();

            if (checkPostalService.Checked && !ViewVisibilityUtils.IsVisible(addressView) && paymentModel.Customer.IsNotNull())
            {
                addressView.SetCustomerModel(paymentModel.Customer);
            }

            // Postal delivery is offered only when boleto is selected. For credit card alone it is
            // unchecked and disabled.
            if (!checkBoleto.Checked && checkCreditCard.Checked)
            {
                checkPostalService.Checked = false;
                checkPostalService.Enabled = false;
            }
            else
            {
                checkPostalService.Enabled = true;
            }
        }

        /// <summary>
        /// Returning true consumes every touch on the name field, so the field's own touch handling
        /// does not run. A finger release opens the customer search with the current name.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (v == nameText && e.Action == MotionEventActions.Up)
            {
                searchCustomerView.Show(nameText.Text);
            }

            return true;
        }
    }
}
