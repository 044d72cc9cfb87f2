/*
 * Name step. It mirrors the field into Data.Name, lets Go request proceed, requires a non-empty
 * name and saves the commercial info on proceed.
 */
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;

namespace Garmero.Droid
{
    public class ExternalOnboardingNameStepView : BaseExternalOnboardingStepView
    {
        private CrossEditText mNameText;

        public ExternalOnboardingNameStepView(ExternalOnboardingHostActivity activity)
            : base(activity, Resource.Layout.external_onboarding_name_step_view)
        {
        }

        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);

            mNameText = FindViewById<CrossEditText>(Resource.Id.name_text);
            mNameText.OnTextChanged = () =>
            {
                mNameText.ErrorMessage = null;

                Data.Name = mNameText.Text;
                OnDataChanged();
            };
            mNameText.OnActionGo = () =>
            {
                OnProceedRequested();
            };
        }

        public override void FillFields()
        {
            // Data.Name may already hold the company name set by the CNPJ step when the lookup
            // returned exactly one name.
            mNameText.Text = Data.Name;
        }

        public override async Task<bool> Proceed()
        {
            return await SaveCommercialInfo();
        }

        public override bool IsAbleToProceed()
        {
            return StringUtils.IsNullOrEmpty(mNameText.Text) == false;
        }

        public override void NotAbleToProceedWarning()
        {
            mNameText.ErrorMessage = "É necessário informar seu nome completo.";
        }
    }
}
