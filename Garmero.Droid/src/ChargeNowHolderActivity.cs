/*
 * Collects and edits the billing details of a credit card's holder before a charge, then passes
 * the payment, card and customer on to ChargeNowSummaryActivity as JSON extras. OnCreate reads the
 * same three models from the launching intent, copies the customer into the card's HolderInfo, and
 * fills the form through RetrieveFields. Each edit flows back into HolderInfo through the shared
 * OnTextChanged handler. That handler also masks the CPF/CNPJ, phone and postal code fields, and
 * looks up the address once the postal code is complete. Leaving through back or home returns
 * Result.Ok with a restoreInfos flag.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Newtonsoft.Json;

namespace Garmero.Droid
{
    /// <summary>
    /// The layout resizes when the soft keyboard opens, and the keyboard stays hidden when the
    /// screen is entered.
    /// </summary>
    [Activity(
        Label = "",
        Theme = "@style/MyTheme.NoWindowTranslucentStatus",
        Icon = "@drawable/icon_garmero",
        WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden,
        ScreenOrientation = ScreenOrientation.Unspecified)]
    public class ChargeNowHolderActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_charge_now_holder;

        Button btnContinue;
        SwitchCompat customerIsCreditCardHolderButton;
        EditText holderNameText;
        EditText holderEmailText;
        EditText holderCpfCnpjText;
        EditText holderPostalCodeText;
        EditText holderMobilePhoneText;
        EditText holderAddressText;
        EditText holderAddressNumberText;
        EditText holderAddressComplementText;
        EditText holderAddressProvinceText;
        CitySearchView citySearchView;

        /// <summary>
        /// Deserialized in OnCreate. The form edits creditCard.HolderInfo, customer is the source
        /// copied into it, and payment is only passed along.
        /// </summary>
        private CreditCardModel creditCard;
        private PaymentModel payment;
        private CustomerModel customer;

        /// <summary>
        /// Guards Continue against double taps. It is set on each tap and cleared when validation
        /// fails, when offline, and in OnResume, so returning from the summary screen enables the
        /// button again.
        /// </summary>
        bool continueButtonClicked;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.BlockScreenshot();
            this.OverridePendingTransition(Resource.Animation.Nothing, Resource.Animation.Nothing);

            SetToolbarTitle(Resource.String.text_new_payment);
            SetHomeActionContentDescription(GetString(Resource.String.description_navigate_up));

            btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
            btnContinue.Text = GetString(Resource.String.text_continue);

            customerIsCreditCardHolderButton = FindViewById<SwitchCompat>(Resource.Id.customerIsCreditCardHolderButton);
            customerIsCreditCardHolderButton.SetVisible(true);

            holderNameText = FindViewById<EditText>(Resource.Id.nameTextBox);
            holderEmailText = FindViewById<EditText>(Resource.Id.emailTextBox);
            holderCpfCnpjText = FindViewById<EditText>(Resource.Id.cpfCnpjTextBox);
            holderPostalCodeText = FindViewById<EditText>(Resource.Id.postalCodeTextBox);
            holderMobilePhoneText = FindViewById<EditText>(Resource.Id.mobilePhoneTextBox);
            holderAddressText = FindViewById<EditText>(Resource.Id.holderAddressText);
            holderAddressNumberText = FindViewById<EditText>(Resource.Id.holderAddressNumberText);
            holderAddressComplementText = FindViewById<EditText>(Resource.Id.holderAddressComplementText);
            holderAddressProvinceText = FindViewById<EditText>(Resource.Id.holderProvinceText);
            citySearchView = FindViewById<CitySearchView>(Resource.Id.citySearchView);
            
            
            // Each extra must hold JSON for its model, and creditCard must come back with a
            // non-null HolderInfo, because RetrieveFields dereferences it directly.
            creditCard = JsonConvert.DeserializeObject<CreditCardModel>(this.Intent.GetStringExtra("creditCard"));
            payment = JsonConvert.DeserializeObject<PaymentModel>(this.Intent.GetStringExtra("payment"));
            customer = JsonConvert.DeserializeObject<CustomerModel>(this.Intent.GetStringExtra("customer"));
            // Set before the CheckedChange handler below is attached, so it does not fire that
            // handler; the Clone on the next line does the initial copy instead.
            customerIsCreditCardHolderButton.Checked = true;

            ObjectUtils.Clone(customer, creditCard.HolderInfo);

            RetrieveFields();

            btnContinue.Click += (sender, e) =>
            {
                if (continueButtonClicked) return;
                
                continueButtonClicked = true;

                if (ConnectionUtils.IsNetworkAvailable())
                {
                    if (ValidateFields())
                    {
                        // During typing MobilePhone holds the masked field text. Only here, just
                        // before serializing, is it split into the area code and the rest of the
                        // number.
                        creditCard.HolderInfo.MobilePhoneDDD = MobilePhoneUtils.ExtractDDD(holderMobilePhoneText.Text);
                        creditCard.HolderInfo.MobilePhone = MobilePhoneUtils.ExtractNumberWithoutDDD(holderMobilePhoneText.Text);

                        Intent chargeNowSummaryActivity = new Intent(this, typeof(ChargeNowSummaryActivity));
                        
                        // Uses the same extra keys this activity reads in OnCreate.
                        chargeNowSummaryActivity.PutExtra("payment", JsonConvert.SerializeObject(payment));
                        chargeNowSummaryActivity.PutExtra("creditCard", JsonConvert.SerializeObject(creditCard));
                        chargeNowSummaryActivity.PutExtra("customer", JsonConvert.SerializeObject(customer));

                        StartActivity(chargeNowSummaryActivity);
                    }
                    else
                    {
                        // Validation failed, so the button is re-enabled and the user can correct
                        // the form and try again.
                        continueButtonClicked = false;
                    }
                }
                else
                {
                    CustomToast.Create(GetString(Resource.String.msg_without_connection), ToastLength.Long);
                    continueButtonClicked = false;
                }
            };

            // A picked city sets only City (its Id as a string) and State. The City check in
            // ValidateFields depends on this, because no text field holds the city.
            citySearchView.OnCitySelected = (cityModel) =>
            {
                creditCard.HolderInfo.City = cityModel.Id.ToString();
                creditCard.HolderInfo.State = cityModel.State;
            };

            // Checking copies the customer into the holder again, which overwrites manual edits.
            // Unchecking replaces the holder with a blank model. Either way the form is redrawn
            // from the model.
            customerIsCreditCardHolderButton.CheckedChange += (sender, e) =>
            {
                if (e.IsChecked)
                {
                    ObjectUtils.Clone(customer, creditCard.HolderInfo);
                }
                else
                {
                    creditCard.HolderInfo = new HolderInfoModel();
                }

                RetrieveFields();
            };
        }

        /// <summary>
        /// Writes HolderInfo into the form, masking CPF/CNPJ, phone and postal code. Listeners are
        /// removed first so these assignments do not run OnTextChanged, which would re-mask the
        /// text and could start an address lookup. Removing before re-adding also keeps each field
        /// at a single subscription.
        /// </summary>
        public void RetrieveFields()
        {
            RemoveTextChangedListener();

            holderNameText.Text = creditCard.HolderInfo.Name;
            holderCpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(creditCard.HolderInfo.CpfCnpj);
            holderEmailText.Text = creditCard.HolderInfo.Email;

            holderMobilePhoneText.Text = PhoneMaskViewModel.Mask(creditCard.HolderInfo.MobilePhone);
            holderPostalCodeText.Text = PostalCodeMaskViewModel.Mask(creditCard.HolderInfo.PostalCode);
            holderAddressText.Text = creditCard.HolderInfo.Address;
            holderAddressNumberText.Text = creditCard.HolderInfo.AddressNumber;
            holderAddressComplementText.Text = creditCard.HolderInfo.Complement;
            holderAddressProvinceText.Text = creditCard.HolderInfo.Province;

            citySearchView.SetSelectedCity(creditCard.HolderInfo.City);

            AddTextChangedListener();
        }

        /// <summary>
        /// Checks the fields in form order and returns false at the first failure, so only that
        /// field shows its error; an empty name stops the check before CPF/CNPJ. The CPF/CNPJ,
        /// email and postal code rules read the model, while the phone rule reads the field text.
        /// Complement and province are not checked.
        /// </summary>
        public bool ValidateFields()
        {
            if (!holderNameText.ValidateField()) return false;
            if (!holderCpfCnpjText.ValidateField(() => { return CpfCnpjValidator.Validate(creditCard.HolderInfo.CpfCnpj); })) return false;
            if (!holderEmailText.ValidateField(() => { return EmailValidator.Validate(creditCard.HolderInfo.Email); })) return false;
            if (!holderMobilePhoneText.ValidateField(() => { return MobilePhoneValidator.Validate(holderMobilePhoneText.Text); })) return false;
            if (!holderPostalCodeText.ValidateField(() => { return PostalCodeValidator.Validate(creditCard.HolderInfo.PostalCode); })) return false;
            if (!holderAddressText.ValidateField()) return false;
            if (!holderAddressNumberText.ValidateField()) return false;
            // The city has no EditText to flag, so a missing city is reported with a toast
            // instead.
            if (string.IsNullOrEmpty(creditCard.HolderInfo.City))
            {
                CustomToast.Create(GetString(Resource.String.message_invalid_billing_address));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills address, province and city from a postal code lookup. Only non-empty values from a
        /// successful response replace what is already there. Because the text listeners are
        /// attached, setting the address and province Text also runs OnTextChanged, which copies
        /// them into HolderInfo.
        /// </summary>
        public async Task SearchAddress(string postalCode)
        {
            if (!ConnectionUtils.IsNetworkAvailable())
            {
                CustomToast.Create(GetString(Resource.String.msg_without_connection), ToastLength.Long);
                return;
            }
            var generic = await ApiAddressActions.Get(postalCode);

            var postalCodeResponse = (PostalCodeSearchResponseModel)generic.ResponseGet;
            if (generic.ResponseRequest)
            {
                var postalCodeDestino = postalCodeResponse.PostalCode;
                if (postalCodeResponse.Success)
                {
                    if (!string.IsNullOrEmpty(postalCodeDestino.Address))
                    {
                        holderAddressText.Text = postalCodeResponse.PostalCode.Address;
                    }

                    if (!string.IsNullOrEmpty(postalCodeDestino.Province))
                    {
                        holderAddressProvinceText.Text = postalCodeResponse.PostalCode.Province;
                    }

                    if (!string.IsNullOrEmpty(postalCodeDestino.CityId))
                    {
                        // City and State go straight into the model. The city view is then updated
                        // to match, since it has no text listener.
                        creditCard.HolderInfo.City = postalCodeResponse.PostalCode.CityId;
                        creditCard.HolderInfo.State = postalCodeResponse.PostalCode.State;

                        citySearchView.SetSelectedCity(creditCard.HolderInfo.City);
                    }
                }
            }
        }

        /// <summary>
        /// A single handler serves all nine text fields and tells them apart by sender. Plain
        /// fields copy their text into HolderInfo unchanged. It is async void because the postal
        /// code branch awaits the address lookup.
        /// </summary>
        public async void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender == holderNameText)
            {
                creditCard.HolderInfo.Name = holderNameText.Text;
            }
            if (sender == holderEmailText)
            {
                creditCard.HolderInfo.Email = holderEmailText.Text;
            }
            if (sender == holderAddressText)
            {
                creditCard.HolderInfo.Address = holderAddressText.Text;
            }
            if (sender == holderAddressNumberText)
            {
                creditCard.HolderInfo.AddressNumber = holderAddressNumberText.Text;
            }
            if (sender == holderAddressComplementText)
            {
                creditCard.HolderInfo.Complement = holderAddressComplementText.Text;
            }
            if (sender == holderAddressProvinceText)
            {
                creditCard.HolderInfo.Province = holderAddressProvinceText.Text;
            }
            if (sender == holderCpfCnpjText)
            {
                // The handler detaches itself while it rewrites Text; otherwise the assignment
                // would re-enter this handler. The model keeps only the digits. The mask is
                // applied only when those digits pass as a CPF or as a CNPJ; otherwise the text
                // stays as typed.
                holderCpfCnpjText.TextChanged -= OnTextChanged;
                creditCard.HolderInfo.CpfCnpj = StringUtils.RemoveAllExceptNumbers(holderCpfCnpjText.Text);
                if (CpfValidator.Validate(creditCard.HolderInfo.CpfCnpj))
                {
                    holderCpfCnpjText.Text = CpfCnpjMaskViewModel.MaskCpf(creditCard.HolderInfo.CpfCnpj, e.BeforeCount, e.AfterCount);
                }
                if (CnpjValidator.Validate(creditCard.HolderInfo.CpfCnpj))
                {
                    holderCpfCnpjText.Text = CpfCnpjMaskViewModel.MaskCnpj(creditCard.HolderInfo.CpfCnpj, e.BeforeCount, e.AfterCount);
                }
                // Rewriting Text moves the cursor, so it is put back at the end.
                holderCpfCnpjText.SetSelection(holderCpfCnpjText.Text.Length);
                holderCpfCnpjText.TextChanged += OnTextChanged;
            }
            if (sender == holderMobilePhoneText)
            {
                holderMobilePhoneText.TextChanged -= OnTextChanged;
                // Same detach and re-attach pattern as for CPF/CNPJ. The masked text is stored in
                // MobilePhone and split into area code and number on Continue.
                holderMobilePhoneText.Text = PhoneMaskViewModel.Mask(holderMobilePhoneText.Text, e.BeforeCount, e.AfterCount);
                holderMobilePhoneText.TextChanged += OnTextChanged;
                holderMobilePhoneText.SetSelection(holderMobilePhoneText.Text.Length);
                creditCard.HolderInfo.MobilePhone = holderMobilePhoneText.Text;
            }
            if (sender == holderPostalCodeText)
            {
                holderPostalCodeText.TextChanged -= OnTextChanged;
                // The mask is applied to e.Text, the text after this change. The masked result is
                // stored as PostalCode, and that is the value PostalCodeValidator later checks.
                holderPostalCodeText.Text = PostalCodeMaskViewModel.Mask(e.Text.ToString(), e.BeforeCount, e.AfterCount);
                holderPostalCodeText.TextChanged += OnTextChanged;
                holderPostalCodeText.SetSelection(holderPostalCodeText.Text.Length);
                creditCard.HolderInfo.PostalCode = holderPostalCodeText.Text;

                // The lookup runs only when the masked text has exactly 9 characters. A progress
                // dialog stays up across the await and is passed to DialogUtils.DelayedDismiss
                // with 1500 once the lookup ends.
                if (holderPostalCodeText.Text.Length == 9)
                {
                    GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);
                    await SearchAddress(holderPostalCodeText.Text);
                    DialogUtils.DelayedDismiss(progressDialog, 1500);
                }
            }
        }

        public override void OnKeyboardClose()
        {
            // Closing the keyboard also closes an open city search, so its results do not stay on
            // screen without the keyboard.
            if (citySearchView.CitySearchVisible && citySearchView.Opened)
            {
                citySearchView.HideCitySearch();
            }

            base.OnKeyboardClose();
        }

        public override void OnHomeButtonClick()
        {
            // The result is set before the activity closes, so the caller receives restoreInfos on
            // this path and on back.
            SetRestoreInfos();
            this.CloseActivityToRight();
            base.OnHomeButtonClick();
        }

        public override void OnBackPressed()
        {
            SetRestoreInfos();
            this.CloseActivityToRight();
            base.OnBackPressed();
        }

        /// <summary>
        /// Sets Result.Ok with restoreInfos = true for the activity that started this one.
        /// </summary>
        public void SetRestoreInfos()
        {
            Intent backIntent = new Intent();
            backIntent.PutExtra("restoreInfos", true);
            SetResult(Result.Ok, backIntent);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Re-enables Continue when the user comes back from the summary screen.
            continueButtonClicked = false;
        }

        /// <summary>
        /// Must list the same fields as RemoveTextChangedListener. A field added to only one list
        /// would be left attached during RetrieveFields or subscribed twice, and then its handler
        /// would fire twice.
        /// </summary>
        void AddTextChangedListener()
        {
            holderNameText.TextChanged += OnTextChanged;
            holderCpfCnpjText.TextChanged += OnTextChanged;
            holderEmailText.TextChanged += OnTextChanged;
            holderMobilePhoneText.TextChanged += OnTextChanged;
            holderPostalCodeText.TextChanged += OnTextChanged;
            holderAddressText.TextChanged += OnTextChanged;
            holderAddressNumberText.TextChanged += OnTextChanged;
            holderAddressComplementText.TextChanged += OnTextChanged;
            holderAddressProvinceText.TextChanged += OnTextChanged;
        }

        void RemoveTextChangedListener()
        {
            holderNameText.TextChanged -= OnTextChanged;
            holderCpfCnpjText.TextChanged -= OnTextChanged;
            holderEmailText.TextChanged -= OnTextChanged;
            holderMobilePhoneText.TextChanged -= OnTextChanged;
            holderPostalCodeText.TextChanged -= OnTextChanged;
            holderAddressText.TextChanged -= OnTextChanged;
            holderAddressNumberText.TextChanged -= OnTextChanged;
            holderAddressComplementText.TextChanged -= OnTextChanged;
            holderAddressProvinceText.TextChanged -= OnTextChanged;
        }
    }
}
