/*
 * A lock screen that asks the current user to sign in again, with a password or a fingerprint. The
 * password goes to the backend login with the stored email. A fingerprint is checked locally when
 * enabled; otherwise the activation wizard opens, and an Ok result from it enables fingerprints
 * and counts as success. AuthenticationSucceeded either closes the screen or moves startup to the
 * next step. Back must be pressed twice within five seconds to minimize the app.
 */
using System;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Managers.Fingerprint;
using Garmero.Droid.Utils.Fingerprint;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Activities;
using Humanizer.Localisation;

namespace Garmero.Droid.Views.Authentication.Reauthentication.Activities
{
    [Android.App.Activity(Theme = "@style/MyTheme.MaterialComponents.NoWindowTranslucentStatus")]
    public partial class AuthenticationActivity : BaseCompatActivity
    {
        /// <summary>
        /// Intent extra key; when true, AuthenticationSucceeded only closes this screen.
        /// </summary>
        public const string FROM_BASE_COMPAT_ACTIVITY_PARAM = "fromBaseCompatActivityParam";

        /// <summary>
        /// Armed by the first back press and cleared after five seconds or by the second press.
        /// </summary>
        private bool mCanMinimize;

        protected override int LayoutResource => Resource.Layout.activity_authentication;

        private LinearLayout mFingerprintLayout;

        private CrossEditText mPasswordEditText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            mPasswordEditText = base.FindViewById<CrossEditText>(Resource.Id.input_password);
            mPasswordEditText.OnActionGo = AuthenticateWithPassword;
            // Any edit clears the previous error message.
            mPasswordEditText.OnTextChanged = () => mPasswordEditText.ErrorMessage = null;

            mFingerprintLayout = FindViewById<LinearLayout>(Resource.Id.layout_fingerprint, new SafeOnClickListener(AuthenticateWithFingerprint));
            // The fingerprint option is hidden when the device can't use fingerprints.
            ViewVisibilityUtils.SetVisible(mFingerprintLayout, FingerprintUtils.CanUseFingerprint());
            
            ViewFinderUtils.FindViewById<Garmero.Droid.Components.TextViews.CustomTextView>(View, Resource.Id.tvForgotPassword, new SafeOnClickListener(() => ForgotPasswordActivity.Start(this)));

            ViewFinderUtils.FindViewById<CrossButton>(View, Resource.Id.crossBtnProceed, new SafeOnClickListener(AuthenticateWithPassword));
            ViewFinderUtils.FindViewById<CrossButton>(View, Resource.Id.crossBtnMinimize, new SafeOnClickListener(Leave));

            // An invalid key turns the fingerprint setting off, so the user has to go through
            // activation again. A valid key with the setting on opens the fingerprint prompt at
            // once.
            if (!CryptoObjectHelper.IsCurrentPrivateKeyValid())
            {
                UserSharedSettings.AuthenticationWithFingerprintEnabled = false;
            }
            else if (UserSharedSettings.AuthenticationWithFingerprintEnabled)
            {
                AuthenticateWithFingerprint();
            }

            // If reading or formatting the name throws, the error is reported and the greeting
            // falls back to "Olá".
            try
            {
                // Legal entities are greeted with the full name, and individuals with only the
                // first word of the name.
                if (SharedCustomerInfo.IsJuridica())
                {
                    TextViewUtils.SetTextViewText(View, Resource.Id.txvUserName, $"Olá, {SharedCustomerInfo.Name}");
                }
                else
                {
                    TextViewUtils.SetTextViewText(View, Resource.Id.txvUserName, $"Olá, {SharedCustomerInfo.Name.GetFirstWord()}");
                }
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e,"AuthenticationActivity.OnCreate", MobileAlertManager.ValidateParameters(UserSharedSettings.CommercialInfo));
                TextViewUtils.SetTextViewText(View,Resource.Id.txvUserName,"Olá");
            }
        }

        /// <summary>
        /// First press arms the flag and shows a hint; a second press within five seconds
        /// minimizes. For example, presses at 0 s and 3 s minimize, but presses at 0 s and 6 s only
        /// show the hint twice.
        /// </summary>
        public override void OnBackPressed()
        {
            if (mCanMinimize)
            {
                MinimizeApp();
                mCanMinimize = false;
            }
            else
            {
                mCanMinimize = true;
                ActionUtils.RunAfter(() => mCanMinimize = false, TimeSpan.FromSeconds(5));
                
                CustomToast.Create("Pressione novamente para minimizar o aplicativo");
            }
        }

        private async void AuthenticateWithPassword()
        {
            // A blank or whitespace-only password shows an error without calling the backend.
            if (mPasswordEditText.Text.IsNullOrWhiteSpace())
            {
                mPasswordEditText.ErrorMessage = "É necessário informar a senha de acesso";
                return;
            }

            var loading =
                FullScreenCrossLoading.Create(this, "Validando\nsenha de acesso");

            // Checks the typed password against the stored email of the current user.
            var responseLogin =
                await ApiUserActions.Login(SharedCurrentUser.Email, mPasswordEditText.Text);

            loading.Dismiss();

            if (responseLogin.ResponseRequest)
            {
                AuthenticationSucceeded();
                FingerprintTracker.AuthenticatedWithPassword();
            }
            else
            {
                mPasswordEditText.ErrorMessage = "Senha incorreta, tente novamente";
            }
        }

        private void AuthenticateWithFingerprint()
        {
            RunOnUiThread(async () =>
            {
                // With fingerprints disabled, a tap starts the activation wizard instead of a
                // prompt.
                if (UserSharedSettings.AuthenticationWithFingerprintEnabled)
                {
                    FingerprintTracker.AuthenticateWithFingerprintClick();
                    var fingerprintManager = new Managers.Fingerprint.FingerprintManager(this, "Confirme sua digital")
                    {
                        CancelTitle = "Usar senha"
                    };

                    var authenticated = await fingerprintManager.Authenticate();
                    // A failed or cancelled fingerprint does nothing further, so the user can
                    // still use the password.
                    if (authenticated)
                    {
                        AuthenticationSucceeded();
                        FingerprintTracker.AuthenticatedWithFingerprint();
                    }
                }
                else
                {
                    FingerprintTracker.ActivateFingerprintClick();
                    FingerprintActivationHostActivity.Start(this);
                }
            });
        }

        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only an Ok result from the activation wizard is handled; it enables fingerprints and
            // unlocks.
            if (resultCode == Android.App.Result.Ok)
            {
                if (requestCode == FingerprintActivationHostActivity.REQUEST_CODE)
                {
                    UserSharedSettings.AuthenticationWithFingerprintEnabled = true;
                    FingerprintTracker.FingerprintActivated();
                    AuthenticationSucceeded();
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Visibility is rechecked on each return, because fingerprint availability can change
            // while the screen is in the background.
            mFingerprintLayout?.SetVisible(FingerprintUtils.CanUseFingerprint());
        }

        /// <summary>
        /// Opened over another screen it only closes; opened at start it goes on to the next step.
        /// </summary>
        private void AuthenticationSucceeded()
        {
            if (Intent.GetBooleanExtra(FROM_BASE_COMPAT_ACTIVITY_PARAM, false))
                Finish();
            else
                InitializationManager.StartNextStep(this, InitializationStep.AUTHENTICATION);
        }

        /// <summary>
        /// Minimizes at once, unlike the back button's two-press rule.
        /// </summary>
        private void Leave()
        {
            MinimizeApp();
        }
    }
}
