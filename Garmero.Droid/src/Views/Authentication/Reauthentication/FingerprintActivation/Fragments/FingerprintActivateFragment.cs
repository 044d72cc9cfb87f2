/*
 * Second wizard step: the user types the password, which the backend checks with the stored email,
 * and then confirms a fingerprint. Only when both succeed does the host move to the next page. The
 * proceed button is enabled only while the field has text.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Managers.Fingerprint;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Interfaces;

namespace Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Fragments
{
    public class FingerprintActivateFragment : BaseFingerprintActivationStepFragment
    {
        private CrossEditText mPasswordEditText;

        private CrossButton mProceedButton;

        bool mLoginAuthenticated = false;

        protected override int LayoutResource => Resource.Layout.fragment_fingerprint_activate;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewFinderUtils.FindViewById<CustomTextView>(View, Resource.Id.tvForgotPassword, new SafeOnClickListener(() => ForgotPasswordActivity.Start(BaseActivity)));
            mProceedButton = ViewFinderUtils.FindViewById<CrossButton>(View, Resource.Id.crossBtnProceed, new SafeOnClickListener(Proceed));
            // Starts disabled because the password field is empty.
            ViewUtils.SetDisabledWithAlpha(mProceedButton);

            mPasswordEditText = FindViewById<CrossEditText>(Resource.Id.input_password);

            mPasswordEditText.OnActionGo = Proceed;
            mPasswordEditText.OnTextChanged = () =>
            {
                // Any character enables the button, including spaces, but Proceed still rejects
                // whitespace-only input.
                if (mPasswordEditText.Text.Length > 0)
                {
                    ViewUtils.SetEnabledWithAlpha(mProceedButton);
                }
                else
                {
                    ViewUtils.SetDisabledWithAlpha(mProceedButton);
                }

                mPasswordEditText.ErrorMessage = null;
            };
        }

        private async void Proceed()
        {
            if (mPasswordEditText.Text.IsNullOrWhiteSpace())
            {
                mPasswordEditText.ErrorMessage = "É necessário informar a senha de acesso";
                return;
            }

            FullScreenCrossLoading loading = FullScreenCrossLoading.Create(BaseActivity, "Validando\nsenha de acesso");

            var responseLogin =
                await ApiUserActions.Login(SharedCurrentUser.Email, mPasswordEditText.Text);

            loading.Dismiss();

            // A correct password leads to the fingerprint prompt. A failed prompt keeps the user
            // on this step and sends an alert.
            if (responseLogin.ResponseRequest)
            {
                var fingerprintManager = new Managers.Fingerprint.FingerprintManager(BaseActivity, "Confirme sua digital");
                if (await fingerprintManager.Authenticate())
                {
                    StepHost.OnProceedRequested();
                }
                else
                {
                    MobileAlertManager.Alert("FingerprintActivateFragment", "Authentication Failed");
                }
            }
            else
            {
                mPasswordEditText.ErrorMessage = "Senha incorreta, tente novamente";
            }
        }
    }
}
