/*
 * Collects and edits the payer's details for a payment dunning request. OnCreate reads the request
 * model from the launching intent and copies its customer info into the fields. Only after that
 * does it attach one shared text-change handler, which writes each edit back into the same model;
 * document, phone and postal code are stored as digits only. A complete postal code starts an
 * address lookup that fills address, province and city. The advance button validates the form,
 * then either opens the documentation step or runs a simulation and opens the summary.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views.InputMethods;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using System;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningRequestCustomerInfoActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 652;
        
        private GarmeroDisplayText mNameText;
        private GarmeroDisplayText mCpfCnpjText;
        private EditText mCpfCnpjEditText;
        private EditText mPrimaryPhoneText;
        private EditText mSecondaryPhoneText;
        private EditText mPostalCodeText;
        private EditText mAddressText;
        private EditText mAddressNumberText;
        private EditText mProvinceText;
        private EditText mDescription;
        private EditText mComplementText;
        
        private GarmeroButton mAdvanceButton;
        
        private CitySearchView mCitySearchView;
        
        /// <summary>
        /// The request being built across the dunning steps. It is read from the intent in
        /// OnCreate, changed by the field handlers and the city picker, and handed to whichever
        /// activity comes next.
        /// </summary>
        private PaymentDunningRequestModel mRequestModel;

        protected override int LayoutResource => Resource.Layout.activity_payment_dunning_request_payer_info;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.OpenFromTheLeft();
            this.SetToolbarTitle(Resource.String.payment_dunning_request_title);
            
            mRequestModel = this.Intent.GetModel<PaymentDunningRequestModel>();
            
            mNameText = this.FindViewById<GarmeroDisplayText>(Resource.Id.name_text);
            mCpfCnpjText = this.FindViewById<GarmeroDisplayText>(Resource.Id.cpf_cnpj_text);
            mCpfCnpjEditText = this.FindViewById<EditText>(Resource.Id.cpf_cnpj_editText);
            mPrimaryPhoneText = this.FindViewById<EditText>(Resource.Id.primary_phone_editText);
            mSecondaryPhoneText = this.FindViewById<EditText>(Resource.Id.secondary_phone_editText);
            mPostalCodeText = this.FindViewById<EditText>(Resource.Id.postalCode_editText);
            mAddressText = this.FindViewById<EditText>(Resource.Id.address_editText);
            mAddressNumberText = this.FindViewById<EditText>(Resource.Id.address_number_editText);
            mComplementText = this.FindViewById<EditText>(Resource.Id.complement_editText);
            mProvinceText = this.FindViewById<EditText>(Resource.Id.province_editText);
            mDescription = this.FindViewById<EditText>(Resource.Id.description_editText);
            
            mCitySearchView = this.FindViewById<CitySearchView>(Resource.Id.city_search_view);
            
            mAdvanceButton = this.FindViewById<GarmeroButton>(Resource.Id.advance_button);
            // Validation runs first, then the account setting sends the user to the documentation
            // step instead of simulating. A null simulation result ends the click without
            // navigating anywhere.
            mAdvanceButton.OnClick = async () =>
            {
                if (!this.IsFormValid())
                    return;

                if (UserSharedSettings.AccountConfig.PaymentDunningConfig.ShouldRequestDocumentation)
                {
                    PaymentDunningRequestDocumentationActivity.Start(this, mRequestModel);
                    return;
                }
                
                var paymentDunningSimulationModel = await PaymentDunningHelper.Simulate(this, mRequestModel);
                if (paymentDunningSimulationModel == null)
                    return;

                PaymentDunningRequestSummaryActivity.Start(this, mRequestModel, paymentDunningSimulationModel);
            };

            // City is stored as the picked model rather than as text, because it comes from the
            // search view and has no EditText handler.
            mCitySearchView.OnCitySelected = cityModel =>
            {
                mRequestModel.CustomerInfo.City = cityModel;
            };

            mComplementText.EditorAction += (s, e) =>
            {
                if (e.ActionId == ImeAction.Go)
                    mDescription.RequestFocus();
            };

            // This runs before the TextChanged subscriptions below, so filling the fields from the
            // model neither writes back into the model nor starts a postal code lookup.
            FillHolderInfo();

            SetOptionalFields();

            // One handler serves all nine fields and branches on sender. The name text and the
            // read-only document display are not subscribed.
            mCpfCnpjEditText.TextChanged += this.OnCnpjTextChanged;
            mPrimaryPhoneText.TextChanged += this.OnCnpjTextChanged;
            mSecondaryPhoneText.TextChanged += this.OnCnpjTextChanged;
            mPostalCodeText.TextChanged += this.OnCnpjTextChanged;
            mAddressText.TextChanged += this.OnCnpjTextChanged;
            mAddressNumberText.TextChanged += this.OnCnpjTextChanged;
            mComplementText.TextChanged += this.OnCnpjTextChanged;
            mProvinceText.TextChanged += this.OnCnpjTextChanged;
            mDescription.TextChanged += this.OnCnpjTextChanged;
        }

        /// <summary>
        /// Both fields marked optional here are also left unchecked by IsFormValid.
        /// </summary>
        private void SetOptionalFields()
        {
            EditTextUtils.AddOptionalMessageToHint(mSecondaryPhoneText);
            EditTextUtils.AddOptionalMessageToHint(mDescription);   
        }

        /// <summary>
        /// Chooses between editing and only showing the document number. A null or empty CpfCnpj
        /// shows the editable field, masked from that empty value, and hides the display text.
        /// Otherwise the masked number is shown read-only and the edit field's parent is hidden.
        /// IsFormValid later relies on this visibility to decide whether the document must be
        /// validated.
        /// </summary>
        private void FillHolderInfo()
        {
            mNameText.Text = mRequestModel.CustomerInfo.Name;

            if (string.IsNullOrEmpty(mRequestModel.CustomerInfo.CpfCnpj))
            {
                mCpfCnpjEditText.Text = CpfCnpjMaskViewModel.Mask(mRequestModel.CustomerInfo.CpfCnpj);
                
                mCpfCnpjEditText.SetParentVisible(true);
                mCpfCnpjText.SetVisible(false);
            }
            else
            {
                mCpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(mRequestModel.CustomerInfo.CpfCnpj);

                mCpfCnpjEditText.SetParentVisible(false);
                mCpfCnpjText.SetVisible(true);
            }

            mPrimaryPhoneText.Text = PhoneMaskViewModel.Mask(mRequestModel.CustomerInfo.PrimaryPhone);
            mSecondaryPhoneText.Text = PhoneMaskViewModel.Mask(mRequestModel.CustomerInfo.SecondaryPhone);
            mPostalCodeText.Text = PostalCodeMaskViewModel.Mask(mRequestModel.CustomerInfo.PostalCode);

            mAddressText.Text = mRequestModel.CustomerInfo.Address;
            
            mAddressNumberText.Text = mRequestModel.CustomerInfo.AddressNumber;

            mComplementText.Text = mRequestModel.CustomerInfo.Complement;

            mProvinceText.Text = mRequestModel.CustomerInfo.Province;

            mCitySearchView.SetSelectedCity(mRequestModel.CustomerInfo.City);
        }

        /// <summary>
        /// Each branch keeps the model in step with one field. Document, phone and postal code
        /// fields keep only their digits, so text "12-34" is stored as "1234". Address, number,
        /// province, complement and description are stored exactly as typed.
        /// </summary>
        private void OnCnpjTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender == mCpfCnpjEditText)
            {
                mRequestModel.CustomerInfo.CpfCnpj = mCpfCnpjEditText.Text.RemoveAllExceptNumbers();
                // The mask helper receives this same handler and the event args while it rewrites
                // the field's text from inside this TextChanged event.
                EditTextUtils.ApplyCpfCnpjMask(mCpfCnpjEditText, this.OnCnpjTextChanged, e);
            }

            if (sender == mPrimaryPhoneText)
            {
                mRequestModel.CustomerInfo.PrimaryPhone = mPrimaryPhoneText.Text.RemoveAllExceptNumbers();
                EditTextUtils.ApplyPhoneMask(mPrimaryPhoneText, this.OnCnpjTextChanged, e);
            }

            if (sender == mSecondaryPhoneText)
            {
                mRequestModel.CustomerInfo.SecondaryPhone = mSecondaryPhoneText.Text.RemoveAllExceptNumbers();
                EditTextUtils.ApplyPhoneMask(mSecondaryPhoneText, this.OnCnpjTextChanged, e);
            }

            if (sender == mPostalCodeText)
            {
                // Here the mask is applied before the digits are read, the reverse of the document
                // and phone branches.
                EditTextUtils.ApplyPostalCodeMask(mPostalCodeText, this.OnCnpjTextChanged, e);
                mRequestModel.CustomerInfo.PostalCode = mPostalCodeText.Text.RemoveAllExceptNumbers();
                
                // Nine characters of masked text is taken as a complete postal code. The lookup is
                // queued on the main thread without being awaited, so this handler returns at
                // once.
                if (mPostalCodeText.Text.Length == 9)
                {
                    GarmeroMainThread.InvokeOnMainThreadAsync(() => this.SearchAddress(mPostalCodeText.Text));
                }
            }
            
            if (sender == mAddressText)
            {
                mRequestModel.CustomerInfo.Address = mAddressText.Text;
            }

            if (sender == mAddressNumberText)
            {
                mRequestModel.CustomerInfo.AddressNumber = mAddressNumberText.Text;
            }

            if (sender == mProvinceText)
            {
                mRequestModel.CustomerInfo.Province = mProvinceText.Text;
            }
            
            if (sender == mComplementText)
            {
                mRequestModel.CustomerInfo.Complement = mComplementText.Text;
            }
            
            if (sender == mDescription)
            {
                mRequestModel.Description = mDescription.Text;
            }
        }

        /// <summary>
        /// Fields are checked in order and the method stops at the first invalid one, so each press
        /// raises one error at most. Secondary phone, complement and description are never checked.
        /// </summary>
        private bool IsFormValid()
        {
            // The last argument is true only while the read-only document display is hidden, that
            // is, when FillHolderInfo found no document and the user has to type one.
            if (EditTextValidator.IsInvalid(mCpfCnpjEditText, this, CpfCnpjValidator.Validate, !mCpfCnpjText.IsVisible()))
                return false;

            if (EditTextValidator.IsInvalid(mPrimaryPhoneText, this, true))
                return false;

            if (EditTextValidator.IsInvalid(mPostalCodeText, this, PostalCodeValidator.Validate, true))
                return false;
            
            if (EditTextValidator.IsInvalid(mAddressText, this, true))
                return false;
            
            if (EditTextValidator.IsInvalid(mAddressNumberText, this, true))
                return false;
            
            if (EditTextValidator.IsInvalid(mProvinceText, this, true))
                return false;

            return true;
        }

        /// <summary>
        /// Fills only the fields for which the lookup returns a non-empty value, so existing input
        /// survives partial results, and nothing changes when the request or the lookup fails.
        /// Setting the Text properties raises the field handlers, which is how address and province
        /// reach the model. The progress dialog is dismissed after either outcome.
        /// </summary>
        private async Task SearchAddress(string postalCode)
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);

            var apiGenericRequest = await ApiAddressActions.Get(postalCode);
            var apiRequestResponse = (PostalCodeSearchResponseModel)apiGenericRequest.ResponseGet;
            if (apiGenericRequest.ResponseRequest)
            { 
                var responseModel = apiRequestResponse.PostalCode;
                if (apiRequestResponse.Success)
                {
                    if (string.IsNullOrEmpty(responseModel.Address) == false)
                        mAddressText.Text = responseModel.Address;

                    if (string.IsNullOrEmpty(responseModel.Province) == false)
                        mProvinceText.Text = responseModel.Province;

                    if (string.IsNullOrEmpty(responseModel.CityId) == false)
                        mCitySearchView.SetSelectedCity(responseModel.CityId);
                }
            }
            
            DialogUtils.TryDismiss(progressDialog);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// The city search view gets the back press first. If it returns true, the activity stays
        /// open; otherwise the screen closes with the right-side transition without calling the
        /// base implementation.
        /// </summary>
        public override void OnBackPressed()
        {
            if (mCitySearchView.OnBackPressedEvent())
                return;

            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// The request model travels in the intent and is read back with GetModel in OnCreate; the
        /// result returns under REQUEST_CODE.
        /// </summary>
        public static void Start(Activity activity, PaymentDunningRequestModel dunningRequestModel)
        {
            var intent = new Intent(activity, typeof(PaymentDunningRequestCustomerInfoActivity));
            intent.PutModel(dunningRequestModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
