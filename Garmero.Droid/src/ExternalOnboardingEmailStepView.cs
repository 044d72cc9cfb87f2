/*
 * Captures the email into Data.Email, validates its format with EmailValidator, and on Proceed
 * asks the API whether the address is already registered. Back presses can leave the onboarding
 * for the login screen, depending on whether the introduction can be shown.
 */
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Views.Authentication.Login.Activities;

namespace Garmero.Droid
{
    public class ExternalOnboardingEmailStepView : BaseExternalOnboardingStepView
    {
        private CrossEditText mEmailText;

        #region Construtores

        public ExternalOnboardingEmailStepView(ExternalOnboardingHostActivity activity) 
            : base(activity, Resource.Layout.ExternalOnboardingEmailStep)
        {
        }
        #endregion

        #region Funções Públicas
        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);
            mEmailText = this.FindViewById<CrossEditText>(Resource.Id.emailText);
            // Clearing the error on every edit removes an "in use" message as soon as the user
            // changes the address.
            mEmailText.OnTextChanged = () =>
            {
                mEmailText.ErrorMessage = null;
                Data.Email = mEmailText.Text;
                OnDataChanged();
            };
            mEmailText.OnActionGo = () =>
            {
                OnProceedRequested();
            };
        }

        public override void FillFields()
        {
            mEmailText.Text = Data.Email;
            // In debug mode a random email replaces the saved one on every fill.
            if (App.DebugMode)
            {
                mEmailText.Text = DebugSettings.GenerateRandomEmail();
            }
        }

        public async override Task<bool> Proceed()
        {
            SetNextButtonLoading(true);
            var validationResult = await ApiUserActions.ValidateEmailInUse(mEmailText.Text);
            SetNextButtonLoading(false);
            // There are three outcomes. A response with Success false shows the in-use error and
            // returns false. A response that can't be read shows the snackbar for that result and
            // returns ResponseRequest. A successful response also returns ResponseRequest.
            if (validationResult.GetResponse(out SuccessModel model))
            {
                if (!model.Success)
                {
                    mEmailText.ErrorMessage = "O email informado já está em uso.";
                    return false;
                }
            }
            else
            {
                GarmeroSnackbar.Show(Activity, validationResult);
            }
            return validationResult.ResponseRequest;
        }

        public override bool OnBackPressed()
        {
            // When CanShowExternalOnboardingIntruduction is false, back leaves the onboarding: it
            // closes downward if the screen was opened from login, and otherwise starts
            // LoginActivity with fromExternalOnboarding set. Both paths return false; with the
            // flag true the method returns true.
            if(!AppSharedSettings.CanShowExternalOnboardingIntruduction)
            {
                Activity.DisableOnBackPressMinimizeFor(300);
                if (Activity.IsFromLoginActivity())
                {
                    ActivityUtils.CloseActivityToDown(Activity);
                    return false;
                }
                LoginActivity.Start(Activity, BundleUtils.Create("fromExternalOnboarding", true));
                return false;
            }
            return true;
        }

        public override bool IsAbleToProceed() => EmailValidator.Validate(mEmailText.Text);

        public override void NotAbleToProceedWarning()
        {
            mEmailText.ErrorMessage = "É necessário informar um email válido.";
        }
        #endregion
    }
}
