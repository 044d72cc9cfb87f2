/*
 * Address step of the external onboarding flow. Street, district, number and complement are edit
 * fields: each change writes straight into Data.Address, clears that field's error and reports
 * OnDataChanged. City, state and postal code are shown read-only. OnInitialize binds the views and
 * wires the callbacks, so FillFields, which relies on those views, can only run after it.
 * FillFields copies Data.Address into the views, IsAbleToProceed asks the model whether the
 * address is complete, NotAbleToProceedWarning marks the empty required fields, and Proceed saves
 * the commercial info.
 */
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;

namespace Garmero.Droid
{
    public class ExternalOnboardingAddressStepView : BaseExternalOnboardingStepView
    {
        /// <summary>
        /// Editable fields. Their handlers keep Data.Address in step with what the user types.
        /// </summary>
        private CrossEditText mAddressText, mAddressNumberText, mComplementText, mProvinceText;
        /// <summary>
        /// Display-only fields. FillFields sets them, and no handler writes them back.
        /// </summary>
        private CrossDisplayText mCityText, mPostalCodeText, mStateText;

        #region Construtores
        public ExternalOnboardingAddressStepView(ExternalOnboardingHostActivity activity) 
            : base(activity, Resource.Layout.ExternalOnboardingAddressStep)
        {
        }
        #endregion

        #region Funções Públicas
        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);
            mAddressText = this.FindViewById<CrossEditText>(Resource.Id.addressText);
            mProvinceText = this.FindViewById<CrossEditText>(Resource.Id.provinceText);
            mAddressNumberText = this.FindViewById<CrossEditText>(Resource.Id.address_number_text);
            mComplementText = this.FindViewById<CrossEditText>(Resource.Id.address_complement_text);
            mCityText = this.FindViewById<CrossDisplayText>(Resource.Id.cityText);
            mPostalCodeText = this.FindViewById<CrossDisplayText>(Resource.Id.postalCodeText);
            mStateText = this.FindViewById<CrossDisplayText>(Resource.Id.stateText);
            // Clearing ErrorMessage on each edit removes a warning set by NotAbleToProceedWarning
            // as soon as the user starts typing in that field.
            mAddressText.OnTextChanged = () =>
            {
                Data.Address.Address = mAddressText.Text;
                mAddressText.ErrorMessage = null;
                OnDataChanged();
            };
            mProvinceText.OnTextChanged = () =>
            {
                Data.Address.Province = mProvinceText.Text;
                mProvinceText.ErrorMessage = null;
                OnDataChanged();
            };
            mAddressNumberText.OnTextChanged = () =>
            {
                Data.Address.Number = mAddressNumberText.Text;
                mAddressNumberText.ErrorMessage = null;
                OnDataChanged();
            };
            // The complement is optional, so it has no error message to clear.
            mComplementText.OnTextChanged = () =>
            {
                Data.Address.Complement = mComplementText.Text;
                OnDataChanged();
            };
            // Keyboard "go" moves through street, district, number and complement, then proceeds.
            mAddressText.OnActionGo = () =>
            {
                mProvinceText.RequestFocus();
            };
            mProvinceText.OnActionGo = () =>
            {
                mAddressNumberText.RequestFocus();
            };
            mAddressNumberText.OnActionGo = () =>
            {
                mComplementText.RequestFocus();
            };
            mComplementText.OnActionGo = () =>
            {
                OnProceedRequested();
            };
        }

        public override void FillFields()
        {
            // Number and complement come from the revenue-service data only when both postal codes
            // match after stripping non-digits. For example, "01310-100" matches "01310100". They
            // never overwrite values already filled in.
            if (ObjectUtils.IsNotNull(Data.RevenueService) && StringUtils.RemoveAllExceptNumbers(Data.RevenueService.PostalCode) == StringUtils.RemoveAllExceptNumbers(Data.Address.PostalCode))
            {
                // An empty string counts as unfilled. A number the user cleared is therefore
                // refilled from revenue-service data the next time FillFields runs with matching
                // postal codes.
                if (StringUtils.IsNullOrEmpty(Data.Address.Number))
                    Data.Address.Number = Data.RevenueService.AddressNumber;
                if (StringUtils.IsNullOrEmpty(Data.Address.Complement))
                    Data.Address.Complement = Data.RevenueService.Complement;
            }
            // City, state and postal code are display-only and come straight from Data.Address.
            mAddressText.Text = Data.Address.Address ?? "";
            // The ?? "" fallback means a null model value shows as an empty field.
            mAddressNumberText.Text = Data.Address.Number ?? "";
            mComplementText.Text = Data.Address.Complement ?? "";
            mCityText.Text = Data.Address.CityName ?? "";
            mStateText.Text = Data.Address.Uf ?? "";
            mProvinceText.Text = Data.Address.Province ?? "";
            // The postal code is stored raw and only formatted for display, so the later
            // comparison with the revenue-service code strips non-digits first.
            mPostalCodeText.Text = PostalCodeMaskViewModel.Mask(Data.Address.PostalCode);
        }

        /// <summary>
        /// The step advances only if saving the commercial info succeeds.
        /// </summary>
        public async override Task<bool> Proceed()
        {
            // The awaited result of SaveCommercialInfo becomes the step's result, so a failed save
            // keeps the user on this step.
            return await SaveCommercialInfo();
        }

        public override bool IsAbleToProceed()
        {
            // This checks the model, not the view texts, so it sees whatever the text handlers
            // last wrote into Data.Address.
            return Data.IsAddressCompleted();
        }

        /// <summary>
        /// Every empty required field is flagged at once. Complement is never flagged.
        /// </summary>
        public override void NotAbleToProceedWarning()
        {
            // This checks the views' text rather than Data.Address. Each message stays until that
            // field's OnTextChanged handler clears it.
            if (StringUtils.IsNullOrEmpty(mAddressText.Text))
                mAddressText.ErrorMessage = "É necessário informar sua rua.";
            if (StringUtils.IsNullOrEmpty(mAddressNumberText.Text))
                mAddressNumberText.ErrorMessage = "É necessário informar o número.";
            if (StringUtils.IsNullOrEmpty(mProvinceText.Text))
                mProvinceText.ErrorMessage = "É necessário informar o seu bairro.";
        }
        #endregion
    }
}
