/*
 * Collects a replacement delivery address for a card whose delivery failed, and checks it before
 * handing control back through the proceed callback. Once the view exists it finds the input
 * fields, wires one text-change handler to five of them and hooks the proceed button to
 * validation. A postal code that reaches full masked length triggers an address lookup, and any
 * non-empty values that come back fill the address, province and city. The callback passed to the
 * constructor runs only after every required field passes validation.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;

namespace Garmero.Droid.DeliveryFailed
{
    public class GarmeroCardDeliveryFailedAddressFormFragment : BaseFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_garmero_card_delivery_failed_address_form;

        private EditText mPostalCodeText;
        private EditText mAddressText;
        private EditText mAddressNumberText;
        private EditText mProvinceText;
        private EditText mComplementText;
        private CitySearchView mCitySearchView;

        /// <summary>
        /// Runs with this fragment when the form is valid. The parameterless constructor leaves it
        /// null.
        /// </summary>
        private readonly Action<Fragment> mOnProceed;

        /// <summary>
        /// For the system's recreation; the dialog replaces this step with a new one as its view is created.
        /// </summary>
        public GarmeroCardDeliveryFailedAddressFormFragment()
        {
        }

        public GarmeroCardDeliveryFailedAddressFormFragment(Action<Fragment> onProceed)
        {
            mOnProceed = onProceed;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mPostalCodeText = FindViewById<EditText>(Resource.Id.post_code);
            mAddressText = FindViewById<EditText>(Resource.Id.address);
            mAddressNumberText = FindViewById<EditText>(Resource.Id.address_number);
            mComplementText = FindViewById<EditText>(Resource.Id.complement);
            mProvinceText = FindViewById<EditText>(Resource.Id.province);
            mCitySearchView = FindViewById<CitySearchView>(Resource.Id.search);
            // The city search view draws its results into this frame, so it must be set before the
            // view is used.
            mCitySearchView.mainFrameLayout = FindViewById<FrameLayout>(Resource.Id.search_fram);
            mCitySearchView.OnCitySelected = (cityModel) =>
            {
            };

            // All five fields share one handler, but it only acts for the postal code field. Edits
            // to the other fields pass through it with no effect.
            mPostalCodeText.TextChanged += OnTextChanged;

            mAddressText.TextChanged += OnTextChanged;

            mAddressNumberText.TextChanged += OnTextChanged;

            mComplementText.TextChanged += OnTextChanged;

            mProvinceText.TextChanged += OnTextChanged;

            FindViewById<GarmeroButton>(Resource.Id.proceed).SetOnClickListener(() =>
            {
                // Validate stops at the first invalid field, so a click either proceeds or leaves
                // the user on the form.
                if (Validate())
                {
                    mOnProceed(this);
                }
            });
        }
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == mPostalCodeText)
            {
                // The mask is applied first, so the length check below sees the masked text.
                EditTextUtils.ApplyPostalCodeMask(mPostalCodeText, OnTextChanged, e);
                
                // The lookup starts only when the masked text is exactly 9 characters. Shorter or
                // longer input, including a partial code being deleted, does not trigger it.
                if (mPostalCodeText.Text.Length == 9)
                {
                    GarmeroMainThread.InvokeOnMainThreadAsync(() => SearchAddress(mPostalCodeText.Text));
                }
            }
        }

        /// <summary>
        /// Checks the fields in order: postal code (with its own validator), address, number,
        /// province, then city. It returns false at the first failure. The complement field is
        /// never checked, so it may stay empty.
        /// </summary>
        private bool Validate()
        {
            if (mPostalCodeText.IsInvalid(Activity, PostalCodeValidator.Validate))
            {
                return false;
            }

            if (mAddressText.IsInvalid(Activity))
            {
                return false;
            }

            if (mAddressNumberText.IsInvalid(Activity))
            {
                return false;
            }

            if (mProvinceText.IsInvalid(Activity))
            {
                return false;
            }

            if (mCitySearchView.ValidateField() == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A progress dialog shows while the lookup runs and is dismissed after the response,
        /// whatever the outcome.
        /// </summary>
        private async Task SearchAddress(string postalCode)
        {
            var progressDialog = GarmeroProgressDialog.Create(this);

            ApiGenericRequest request = await ApiAddressActions.Get(postalCode);

            // The cast happens before the success check. The response is only read once
            // ResponseRequest and Success are both true.
            var response = (PostalCodeSearchResponseModel)request.ResponseGet;

            if (request.ResponseRequest)
            {
                var postalCodeInformation = response.PostalCode;

                if (response.Success)
                {
                    // Each field is overwritten only when the lookup returns a non-empty value, so
                    // text the user typed survives partial results.
                    if (string.IsNullOrEmpty(postalCodeInformation.Address) == false)
                        mAddressText.Text = postalCodeInformation.Address;

                    if (string.IsNullOrEmpty(postalCodeInformation.Province) == false)
                        mProvinceText.Text = postalCodeInformation.Province;

                    if (string.IsNullOrEmpty(postalCodeInformation.CityId) == false)
                        mCitySearchView.SetSelectedCity(postalCodeInformation.CityId);
                }
            }
            
            progressDialog.TryDismiss();
        }

        public override bool OnBackPressed()
        {
            // If the city search view handles the back press itself, this returns false and the
            // base handling is skipped.
            if (mCitySearchView.OnBackPressedEvent())
                return false;

            return base.OnBackPressed();
        }
    }
}
