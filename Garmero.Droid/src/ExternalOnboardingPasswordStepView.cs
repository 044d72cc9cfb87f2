/*
 * Password step with a confirmation field and live validation. Any edit clears both errors, and a
 * warning appears only once the confirmation is at least as long as the password. On Proceed it
 * registers Data.Email with the typed password through LoginRegisterUtils and, on success, logs a
 * Facebook app event. The password is read from the field and not stored in Data.
 */
using System;
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.Authentication.Login.Activities;
using Garmero.Droid.Views.Authentication.Utils;
using Xamarin.Facebook;
using Xamarin.Facebook.AppEvents;

namespace Garmero.Droid
{
    public class ExternalOnboardingPasswordStepView : BaseExternalOnboardingStepView
    {
        private CrossEditText mPasswordText;
        private CrossEditText mPasswordConfirmationText;

        #region Construtores
        public ExternalOnboardingPasswordStepView(ExternalOnboardingHostActivity activity) 
            : base(activity, Resource.Layout.ExternalOnboardingPasswordStep)
        {
        }
        #endregion

        #region Funções Públicas
        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);
            mPasswordText = this.FindViewById<CrossEditText>(Resource.Id.passwordText);
            mPasswordConfirmationText = this.FindViewById<CrossEditText>(Resource.Id.passwordConfirmationText);
            // Editing the password never warns, so warnings come only from the confirmation field.
            mPasswordText.OnTextChanged = () =>
            {
                mPasswordText.ErrorMessage = null;
                mPasswordConfirmationText.ErrorMessage = null;
                OnDataChanged();
            };
            mPasswordConfirmationText.OnTextChanged = () =>
            {
                mPasswordText.ErrorMessage = null;
                mPasswordConfirmationText.ErrorMessage = null;
                // Example: password abcdefgh and confirmation abcdefgx reach length 8, the texts
                // differ, so the confirmation error shows. With password abc and confirmation abc,
                // the lengths match but the password is shorter than 8, so the password error
                // shows.
                if (mPasswordConfirmationText.Text.Length >= mPasswordText.Text.Length && !IsAbleToProceed())
                    NotAbleToProceedWarning();
                OnDataChanged();
            };
            mPasswordText.OnActionGo = () =>
            {
                // Go on the password field moves focus to the confirmation field instead of
                // proceeding.
                mPasswordConfirmationText.RequestFocus();
            };
            mPasswordConfirmationText.OnActionGo = () =>
            {
                OnProceedRequested();
            };
        }

        public override void FillFields()
        {
            // Outside debug mode both fields keep whatever text they already hold.
            if (App.DebugMode)
            {
                mPasswordText.Text = DebugSettings.LoginPassword;
                mPasswordConfirmationText.Text = DebugSettings.LoginPassword;
            }
        }

        public async override Task<bool> Proceed()
        {
            LoginRegisterUtils loginRegisterUtils = new LoginRegisterUtils(Activity);
            // The dialog is turned off because the next button's loading state shows progress
            // instead.
            loginRegisterUtils.ShowProgressDialog = false;
            SetNextButtonLoading(true);
            var result = await loginRegisterUtils.Register(Data.Email, mPasswordText.Text);
            SetNextButtonLoading(false);
            if (result)
            {
                // A failure to log the event is reported through MobileAlertManager and does not
                // change the registration result.
                try
                {
                    AppEventsLogger.NewLogger(Activity).LogEvent("LeadGarmero");
                }
                catch (Exception e)
                {
                    MobileAlertManager.Alert(e, "ExternalOnboardingPasswordStepView.Proceed", "Erro ao tentar logar evento no Facebook");
                }
            }
            return result;
        }

        public override bool IsAbleToProceed()
        {
            return HasAtLeastEightChars() && PasswordConfirmationIsCorrect();
        }

        public override void NotAbleToProceedWarning()
        {
            // The length error takes priority, so only one message shows at a time.
            if (!HasAtLeastEightChars())
                mPasswordText.ErrorMessage = "A senha deve ter no mínimo 8 caracteres.";
            else if (!PasswordConfirmationIsCorrect())
                mPasswordConfirmationText.ErrorMessage = "A confirmação da senha não confere.";
        }
        #endregion

        #region Funções Privadas

        private bool HasAtLeastEightChars()
        {
            return mPasswordText.Text.Length >= 8;
        }

        private bool PasswordConfirmationIsCorrect()
        {
            // This is an exact, case-sensitive string comparison.
            return mPasswordText.Text == mPasswordConfirmationText.Text;
        }
        #endregion
    }
}
