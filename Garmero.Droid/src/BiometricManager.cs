/*
 * Runs a biometric check with AndroidX BiometricPrompt and reports the outcome through success and
 * cancel actions set beforehand. Authenticate first asks BiometricManager.CanAuthenticate. The
 * prompt is shown only for BiometricSuccess, and only when FingerprintUtils.HasCredentials is
 * true. This object is the prompt's callback, so results arrive in the overridden authentication
 * methods, which forward them to the stored actions.
 */
using Android.OS;
using AndroidX.Biometric;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Fingerprint;
using System;

namespace Garmero.Droid
{
    /// <summary>
    /// Wraps BiometricPrompt; an error invokes the cancel action. A failed attempt (a finger not
    /// recognized) invokes nothing, since the prompt stays open for another try.
    /// </summary>
    public class BiometricManager : BiometricPrompt.AuthenticationCallback
    {
        private readonly FragmentActivity mAppCompatActivity;
        private readonly AndroidX.Biometric.BiometricManager mBiometricManager;
        private readonly CancellationSignal mCancellationSignal;
        private readonly string mTitle;
        private readonly string mSubtitle;
        /// <summary>
        /// Set through SetOnSuccessAction and SetOnCancelAction before Authenticate; if left null,
        /// the matching outcome invokes nothing.
        /// </summary>
        private Action mOnSuccess;
        private Action mOnCancel;

        public BiometricManager(FragmentActivity appCompatActivity, string title, string subTitle = null)
        {
            mAppCompatActivity = appCompatActivity;
            mBiometricManager = AndroidX.Biometric.BiometricManager.From(mAppCompatActivity);
            mCancellationSignal = new CancellationSignal();
            mTitle = title;
            mSubtitle = subTitle;
        }

        public override void OnAuthenticationSucceeded(BiometricPrompt.AuthenticationResult result)
        {
            base.OnAuthenticationSucceeded(result);
            // BiometricPrompt delivers this on the single-thread executor created in
            // AuthenticateUser, so the action runs off the main thread unless it switches threads
            // itself.
            mOnSuccess?.Invoke();
        }

        public override void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errString)
        {
            base.OnAuthenticationError(errorCode, errString);
            // BiometricPrompt also reports a press of the negative Cancel button as an error, so
            // that press reaches mOnCancel as well.
            mOnCancel?.Invoke();
        }

        public override void OnAuthenticationFailed()
        {
            base.OnAuthenticationFailed();
        }

        public void Authenticate()
        {
            var mBiometricAvailability = mBiometricManager.CanAuthenticate();

            // Only two results are handled here. Any other code shows nothing to the user and only
            // reaches the alert below.
            switch (mBiometricAvailability)
            {
                case AndroidX.Biometric.BiometricManager.BiometricSuccess:
                    AuthenticateUser();
                    break;

                case AndroidX.Biometric.BiometricManager.BiometricErrorHwUnavailable:
                    // INDEFINITE length keeps the snackbar on screen until it is dismissed.
                    Components.SnackBar.GarmeroSnackbar.Build(mAppCompatActivity)
                        .WithText("A biometria não está disponível no momento, tente novamente mais tarde.")
                        .WithLength(Components.SnackBar.GarmeroSnackbarLength.INDEFINITE)
                        .WithActionText(Resource.String.biometric_error_enroll)
                        .Show();

                    mCancellationSignal.Cancel();
                    break;
            }

            if (mBiometricAvailability != AndroidX.Biometric.BiometricManager.BiometricSuccess)
            {
                // Every result other than success is logged, including the hardware-unavailable
                // case that already showed a snackbar.
                MobileAlertManager.Alert("BiometricManager.Authenticate", $"Não foi possível autenticar usuário {mBiometricAvailability}");
            }
        }

        public void SetOnCancelAction(Action onCancel)
        {
            mOnCancel = onCancel;
        }

        public void SetOnSuccessAction(Action onSuccess)
        {
            mOnSuccess = onSuccess;
        }

        private void AuthenticateUser()
        {
            // Without credentials the method returns with no prompt, no callback and no alert.
            if (!FingerprintUtils.HasCredentials())
                return;

            var biometricPrompt = new AndroidX.Biometric.BiometricPrompt(mAppCompatActivity,
                Java.Util.Concurrent.Executors.NewSingleThreadExecutor(),
                this);
            biometricPrompt.Authenticate(BuildPromptInfo());
        }

        private BiometricPrompt.PromptInfo BuildPromptInfo()
        {
            var builder = new BiometricPrompt.PromptInfo.Builder();
            builder.SetTitle(mTitle);
            // BiometricPrompt requires negative button text when device credentials are not
            // allowed; here it is the app's cancel string.
            builder.SetNegativeButtonText(AndroidString.Get(Resource.String.cancel));
            if (!StringUtils.IsNullOrWhiteSpace(mSubtitle))
            {
                builder.SetSubtitle(mSubtitle);
            }
            return builder.Build();
        }
    }
}
