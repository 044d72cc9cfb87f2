/*
 * Collects the card holder's details for a card payment and passes the updated card to the summary
 * screen. OnCreate reads the card JSON and the charge's customer from the intent extras. While the
 * switch is on, it copies the customer into the card's HolderInfo, and FillFields writes that
 * model into the views. After that, each edit flows back into HolderInfo through OnTextChanged,
 * which also reformats CPF/CNPJ, phone and postal code; a complete postal code starts an address
 * lookup. Continue validates the form, splits the phone into area code and number, and starts the
 * summary screen with every incoming extra plus the re-serialized card. Back and home set a result
 * carrying restoreInfos before closing.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Newtonsoft.Json;

namespace Garmero.Droid
{
    /// <summary>
    /// Second step of paying a customer's charge by card: the card holder's details, prefilled
    /// from the customer while the switch says the customer is the holder. It uses the charge-now
    /// holder layout and passes everything it received on to CreditCardSummaryActivity.
    /// </summary>
    [Activity(
        Label = "",
        Theme = "@style/MyTheme.NoWindowTranslucentStatus",
        Icon = "@drawable/icon_garmero",
        WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden,
        ScreenOrientation = ScreenOrientation.Unspecified)]
    public class CreditCardHolderActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_charge_now_holder;

        private Button mContinueButton;
        private SwitchCompat mCustomerIsHolderSwitch;
        private EditText mNameText;
        private EditText mEmailText;
        private EditText mCpfCnpjText;
        private EditText mPostalCodeText;
        private EditText mMobilePhoneText;
        private EditText mAddressText;
        private EditText mAddressNumberText;
        private EditText mComplementText;
        private EditText mProvinceText;
        private CitySearchView mCitySearchView;

        /// <summary>
        /// Deserialized from the "creditCard" extra. Its HolderInfo is the model this screen edits
        /// and later sends on; FillFields reads it without a null check, so it must be present.
        /// </summary>
        private CreditCardModel mCreditCard;
        /// <summary>
        /// Never null after OnCreate. It is the source copied into HolderInfo whenever the switch
        /// is on.
        /// </summary>
        private CustomerModel mCustomer;
        /// <summary>
        /// Blocks a second start of the summary screen from repeated taps. It is set only after
        /// validation passes and cleared in OnResume, so returning from the summary allows another
        /// try.
        /// </summary>
        private bool mContinueClicked;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.BlockScreenshot();

            SetToolbarTitle(Resource.String.credit_card_payment);

            mContinueButton = FindViewById<Button>(Resource.Id.btnContinue);
            mCustomerIsHolderSwitch = FindViewById<SwitchCompat>(Resource.Id.customerIsCreditCardHolderButton);
            mCustomerIsHolderSwitch.SetVisible(true);
            mNameText = FindViewById<EditText>(Resource.Id.nameTextBox);
            mEmailText = FindViewById<EditText>(Resource.Id.emailTextBox);
            mCpfCnpjText = FindViewById<EditText>(Resource.Id.cpfCnpjTextBox);
            mPostalCodeText = FindViewById<EditText>(Resource.Id.postalCodeTextBox);
            mMobilePhoneText = FindViewById<EditText>(Resource.Id.mobilePhoneTextBox);
            mAddressText = FindViewById<EditText>(Resource.Id.holderAddressText);
            mAddressNumberText = FindViewById<EditText>(Resource.Id.holderAddressNumberText);
            mComplementText = FindViewById<EditText>(Resource.Id.holderAddressComplementText);
            mProvinceText = FindViewById<EditText>(Resource.Id.holderProvinceText);
            mCitySearchView = FindViewById<CitySearchView>(Resource.Id.citySearchView);

            // There is no fallback for this extra. The previous screen must always pass the card
            // as JSON under "creditCard".
            mCreditCard = JsonConvert.DeserializeObject<CreditCardModel>(Intent.GetStringExtra("creditCard"));
            // A missing or unparsable charge still gives an empty customer, so the clone below and
            // the switch handler always have a source.
            mCustomer = GetCustomer() ?? new CustomerModel();

            // The switch is set before its CheckedChange handler is attached, so the handler does
            // not run here. That is why the copy and fill are done explicitly on the next two
            // lines.
            mCustomerIsHolderSwitch.Checked = true;
            // Copies the customer's fields into the existing HolderInfo object (source first,
            // target second).
            ObjectUtils.Clone(mCustomer, mCreditCard.HolderInfo);
            // This first fill is also where the text listeners get attached for the first time.
            FillFields();

            mContinueButton.Click += (sender, e) => OpenSummary();

            // The city picker is not one of the EditTexts watched by OnTextChanged, so its
            // selection is written to the model here. State comes from the picked city.
            mCitySearchView.OnCitySelected = (cityModel) =>
            {
                mCreditCard.HolderInfo.City = cityModel.Id.ToString();
                mCreditCard.HolderInfo.State = cityModel.State;
            };

            // Turning the switch off starts an empty holder; turning it on again copies the
            // customer back.
            mCustomerIsHolderSwitch.CheckedChange += (sender, e) =>
            {
                if (e.IsChecked)
                    ObjectUtils.Clone(mCustomer, mCreditCard.HolderInfo);
                else
                    mCreditCard.HolderInfo = new HolderInfoModel();

                // The refill detaches the listeners while it writes, so showing the new holder
                // does not echo back into the model field by field.
                FillFields();
            };
        }

        /// <summary>
        /// The charge's customer comes from the installment when one was passed, else from the
        /// single charge.
        /// </summary>
        private CustomerModel GetCustomer()
        {
            // An installment extra takes precedence over a payment extra, the same rule the
            // summary screen uses.
            if (Intent.HasExtra("installment"))
                return JsonConvert.DeserializeObject<InstallmentModel>(Intent.GetStringExtra("installment"))?.GetCustomerModel();

            // With neither extra, or JSON that yields null, this returns null and OnCreate falls
            // back to an empty customer.
            return JsonConvert.DeserializeObject<PaymentModel>(Intent.GetStringExtra("payment"))?.Customer;
        }

        private void FillFields()
        {
            // Without detaching, each Text assignment below would run OnTextChanged: it would
            // re-mask the value and, for a complete postal code, start an address lookup while the
            // form is being filled.
            RemoveTextChangedListener();

            var holder = mCreditCard.HolderInfo;
            mNameText.Text = holder.Name;
            // The model keeps CPF/CNPJ and postal code as stored values; only the views show them
            // masked.
            mCpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(holder.CpfCnpj);
            mEmailText.Text = holder.Email;
            mMobilePhoneText.Text = PhoneMaskViewModel.Mask(holder.MobilePhone);
            mPostalCodeText.Text = PostalCodeMaskViewModel.Mask(holder.PostalCode);
            mAddressText.Text = holder.Address;
            mAddressNumberText.Text = holder.AddressNumber;
            mComplementText.Text = holder.Complement;
            mProvinceText.Text = holder.Province;
            // HolderInfo.City holds a city id, as written by the picker and the postal code
            // lookup.
            mCitySearchView.SetSelectedCity(holder.City);

            AddTextChangedListener();
        }

        private void OpenSummary()
        {
            // A repeated tap after a successful start is ignored until OnResume clears the flag.
            if (mContinueClicked) return;

            if (!ConnectionUtils.IsNetworkAvailable())
            {
                CustomToast.Create(GetString(Resource.String.msg_without_connection), ToastLength.Long);
                return;
            }

            // The flag is set only after this check, so a failed validation leaves the button
            // usable.
            if (!ValidateFields()) return;

            mContinueClicked = true;

            // The phone is held in masked form. Here the text box value is split so the area code
            // and the remaining number are stored in separate fields.
            mCreditCard.HolderInfo.MobilePhoneDDD = MobilePhoneUtils.ExtractDDD(mMobilePhoneText.Text);
            mCreditCard.HolderInfo.MobilePhone = MobilePhoneUtils.ExtractNumberWithoutDDD(mMobilePhoneText.Text);

            var summary = new Intent(this, typeof(CreditCardSummaryActivity));
            // Forwards every original extra, including "payment" or "installment", which the
            // summary reads. The "creditCard" extra is then overwritten with the edited card.
            summary.PutExtras(Intent.Extras ?? new Bundle());
            summary.PutExtra("creditCard", JsonConvert.SerializeObject(mCreditCard));
            StartActivityForResult(summary, 0);
        }

        private bool ValidateFields()
        {
            var holder = mCreditCard.HolderInfo;

            // Checks run in form order and stop at the first failure, so only one field reports an
            // error at a time.
            if (!mNameText.ValidateField()) return false;
            // CPF/CNPJ, e-mail and postal code are validated from the model. The phone is
            // validated from the view's masked text.
            if (!mCpfCnpjText.ValidateField(() => CpfCnpjValidator.Validate(holder.CpfCnpj))) return false;
            if (!mEmailText.ValidateField(() => EmailValidator.Validate(holder.Email))) return false;
            if (!mMobilePhoneText.ValidateField(() => MobilePhoneValidator.Validate(mMobilePhoneText.Text))) return false;
            if (!mPostalCodeText.ValidateField(() => PostalCodeValidator.Validate(holder.PostalCode))) return false;
            if (!mAddressText.ValidateField()) return false;
            if (!mAddressNumberText.ValidateField()) return false;
            // The city is not an EditText, so a missing city is reported with a toast instead of a
            // field error.
            if (string.IsNullOrEmpty(holder.City))
            {
                CustomToast.Create(GetString(Resource.String.message_invalid_billing_address));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills address, province and city from the postal code, leaving the other fields as
        /// typed.
        /// </summary>
        private async Task SearchAddress(string postalCode)
        {
            var response = await ApiAddressActions.Get(postalCode);

            // A failed request, an unexpected response type or an unsuccessful search all leave
            // the form as typed, without a message.
            if (!response.ResponseRequest || !(response.ResponseGet is PostalCodeSearchResponseModel result) || !result.Success)
                return;

            // The listeners are attached at this point, so these assignments run OnTextChanged,
            // which copies the values into HolderInfo. Only non-empty results overwrite what was
            // typed.
            if (!string.IsNullOrEmpty(result.PostalCode.Address))
                mAddressText.Text = result.PostalCode.Address;

            if (!string.IsNullOrEmpty(result.PostalCode.Province))
                mProvinceText.Text = result.PostalCode.Province;

            if (!string.IsNullOrEmpty(result.PostalCode.CityId))
            {
                // The city picker is not watched by OnTextChanged, so the model and the picker are
                // both updated here directly.
                mCreditCard.HolderInfo.City = result.PostalCode.CityId;
                mCreditCard.HolderInfo.State = result.PostalCode.State;
                mCitySearchView.SetSelectedCity(mCreditCard.HolderInfo.City);
            }
        }

        /// <summary>
        /// Shared handler for all nine watched EditTexts. The sender decides which HolderInfo
        /// property is updated; plain fields are copied as they are.
        /// </summary>
        private async void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var holder = mCreditCard.HolderInfo;

            if (sender == mNameText) holder.Name = mNameText.Text;
            if (sender == mEmailText) holder.Email = mEmailText.Text;
            if (sender == mAddressText) holder.Address = mAddressText.Text;
            if (sender == mAddressNumberText) holder.AddressNumber = mAddressNumberText.Text;
            if (sender == mComplementText) holder.Complement = mComplementText.Text;
            if (sender == mProvinceText) holder.Province = mProvinceText.Text;

            if (sender == mCpfCnpjText)
            {
                // The handler is detached before Text is rewritten; otherwise the masked
                // assignment would re-enter this handler.
                mCpfCnpjText.TextChanged -= OnTextChanged;
                // The model keeps digits only, whatever mask characters the box shows.
                holder.CpfCnpj = StringUtils.RemoveAllExceptNumbers(mCpfCnpjText.Text);
                // Masking is applied only once the digits form a valid CPF or CNPJ; otherwise the
                // text stays as typed. Both checks run, so if both pass, the CNPJ mask is the one
                // left.
                if (CpfValidator.Validate(holder.CpfCnpj))
                    mCpfCnpjText.Text = CpfCnpjMaskViewModel.MaskCpf(holder.CpfCnpj, e.BeforeCount, e.AfterCount);
                if (CnpjValidator.Validate(holder.CpfCnpj))
                    mCpfCnpjText.Text = CpfCnpjMaskViewModel.MaskCnpj(holder.CpfCnpj, e.BeforeCount, e.AfterCount);
                // Replacing Text moves the cursor, so it is put back at the end.
                mCpfCnpjText.SetSelection(mCpfCnpjText.Text.Length);
                mCpfCnpjText.TextChanged += OnTextChanged;
            }

            if (sender == mMobilePhoneText)
            {
                mMobilePhoneText.TextChanged -= OnTextChanged;
                mMobilePhoneText.Text = PhoneMaskViewModel.Mask(mMobilePhoneText.Text, e.BeforeCount, e.AfterCount);
                mMobilePhoneText.TextChanged += OnTextChanged;
                mMobilePhoneText.SetSelection(mMobilePhoneText.Text.Length);
                // The phone is stored masked here; OpenSummary does the split into area code and
                // number.
                holder.MobilePhone = mMobilePhoneText.Text;
            }

            if (sender == mPostalCodeText)
            {
                mPostalCodeText.TextChanged -= OnTextChanged;
                mPostalCodeText.Text = PostalCodeMaskViewModel.Mask(mPostalCodeText.Text, e.BeforeCount, e.AfterCount);
                mPostalCodeText.TextChanged += OnTextChanged;
                mPostalCodeText.SetSelection(mPostalCodeText.Text.Length);
                // The postal code is also stored masked, and that masked text is what
                // SearchAddress sends.
                holder.PostalCode = mPostalCodeText.Text;

                // A complete masked postal code (8 digits and the separator) triggers the lookup.
                if (mPostalCodeText.Text.Length == 9 && ConnectionUtils.IsNetworkAvailable())
                {
                    // The dialog covers the lookup and is dismissed once the await returns,
                    // whatever the outcome.
                    var progressDialog = GarmeroProgressDialog.Create(this);
                    await SearchAddress(mPostalCodeText.Text);
                    DialogUtils.TryDismiss(progressDialog);
                }
            }
        }

        public override void OnKeyboardClose()
        {
            // The city search is hidden only when it is both visible and opened.
            if (mCitySearchView.CitySearchVisible && mCitySearchView.Opened)
            {
                mCitySearchView.HideCitySearch();
            }

            base.OnKeyboardClose();
        }

        public override void OnHomeButtonClick()
        {
            // The result must be set before the screen closes so the card screen receives
            // restoreInfos.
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
        /// Tells the card screen to keep the typed card when this screen is left by back or home.
        /// </summary>
        private void SetRestoreInfos()
        {
            var backIntent = new Intent();
            backIntent.PutExtra("restoreInfos", true);
            SetResult(Result.Ok, backIntent);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Re-enables Continue when the user comes back, for example from the summary screen.
            mContinueClicked = false;
        }

        private void AddTextChangedListener()
        {
            // This list must match the one in RemoveTextChangedListener, or a field would be
            // subscribed twice or never detached.
            foreach (var editText in new[] { mNameText, mCpfCnpjText, mEmailText, mMobilePhoneText, mPostalCodeText, mAddressText, mAddressNumberText, mComplementText, mProvinceText })
                editText.TextChanged += OnTextChanged;
        }

        private void RemoveTextChangedListener()
        {
            foreach (var editText in new[] { mNameText, mCpfCnpjText, mEmailText, mMobilePhoneText, mPostalCodeText, mAddressText, mAddressNumberText, mComplementText, mProvinceText })
                editText.TextChanged -= OnTextChanged;
        }
    }
}
