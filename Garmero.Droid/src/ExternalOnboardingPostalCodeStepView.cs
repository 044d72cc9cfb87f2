/*
 * Handles the postal-code step of the external onboarding. Each edit copies the field text into
 * the shared onboarding address. FillFields pre-fills the field from the revenue-service data when
 * no postal code has been entered yet. Proceed skips the address lookup when the entered digits
 * match the shared onboarding address. Otherwise it asks the API for the address, replaces the
 * whole address with the result and then saves the commercial info.
 */
using System;
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class ExternalOnboardingPostalCodeStepView : BaseExternalOnboardingStepView
    {
        private CrossEditText mPostalCodeText;

        public ExternalOnboardingPostalCodeStepView(ExternalOnboardingHostActivity activity) :
            base(activity, Resource.Layout.view_external_onboarding_postal_code)
        {
        }

        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);

            mPostalCodeText = FindViewById<CrossEditText>(Resource.Id.external_onboarding_postal_code_step_postal_code);

            mPostalCodeText.OnTextChanged = () =>
            {
                // Clears any earlier validation or lookup error as soon as the user types again.
                mPostalCodeText.ErrorMessage = null;
                // Stores the text as shown, possibly masked; Proceed compares digits only.
                Data.Address.PostalCode = mPostalCodeText.Text;
                OnDataChanged();
            };

            // The keyboard's Go action uses the same proceed path as the next button.
            mPostalCodeText.OnActionGo = () => { OnProceedRequested(); };
        }

        public override void FillFields()
        {
            // Pre-fills only when no postal code exists, so a value the user already entered is
            // never overwritten.
            if (ObjectUtils.IsNull(Data.Address.PostalCode) &&
                ObjectUtils.IsNotNull(Data.RevenueService) &&
                ObjectUtils.IsNotNull(Data.RevenueService.PostalCode))
            {
                Data.Address.PostalCode = Data.RevenueService.PostalCode;
            }

            mPostalCodeText.Text = PostalCodeMaskViewModel.Mask(Data.Address.PostalCode);
        }

        public override async Task<bool> Proceed()
        {
            // Non-digits are stripped on both sides, so a masked value such as "12345-678" matches
            // "12345678".
            var sharedPostalCode = SharedExternalOnboarding.Data.Address?.PostalCode.RemoveAllExceptNumbers();

            if (ObjectUtils.IsNotNull(sharedPostalCode) &&
                sharedPostalCode == Data.Address.PostalCode.RemoveAllExceptNumbers())
            {
                return true;
            }

            // The loading state is turned off in this method only on the failure path.
            SetNextButtonLoading(true);

            var apiRequest = await ApiAddressActions.Get(mPostalCodeText.Text);

            if (apiRequest.GetResponse(out PostalCodeSearchResponseModel response))
            {
                // Replaces the whole address, so any address fields the lookup does not return are
                // dropped.
                Data.Address = new AddressModel
                {
                    PostalCode = response.PostalCode.PostalCode,
                    CityId = Convert.ToInt32(response.PostalCode.CityId),
                    Uf = response.PostalCode.State,
                    CityName = response.PostalCode.CityName,
                    Address = response.PostalCode.Address,
                    Province = response.PostalCode.Province,
                };

                return await SaveCommercialInfo();
            }

            SetNextButtonLoading(false);
            mPostalCodeText.ErrorMessage = "O CEP informado é inválido.";

            return false;
        }

        public override bool IsAbleToProceed()
        {
            return PostalCodeValidator.Validate(mPostalCodeText.Text);
        }

        public override void NotAbleToProceedWarning()
        {
            mPostalCodeText.ErrorMessage = "É necessário informar um CEP válido.";
        }
    }
}
