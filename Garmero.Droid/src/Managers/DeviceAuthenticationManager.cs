/*
 * Runs a single device authentication and returns whether it succeeded, choosing between two
 * flows. If the device supports the system biometric prompt, a BiometricManager is used, with
 * Title and Subtitle. Otherwise a FingerprintManager dialog is started on the main thread, with
 * Title and CancelTitle. Both flows finish by completing the shared mAuthenticationResult source,
 * which is what Authenticate awaits. Subtitle and CancelTitle are not set by the constructor, so
 * callers assign them before calling Authenticate.
 */
using System.Threading.Tasks;
using AndroidX.AppCompat.App;
using Garmero.Core;
using Garmero.Droid.Managers.Fingerprint;
using Garmero.Droid.Utils.Fingerprint;
using Java.Interop;

namespace Garmero.Droid.Managers
{
    public class DeviceAuthenticationManager
    {
        private readonly AppCompatActivity mAppCompatActivity;
        
        /// <summary>
        /// Created anew by every Authenticate call and completed by whichever flow was chosen: true
        /// on success, false on cancel.
        /// </summary>
        private SafeTaskCompletionSource<bool>? mAuthenticationResult;

        private FingerprintManager? mFingerprintManager;
        private BiometricManager? mBiometricManager;
        
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string CancelTitle { get; set; }

        public DeviceAuthenticationManager(AppCompatActivity appCompatActivity, string title)
        {
            mAppCompatActivity = appCompatActivity;
            Title = title;
        }
        
        /// <summary>
        /// The task stays pending until a flow calls SetResult, so a flow that never reports
        /// success or cancel leaves the caller waiting.
        /// </summary>
        public async Task<bool> Authenticate()
        {
            mAuthenticationResult = new SafeTaskCompletionSource<bool>();

            if (FingerprintUtils.CanUseBiometricPrompt())
            {
                AuthenticateWithBiometricPrompt();
            }
            else
            {
                AuthenticateWithFingerprint();
            }

            return await mAuthenticationResult.Task;
        }
        
        private void AuthenticateWithBiometricPrompt()
        {
            mBiometricManager = new BiometricManager(mAppCompatActivity, Title, Subtitle);
            // Success maps to true and cancel to false; no other outcome is wired here.
            mBiometricManager.SetOnSuccessAction(() => mAuthenticationResult.SetResult(true));
            mBiometricManager.SetOnCancelAction(() => mAuthenticationResult.SetResult(false));
            mBiometricManager.Authenticate();
        }

        /// <summary>
        /// FingerprintManager.Authenticate already yields a bool, which is passed straight into the
        /// shared result.
        /// </summary>
        private void AuthenticateWithFingerprint()
        {
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                mFingerprintManager = new FingerprintManager(mAppCompatActivity, Title);
                mFingerprintManager.CancelTitle = CancelTitle;
                
                mAuthenticationResult.SetResult(await mFingerprintManager.Authenticate());
            });
        }
        
    }
}
