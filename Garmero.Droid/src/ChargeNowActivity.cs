/*
 * Collects a charge amount, the customer's details and credit card data, checks them, and hands
 * them to a follow-up screen. OnCreate finds the views and wires input masks, focus colors, the
 * Go-key chain across fields and the continue flow. Continue runs ValidateFields, then the server
 * check in CanPayWithCreditCard, then Procced, which builds the payment, card and customer models
 * and sends them as JSON extras. Editing the amount rebuilds the installment options and blocks
 * installment selection for two seconds. When the child screen returns with restoreInfos, OnResume
 * refills the card fields from the kept creditCardModel; on any other resume they are cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Newtonsoft.Json;
using AndroidX.CardView.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Google.Android.Material.TextField;
using Object = Java.Lang.Object;
using Entities = Android.Provider.ContactsContract.Intents.Insert;
using Android.OS;

namespace Garmero.Droid
{
    /// <summary>
    /// A charge-entry screen. The window resizes for the soft keyboard, and the keyboard starts
    /// hidden.
    /// </summary>
    [Activity(
        Label = "",
        Icon = "@drawable/icon_garmero",
        ScreenOrientation = ScreenOrientation.Unspecified,
        Theme = "@style/MyTheme.NoWindowTranslucentStatus",
        WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden
     )]
    public class ChargeNowActivity : BaseCompatActivity
    {
        TextInputLayout customerNameTextInput;
        TextView informationText;

        EditText customerNameText;
        EditText customerEmailText;
        EditText customerCpfCnpjText;
        EditText customerMobilePhoneText;

        EditText paymentValueText;

        RadioGroup chargeTypeRadioGroup;
        RadioButton detachedRadio;
        RadioButton installmentRadio;
        RadioButton recurrentRadio;

        TextView installmentNotAllowedText;

        SpinnerAdapter recurrentAdapter;
        /// <summary>
        /// Assigned only by UpdateInstallmentSpinnerItems. Entry 0 is a placeholder keyed "0" with
        /// a null value; the later entries map an installment count to a formatted per-installment
        /// amount.
        /// </summary>
        SpinnerInstallmentAdapter installmentSpinnerAdapter;
        Spinner installmentSpinner;
        Spinner recurrentSpinner;

        LinearLayout acceptedFlagTitleAndFlags;
        LinearLayout creditCardBrands;

        EditText creditCardNumberText;
        EditText creditCardNameText;
        EditText creditCardDueDateText;
        EditText creditCardSecurityCodeText;
        ImageView creditCardFlag;

        Button continueButton;

        ScrollView scrollView;
        /// <summary>
        /// Rebuilt from scratch by Procced on every continue attempt, together with
        /// creditCardModel.
        /// </summary>
        PaymentModel paymentModel;
        CreditCardModel creditCardModel;
        /// <summary>
        /// Holds a picked customer (set by OnCustomerPicked only when it has an Id) or a fresh
        /// model from ClearCustomerFields. Procced reuses it, so a picked customer's Id survives
        /// while its fields are overwritten with the current texts.
        /// </summary>
        CustomerModel customerModel;

        GarmeroProgressDialog progressDialog;

        SearchCustomerView searchCustomerView;

        /// <summary>
        /// The order here is the Go-key focus chain in ActionGo and also the order in which
        /// ValidateFields reports the first failing field.
        /// </summary>
        List<EditText> listEditText = new List<EditText>();

        /// <summary>
        /// Set by OnActivityResult when the child screen asks for restoreInfos. RetrieveFields
        /// consumes it once on the next resume.
        /// </summary>
        bool restoreInformation;
        /// <summary>
        /// Guards against re-entry while the async continue handler runs. It stays true after a
        /// successful navigation until OnResume resets it.
        /// </summary>
        bool continueButtonClicked;
        bool fromDashboard;
        /// <summary>
        /// False for two seconds after each amount edit, so selection events raised while the
        /// installment adapter is rebuilt do not check the installment radio.
        /// </summary>
        bool radioInstallmentEnabled;
        /// <summary>
        /// Runs the delayed re-enable of installment selection. Its queue is cleared on every
        /// amount edit, so only the last edit's timer fires.
        /// </summary>
        Handler handler;

        protected override int LayoutResource => Resource.Layout.layout_charge_now;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.BlockScreenshot(this);
            ClearSaleUtils.SendSessionId();

            AppTracker.ChargeNowOpen();

            // Set by Start. It picks the slide animations here and in CloseLocalActivity.
            fromDashboard = Intent.GetBooleanExtra("fromDashboard", false);

            handler = new Handler();

            if (fromDashboard)
            {
                OverridePendingTransition(Resource.Animation.slide_right_in, Resource.Animation.slide_right_in);
            }
            else
            {
                OverridePendingTransition(Garmero.Droid.Resource.Animation.slide_bottom_in, Garmero.Droid.Resource.Animation.slide_bottom_in);
            }

            SetToolbarTitle(Resource.String.charge_now);
            SetHomeActionContentDescription(GetString(Resource.String.back));

            continueButton = FindViewById<Button>(Resource.Id.continue_button);

            informationText = FindViewById<TextView>(Resource.Id.charge_now_information);
            scrollView = FindViewById<ScrollView>(Resource.Id.charge_now_scroll_view);
            chargeTypeRadioGroup = FindViewById<RadioGroup>(Resource.Id.charge_now_radio_group);
            chargeTypeRadioGroup.CheckedChange += RadioButtonCheckChange;

            detachedRadio = FindViewById<RadioButton>(Resource.Id.detached_charge_type_radio);
            // Detached is the default charge type. Installment stays dimmed and unclickable until
            // UpdateInstallmentSpinnerItems finds room for at least two installments.
            detachedRadio.Checked = true;

            installmentRadio = FindViewById<RadioButton>(Resource.Id.installment_charge_type_radio);
            installmentRadio.Clickable = false;
            installmentRadio.Alpha = 0.24f;

            recurrentRadio = FindViewById<RadioButton>(Resource.Id.recurrent_charge_type_radio);

            var cyclesCharge = EnumUtils.GetListEnumString<CycleEnum>();
            recurrentSpinner = FindViewById<Spinner>(Resource.Id.recurrent_type_spinner);
            recurrentAdapter = new SpinnerAdapter(this, recurrentSpinner, Resource.Layout.charge_now_spinner_item, Resource.Id.charge_type_spinner_item_text_view, cyclesCharge, true);

            recurrentSpinner.Adapter = recurrentAdapter;
            // Preselects the third cycle. The item listener is attached two seconds later, so the
            // selection event Android raises on first layout does not check the recurrent radio.
            recurrentSpinner.SetSelection(2);
            recurrentSpinner.PostDelayed(() => recurrentSpinner.ItemSelected += OnItemSelected, 2000);

            installmentSpinner = FindViewById<Spinner>(Resource.Id.installment_type_spinner);
            // Attaching after the current layout pass keeps the initial selection event from
            // reaching OnItemSelected.
            installmentSpinner.Post(() => installmentSpinner.ItemSelected += OnItemSelected);

            installmentNotAllowedText = FindViewById<TextView>(Resource.Id.charge_now_installment_not_allowed_text);
            installmentNotAllowedText.Alpha = 0.24f;

            customerNameTextInput = FindViewById<TextInputLayout>(Resource.Id.customer_name_hint);

            paymentValueText = FindViewById<EditText>(Resource.Id.payment_value);

            acceptedFlagTitleAndFlags = FindViewById<LinearLayout>(Resource.Id.charge_now_accepted_flag_title_and_flags);
            customerNameText = FindViewById<EditText>(Resource.Id.customer_name_text);
            customerEmailText = FindViewById<EditText>(Resource.Id.customer_email_text);
            customerCpfCnpjText = FindViewById<EditText>(Resource.Id.customer_cpf_cnpj_text);
            customerMobilePhoneText = FindViewById<EditText>(Resource.Id.customer_mobile_phone_text);

            creditCardBrands = FindViewById<LinearLayout>(Resource.Id.charge_now_accepted_flags);
            creditCardNumberText = FindViewById<EditText>(Resource.Id.credit_card_number_text);
            creditCardNameText = FindViewById<EditText>(Resource.Id.credit_card_name_text);
            creditCardDueDateText = FindViewById<EditText>(Resource.Id.credit_card_due_date_text);
            creditCardSecurityCodeText = FindViewById<EditText>(Resource.Id.credit_card_security_code_text);
            creditCardFlag = FindViewById<ImageView>(Resource.Id.charge_now_card_flag);

            informationText.Text = GetString(Resource.String.charge_now_information);
            continueButton.Text = GetString(Resource.String.continue_button);
            customerNameTextInput.Hint = GetString(Resource.String.customer_inside);
            customerNameText.ContentDescription = GetString(Resource.String.customer_inside);

            searchCustomerView = FindViewById<SearchCustomerView>(Resource.Id.charge_now_search_customer);

            // Keeps the caret at the end of the amount, which the currency mask rewrites as a
            // whole.
            paymentValueText.SetSelection(paymentValueText.Text.Length);

            View.ViewTreeObserver.AddOnGlobalLayoutListener(this);

            // Amount, then customer, then card fields; see listEditText for what depends on this
            // order.
            listEditText.Add(paymentValueText);
            listEditText.Add(customerNameText);
            listEditText.Add(customerCpfCnpjText);
            listEditText.Add(customerEmailText);
            listEditText.Add(customerMobilePhoneText);
            listEditText.Add(creditCardNumberText);
            listEditText.Add(creditCardNameText);
            listEditText.Add(creditCardDueDateText);
            listEditText.Add(creditCardSecurityCodeText);

            // These field-specific handlers each detach themselves while they replace the text, so
            // the assignment does not fire them again.
            paymentValueText.TextChanged += ValueTextChanged;
            customerMobilePhoneText.TextChanged += MobilePhoneTextChanged;
            creditCardNumberText.TextChanged += CardNumberTextChanged;
            creditCardDueDateText.TextChanged += CardDueDateTextChanged;

            // The search overlay opens here only if the keyboard is already up. Otherwise
            // OnKeyboardOpen opens it once the keyboard appears.
            customerNameText.FocusChange += (sender, e) =>
            {
                if (e.HasFocus && KeyboardOpened && !searchCustomerView.IsVisible())
                {
                    searchCustomerView.Show(customerNameText.Text);
                }
            };

            // The "MM/AA" hint shows only while the field has focus.
            creditCardDueDateText.FocusChange += (sender, e) =>
            {
                if (e.HasFocus)
                {
                    creditCardDueDateText.Hint = "MM/AA";
                }
                else
                {
                    creditCardDueDateText.Hint = "";
                }
            };

            // The check keeps the brand icons from being added a second time if the layout already
            // holds children.
            if (creditCardBrands.ChildCount == 0)
            {
                foreach (CreditCardBrandEnum creditCardBrandEnum in CreditCardModel.SupportedBrands)
                {
                    string creditCardBrandToString = "payment." + creditCardBrandEnum.ToString();

                    ImageView flagImageView = new ImageView(this);

                    // Zero width with weight 1 splits the row equally among the brands at a fixed
                    // 21dp height.
                    LinearLayout.LayoutParams imageViewLayoutParams = new LinearLayout.LayoutParams(0, PixelConvert.DpToPx(21));
                    imageViewLayoutParams.Weight = 1;

                    // Spacing goes between icons but not after the last one.
                    if (creditCardBrandEnum != CreditCardModel.SupportedBrands.Last())
                    {
                        imageViewLayoutParams.SetMargins(0, 0, PixelConvert.DpToPx(30), 0);
                    }

                    flagImageView.LayoutParameters = imageViewLayoutParams;
                    flagImageView.SetImageDrawable(DrawableUtils.GetDrawableFromData(creditCardBrandToString));

                    creditCardBrands.AddView(flagImageView);
                }
            }

            // Announces the accepted brands as a comma-separated list for accessibility. Tapping
            // the row moves focus to the card number.
            acceptedFlagTitleAndFlags.ContentDescription = GetString(Resource.String.credit_card_flags_availables) + string.Join(", ", CreditCardModel.SupportedBrands);
            acceptedFlagTitleAndFlags.Click += (sender, e) =>
            {
                creditCardNumberText.RequestFocus();
            };

            // Shared handlers for every field: Go-key navigation, the CPF/CNPJ mask
            // (DefaultTextChanged acts on that field only) and underline colors.
            foreach (EditText editText in listEditText)
            {
                editText.EditorAction += ActionGo;
                editText.TextChanged += DefaultTextChanged;
                editText.FocusChange += FocusChange;
            }

            // The continue flow: reject a repeat tap, require a network, validate locally,
            // validate on the server, build the models, then open the next screen.
            continueButton.Click += async (sender, e) =>
            {
                if (continueButtonClicked)
                {
                    return;
                }

                continueButtonClicked = true;

                if (!ConnectionUtils.IsNetworkAvailable())
                {
                    CustomToast.Create(GetString(Resource.String.no_internet_connection), ToastLength.Long);

                    // Resetting the flag lets the user retry once connectivity is back.
                    continueButtonClicked = false;

                    return;
                }

                bool allValidationPassed = false;

                if (ValidateFields())
                {
                    PaymentValidateModel response = await CanPayWithCreditCard();

                    // A null response means the check was refused or failed; CanPayWithCreditCard
                    // has already shown the message.
                    if (response != null)
                    {
                        bool procced = Procced();

                        if (procced)
                        {
                            Intent intent;

                            // The server response decides whether the flow goes straight to the
                            // summary or through the card-holder screen first.
                            if (response.CreditCardRiskValidationNotRequired)
                            {
                                intent = new Intent(this, typeof(ChargeNowSummaryActivity));
                            }
                            else
                            {
                                intent = new Intent(this, typeof(ChargeNowHolderActivity));
                            }

                            // The models travel as JSON strings under the payment, creditCard and
                            // customer keys.
                            intent.PutExtra("payment", JsonConvert.SerializeObject(paymentModel));
                            intent.PutExtra("creditCard", JsonConvert.SerializeObject(creditCardModel));
                            intent.PutExtra("customer", JsonConvert.SerializeObject(customerModel));

                            // The child's result comes back through OnActivityResult, which may
                            // ask for the card fields to be restored.
                            StartActivityForResult(intent, 0);

                            allValidationPassed = true;
                        }
                    }
                }

                // A failed attempt clears the flag so the user can retry. A successful one keeps
                // it set until OnResume.
                continueButtonClicked = allValidationPassed;
            };

            paymentValueText.Click += (a, b) =>
            {
                paymentValueText.SetSelection(paymentValueText.Text.Length);
            };

            // For a disabled account, a dialog is shown and the continue button is hidden. Bottom
            // padding replaces the button's space.
            if (Account.IsDisabled())
            {
                MaterialDialogManager.Create(this, GetString(Resource.String.ops), GetString(Resource.String.account_pending_approval_message));

                continueButton.SetVisible(false);
                GetRootLayout().SetPaddingBottomInDp(PixelConvert.DpToPx(24));
            }

            // Picking an existing customer and adding a new one fill the form the same way.
            searchCustomerView.OnCustomerSelected = OnCustomerPicked;
            searchCustomerView.OnAddNewCustomer = OnCustomerPicked;
            searchCustomerView.ClearAction = () =>
            {
                ClearCustomerFields();
            };

            FindViewById<PermissionRequiredCardView>(Resource.Id.charge_now_permission_required_card).SetPermission(ActionPermission.CHARGE_NOW_LOCATION, AppPermissionMethods.CreditCardTransactionPermissions());
        }

        /// <summary>
        /// Copies the customer into the form, applying the CPF/CNPJ mask. Email and phone are
        /// enabled only if CustomerService allows editing them for this customer.
        /// </summary>
        private void OnCustomerPicked(CustomerModel customerModel)
        {
            customerNameText.Text = customerModel.Name;
            customerEmailText.Text = customerModel.Email;
            customerCpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(customerModel.CpfCnpj);
            customerMobilePhoneText.Text = customerModel.MobilePhone;

            customerEmailText.Enabled = CustomerService.CanEditEmail(customerModel);
            customerMobilePhoneText.Enabled = CustomerService.CanEditMobilePhone(customerModel);

            // Only a customer with an Id is kept for Procced. Otherwise the fields are filled but
            // customerModel is left unchanged.
            if (customerModel.Id.IsNotNull())
            {
                this.customerModel = customerModel;
            }
        }

        /// <summary>
        /// Counterpart of the name field's focus handler: it opens the search overlay once the
        /// keyboard actually appears while the name has focus.
        /// </summary>
        public override void OnKeyboardOpen()
        {
            if (customerNameText.HasFocus)
            {
                searchCustomerView.Show(customerNameText.Text);
            }

            base.OnKeyboardOpen();
        }

        /// <summary>
        /// Choosing a spinner item checks its matching charge type radio. For installments this
        /// happens only after the two-second post-edit window, so adapter rebuilds are ignored.
        /// </summary>
        void OnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (sender == recurrentSpinner)
            {
                recurrentRadio.Checked = true;
            }

            if (sender == installmentSpinner && radioInstallmentEnabled)
            {
                installmentRadio.Checked = true;
            }
        }

        /// <summary>
        /// Moves focus to the next field in listEditText when Go is pressed. Example: Go on the
        /// name (index 1) hides the keyboard and focuses index 2, CPF/CNPJ.
        /// </summary>
        public void ActionGo(object sender, TextView.EditorActionEventArgs e)
        {
            EditText editText = (EditText)sender;

            if (e.ActionId == ImeAction.Go)
            {
                var tick = 0;

                if (editText == customerNameText)
                {
                    Keyboard.Hide(View);
                }

                // tick tracks the sender's index. The bound check stops the last field from
                // indexing past the end.
                foreach (EditText item in listEditText)
                {
                    if (item == editText && tick < listEditText.Count - 1)
                    {
                        listEditText[tick + 1].RequestFocus();
                        break;
                    }

                    tick++;
                }

                // On the last field, the card security code, no next field exists, so only the
                // keyboard is hidden.
                if (editText == listEditText[listEditText.Count - 1])
                {
                    Keyboard.Hide(View);
                }
            }
        }

        /// <summary>
        /// Returns the server validation, or null if a request is already in flight (its dialog is
        /// still showing), if no installment option is chosen, or if the API reports failure.
        /// </summary>
        public async Task<PaymentValidateModel> CanPayWithCreditCard()
        {
            if (progressDialog != null && progressDialog.IsShowing)
            {
                return null;
            }

            progressDialog = GarmeroProgressDialog.Create(this);

            ApiGenericRequest apiRequest;
            decimal paymentValue = DecimalUtils.ToDecimal(paymentValueText.Text);

            if (installmentRadio.Checked)
            {
                // Key "0" is the placeholder at position 0 that UpdateInstallmentSpinnerItems
                // selects by default, so an explicit choice is required.
                if (installmentSpinnerAdapter[installmentSpinner.SelectedItemPosition].Key == "0")
                {
                    CustomToast.Create("Selecione uma opção de parcelamento", ToastLength.Long);

                    DialogUtils.TryDismiss(progressDialog);
                    return null;
                }

                // The key is the installment count, e.g. "3". The value is the formatted
                // per-installment amount, parsed back to a decimal.
                string numberOfInstallments = installmentSpinnerAdapter[installmentSpinner.SelectedItemPosition].Key;
                decimal installmentValue = DecimalUtils.ToDecimal(installmentSpinnerAdapter[installmentSpinner.SelectedItemPosition].Value);

                apiRequest = await ApiCreditCardActions.ValidatePayment(paymentValue, int.Parse(numberOfInstallments), installmentValue);
            }
            else
            {
                apiRequest = await ApiCreditCardActions.ValidatePayment(paymentValue);
            }

            // The dialog is dismissed before the response is inspected, so it closes on success
            // and failure alike.
            DialogUtils.TryDismiss(progressDialog);

            if (!apiRequest.ResponseRequest)
            {
                CustomToast.Create(apiRequest.ErrorMessage, ToastLength.Long);

                return null;
            }

            return (PaymentValidateModel)apiRequest.ResponsePost;
        }

        /// <summary>
        /// Builds paymentModel, customerModel and creditCardModel from the fields. It returns true
        /// only if customer and card validation both pass, and toasts only the first error
        /// otherwise.
        /// </summary>
        public bool Procced()
        {
            paymentModel = new PaymentModel();

            paymentModel.Customer = new CustomerModel();

            paymentModel.BillingType = BillingTypeEnum.CREDIT_CARD.ToString();
            // The due date is the formatted current date from DateFormat.
            paymentModel.DueDate = DateFormat.GetDateFormatted();
            paymentModel.Value = DecimalUtils.ToDecimal(paymentValueText.Text);

            if (installmentRadio.Checked)
            {
                KeyValuePair<string, string> itemClicked = installmentSpinnerAdapter[installmentSpinner.SelectedItemPosition];

                // The placeholder entry has a null value, so no installment count or value is set
                // for it.
                if (itemClicked.Value != null)
                {
                    paymentModel.InstallmentCount = itemClicked.Key;
                    paymentModel.InstallmentValue = DecimalUtils.ToDecimal(itemClicked.Value);
                }
            }

            if (recurrentRadio.Checked)
            {
                paymentModel.ChargeType = ChargeTypeEnum.RECURRENT.ToString();
                // The cycle is the spinner item's text from the enum strings loaded in OnCreate.
                paymentModel.Cycle = recurrentSpinner.SelectedItem.ToString();
            }
            else if (installmentRadio.Checked)
            {
                paymentModel.ChargeType = ChargeTypeEnum.INSTALLMENT.ToString();
            }
            else
            {
                paymentModel.ChargeType = ChargeTypeEnum.DETACHED.ToString();
            }

            if (customerModel == null)
            {
                customerModel = new CustomerModel();
            }

            customerModel.Name = customerNameText.Text;
            customerModel.Email = customerEmailText.Text;
            customerModel.CpfCnpj = customerCpfCnpjText.Text;
            customerModel.MobilePhone = customerMobilePhoneText.Text;

            creditCardModel = new CreditCardModel();
            creditCardModel.Number = creditCardNumberText.Text;
            creditCardModel.HolderName = creditCardNameText.Text;
            creditCardModel.Ccv = creditCardSecurityCodeText.Text;

            // ValidateFields has already required at least five characters here. Example: "07/29"
            // gives month "07", and DateFormat expands "29" into the expiry year.
            string[] dates = creditCardDueDateText.Text.Split('/');

            creditCardModel.ExpiryMonth = dates[0];
            creditCardModel.ExpiryYear = DateFormat.GetYearFromLastNumbers(dates[1]);

            ValidationResponse creditCardValidation = creditCardModel.Validate();
            ValidationResponse customerValidation = customerModel.Validate();

            // Customer errors take precedence over card errors. Tracking and the copy into
            // paymentModel.Customer happen only when both pass.
            if (customerValidation.Success)
            {
                if (creditCardValidation.Success)
                {
                    AppTracker.ChargeNowContinue(paymentModel.Value, paymentModel.DueDate);

                    customerModel.Clone(paymentModel.Customer);

                    return true;
                }
                else
                {
                    CustomToast.Create(creditCardValidation.Errors[0]);

                    return false;
                }
            }
            else
            {
                CustomToast.Create(customerValidation.Errors[0]);

                return false;
            }
        }

        /// <summary>
        /// Called on every resume. After a child screen requested restoreInfos, the card fields are
        /// refilled once from creditCardModel; in every other case they are cleared.
        /// </summary>
        public void RetrieveFields()
        {
            if (restoreInformation && creditCardModel.IsNotNull())
            {
                restoreInformation = false;

                creditCardNumberText.Text = creditCardModel.Number;
                creditCardNameText.Text = creditCardModel.HolderName;
                // Rebuilds the "MM/AA" form: the month, a slash, then the year shortened back to
                // its last digits.
                creditCardDueDateText.Text = creditCardModel.ExpiryMonth + "/" + DateFormat.GetLastNumbersFromYear(creditCardModel.ExpiryYear);
                creditCardSecurityCodeText.Text = creditCardModel.Ccv;
            }
            else
            {
                ClearFields();
            }
        }

        /// <summary>
        /// Checks the fields in listEditText order and stops at the first failure, which is
        /// toasted, focused and underlined. Every field must be non-empty. Some fields have extra
        /// checks, chosen by matching the field's hint against resource strings.
        /// </summary>
        public bool ValidateFields()
        {
            foreach (EditText editText in listEditText)
            {
                string text = editText.Text;
                string name;
                string pleaseCompleteField = GetString(Resource.String.please_complete_field);
                string pleaseInformCorrectField = GetString(Resource.String.please_inform_correct_field);
                string pleaseInformAValidField = GetString(Resource.String.please_inform_a_valid_field);

                name = editText.GetHint();

                if (string.IsNullOrEmpty(text))
                {
                    return EmptyFieldsWarning(pleaseCompleteField, name, editText);
                }

                if (name == GetString(Resource.String.value))
                {
                    decimal value = DecimalUtils.ToDecimal(text);
                    string minValueString = GetString(Resource.String.input_method_min_value);
                    string maxValueString = GetString(Resource.String.input_method_max_value);

                    // The amount must lie within SharedPaymentConfig's minimum and maximum. The
                    // message shows the violated limit formatted as currency.
                    if (value < SharedPaymentConfig.MinPaymentValue)
                    {
                        return EmptyFieldsWarning(minValueString, ValueFormat.FormatWithCurrencySymbol(SharedPaymentConfig.MinPaymentValue, false), editText);
                    }
                    else if (value > SharedPaymentConfig.MaxPaymentValue)
                    {
                        return EmptyFieldsWarning(maxValueString, ValueFormat.FormatWithCurrencySymbol(SharedPaymentConfig.MaxPaymentValue, false), editText);
                    }
                }
                else if (name == GetString(Resource.String.email))
                {
                    if (!EmailValidator.Validate(text))
                    {
                        return EmptyFieldsWarning(pleaseInformCorrectField, name, editText);
                    }
                }
                else if (name == GetString(Resource.String.cpf_cnpj))
                {
                    // The field passes if the text is either a valid CPF or a valid CNPJ.
                    if (!CpfValidator.Validate(text) && !CnpjValidator.Validate(text))
                    {
                        return EmptyFieldsWarning(pleaseInformCorrectField, name, editText);
                    }
                }
                else if (name == GetString(Resource.String.credit_card_number))
                {
                    if (!CreditCardValidator.Validate(text))
                    {
                        return EmptyFieldsWarning(pleaseInformCorrectField, name, editText);
                    }
                }
                else if (name == GetString(Resource.String.expiry_date))
                {
                    // Only the length is checked: "MM/AA" is exactly five characters.
                    if (text.Length < 5)
                    {
                        name = "validade";
                        return EmptyFieldsWarning(pleaseInformAValidField, name, editText);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Always returns false, so validators can return its result directly. formatString
        /// receives complement as its {0} argument.
        /// </summary>
        public bool EmptyFieldsWarning(string formatString, string complement, EditText editText)
        {
            CustomToast.Create(string.Format(formatString, complement));

            editText.RequestFocus();
            // Gaining focus fires FocusChange, which paints the primary color. Setting the warning
            // color after RequestFocus keeps it from being overwritten.
            editText.SetUnderlineColor(ColorString.WARNING);

            return false;
        }

        /// <summary>
        /// Applies the currency mask to each non-empty edit and rebuilds the installment options.
        /// Installment selection is disabled for two seconds, restarting the timer on every
        /// keystroke. An empty amount leaves the options untouched.
        /// </summary>
        public void ValueTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(paymentValueText.Text))
            {
                // Detaching first keeps the masked assignment from re-entering this handler.
                paymentValueText.TextChanged -= ValueTextChanged;

                paymentValueText.Text = CurrencyMask.Apply(paymentValueText.Text);

                radioInstallmentEnabled = false;

                installmentSpinner.Enabled = false;

                UpdateInstallmentSpinnerItems();

                handler.RemoveCallbacksAndMessages(null);

                handler.PostDelayed(() =>
               {
                   radioInstallmentEnabled = true;

                   installmentSpinner.Enabled = true;
               }, 2000);

                paymentValueText.TextChanged += ValueTextChanged;

                paymentValueText.SetSelection(paymentValueText.Text.Length);
            }
        }

        /// <summary>
        /// The before and after counts let the mask tell typing from deleting. The handler is
        /// detached during the rewrite and the caret is moved to the end.
        /// </summary>
        public void MobilePhoneTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            customerMobilePhoneText.TextChanged -= MobilePhoneTextChanged;

            customerMobilePhoneText.Text = PhoneMaskViewModel.Mask(customerMobilePhoneText.Text, e.BeforeCount, e.AfterCount);

            customerMobilePhoneText.TextChanged += MobilePhoneTextChanged;

            customerMobilePhoneText.SetSelection(customerMobilePhoneText.Text.Length);
        }

        /// <summary>
        /// The brand is read from the raw new text before masking. The icon is shown only if a
        /// brand is recognised and a design resource exists for "payment." plus the brand name.
        /// </summary>
        public void CardNumberTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            CreditCardBrandEnum brand = CreditCardModel.ExtractBrand(e.Text.ToString());

            if (brand != CreditCardBrandEnum.NONE)
            {
                string creditCardBrandToString = "payment." + brand.ToString();

                if (DesignValues.ExistsValue(creditCardBrandToString))
                {
                    Drawable drawable = DrawableUtils.GetDrawableFromData(creditCardBrandToString);

                    creditCardFlag.SetImageDrawable(drawable);
                    creditCardFlag.SetVisible(true);
                }
                else
                {
                    creditCardFlag.SetVisible(false);
                }
            }
            else
            {
                creditCardFlag.SetVisible(false);
            }

            creditCardNumberText.TextChanged -= CardNumberTextChanged;

            creditCardNumberText.Text = CreditCardMaskViewModel.Mask(e.Text.ToString());

            creditCardNumberText.TextChanged += CardNumberTextChanged;

            creditCardNumberText.SetSelection(creditCardNumberText.Text.Length);
        }

        /// <summary>
        /// Acts only on the CPF/CNPJ field. A valid CPF of at least 11 characters gets the CPF
        /// mask, and a valid CNPJ of at least 14 gets the CNPJ mask; anything else is reduced to
        /// digits only.
        /// </summary>
        public void DefaultTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText editText = (EditText)sender;

            if (editText == customerCpfCnpjText)
            {
                string text = editText.Text;

                editText.TextChanged -= DefaultTextChanged;

                bool isCnpj = CnpjValidator.Validate(text);
                bool isCpf = CpfValidator.Validate(text);

                if (text.Length >= 11 & isCpf)
                {
                    editText.Text = CpfCnpjMaskViewModel.MaskCpf(text, e.BeforeCount, e.AfterCount);
                }
                else if (text.Length >= 14 & isCnpj)
                {
                    editText.Text = CpfCnpjMaskViewModel.MaskCnpj(text, e.BeforeCount, e.AfterCount);
                }
                else
                {
                    editText.Text = StringUtils.RemoveAllExceptNumbers(text);
                }

                editText.TextChanged += DefaultTextChanged;

                editText.SetSelection(customerCpfCnpjText.Text.Length);
            }
        }

        /// <summary>
        /// Focus shows the primary underline and blur restores the neutral one, which also clears a
        /// warning color set by EmptyFieldsWarning.
        /// </summary>
        void FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            EditText editText = (EditText)sender;

            if (e.HasFocus)
            {
                editText.SetUnderlineColor(ColorString.PRIMARY);
            }
            else
            {
                editText.SetUnderlineColor(ColorString.BLACK_54);
            }
        }

        /// <summary>
        /// Same detach, mask, reattach and caret-to-end pattern as the phone field, producing the
        /// "MM/AA" format.
        /// </summary>
        public void CardDueDateTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            creditCardDueDateText.TextChanged -= CardDueDateTextChanged;

            creditCardDueDateText.Text = DateMaskViewModel.Mask(e.Text.ToString(), e.BeforeCount, e.AfterCount);

            creditCardDueDateText.TextChanged += CardDueDateTextChanged;

            creditCardDueDateText.SetSelection(creditCardDueDateText.Text.Length);
        }

        /// <summary>
        /// A fresh model drops any picked customer's Id, so Procced will not reuse it. The name
        /// field is left untouched.
        /// </summary>
        public void ClearCustomerFields()
        {
            customerModel = new CustomerModel();

            customerEmailText.Enabled = true;
            customerMobilePhoneText.Enabled = true;

            TextViewUtils.Clear(customerEmailText);
            TextViewUtils.Clear(customerCpfCnpjText);
            TextViewUtils.Clear(customerMobilePhoneText);
        }

        /// <summary>
        /// Clears only the card fields; the customer and amount are kept.
        /// </summary>
        public void ClearFields()
        {
            TextViewUtils.Clear(creditCardNumberText);
            TextViewUtils.Clear(creditCardNameText);
            TextViewUtils.Clear(creditCardDueDateText);
            TextViewUtils.Clear(creditCardSecurityCodeText);
        }

        void RadioButtonCheckChange(object sender, Android.Widget.RadioGroup.CheckedChangeEventArgs e)
        {
            Keyboard.Hide(scrollView);
        }

        /// <summary>
        /// Allows at most 12 installments of at least 10 each. Example: 35 gives floor(3.5) = 3, so
        /// the options are 2 and 3 installments; 500 gives 50, capped at 12; 19.99 is below 20 and
        /// allows none.
        /// </summary>
        public void UpdateInstallmentSpinnerItems()
        {
            decimal minValueInstallment = 10;
            int maxQtdInstallment = 1;

            decimal value = DecimalUtils.ToDecimal(paymentValueText.Text);

            if (value >= 2 * minValueInstallment)
            {
                maxQtdInstallment = (int)(Math.Floor((value / minValueInstallment)));

                if (maxQtdInstallment > 12)
                {
                    maxQtdInstallment = 12;
                }
            }

            // With no room for two installments, the spinner is hidden and the installment radio
            // dimmed. A checked installment falls back to detached.
            if (maxQtdInstallment == 1)
            {
                installmentSpinner.SetVisible(false);
                installmentNotAllowedText.SetVisible(true);

                installmentRadio.Clickable = false;
                installmentRadio.Alpha = 0.24f;

                if (installmentRadio.Checked)
                {
                    detachedRadio.Checked = true;
                }

                return;
            }

            int minQtdInstallment = 2;
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            // The placeholder at position 0 is selected below, so the user has to pick a count
            // explicitly.
            keyValuePairs.Add("0", null);

            for (; minQtdInstallment <= maxQtdInstallment; minQtdInstallment++)
            {
                // Each entry shows the amount split evenly, e.g. 35 / 3 formatted as currency.
                decimal result = value / minQtdInstallment;
                keyValuePairs.Add(minQtdInstallment.ToString(), result.FormatWithCurrencySymbol());
            }

            installmentSpinnerAdapter = new SpinnerInstallmentAdapter(
                this,
                installmentSpinner,
                Resource.Layout.charge_now_spinner_item,
                Resource.Id.charge_type_spinner_item_text_view,
                keyValuePairs.ToArray()
            );

            installmentSpinner.Adapter = installmentSpinnerAdapter;
            installmentSpinner.SetSelection(0);

            installmentSpinner.SetVisible(true);
            installmentNotAllowedText.SetVisible(false);
            installmentRadio.Clickable = true;
            installmentRadio.Alpha = 1;
        }

        /// <summary>
        /// Only records the request. Android runs this before OnResume, where RetrieveFields acts
        /// on the flag.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok && data != null)
            {
                if (data.GetBooleanExtra("restoreInfos", false))
                {
                    restoreInformation = true;
                }
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnPause()
        {
            Keyboard.Hide(View);

            base.OnPause();
        }

        protected override void OnResume()
        {
            // Refills or clears the card fields, then re-enables continue for the next attempt.
            RetrieveFields();

            continueButtonClicked = false;

            base.OnResume();
        }

        /// <summary>
        /// Back first closes the search overlay. Only a second back closes the screen through
        /// CloseLocalActivity.
        /// </summary>
        public override void OnBackPressed()
        {
            if (searchCustomerView.IsVisible())
            {
                searchCustomerView.Hide();
            }
            else
            {
                CloseLocalActivity();
            }
        }

        /// <summary>
        /// The toolbar home button follows the same close-overlay-or-leave logic as back.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            OnBackPressed();
            base.OnHomeButtonClick();
        }

        /// <summary>
        /// The exit animation mirrors the entry animation chosen in OnCreate.
        /// </summary>
        public void CloseLocalActivity()
        {
            Finish();

            if (fromDashboard)
            {
                OverridePendingTransition(Resource.Animation.slide_right_in, Resource.Animation.slide_left_out);
            }
            else
            {
                OverridePendingTransition(Resource.Animation.slide_top_in, Resource.Animation.slide_top_in);
            }
        }

        /// <summary>
        /// Entry point for opening the screen. If activation can be requested, the activation
        /// screen opens instead and fromDashboard is not passed on.
        /// </summary>
        public static void Start(Activity activity, bool fromDashboard)
        {
            Intent intent;

            if (UserSharedSettings.CanRequestActivation)
            {
                intent = new Intent(activity, typeof(ActivationActivity));

                activity.StartActivity(intent);
            }
            else
            {
                intent = new Intent(activity, typeof(ChargeNowActivity));
                intent.PutExtra("fromDashboard", fromDashboard);

                activity.StartActivity(intent);
            }
        }
    }
}
