// Stands in for AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat. The device's reader
// (Device.Fingerprint, the start's --fingerprint) is detected with its one enrolled finger;
// Authenticate then waits for a finger: "finger" succeeds with the app's crypto object, "finger other"
// fails and the reader goes on waiting, until success or the app cancels the signal. Without a
// reader nothing is detected or enrolled and Authenticate reports an error.
using Android.Content;
using Android.Host;
using Android.OS;
using Java.Lang;

namespace AndroidX.Core.Hardware.Fingerprint
{
    public sealed class FingerprintManagerCompat : Java.Lang.Object
    {
        private const int FingerprintErrorHwUnavailable = 1;

        private FingerprintManagerCompat()
        {
        }

        public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => Device.Fingerprint;

        public bool HasEnrolledFingerprints => Device.Fingerprint;

        public void Authenticate(CryptoObject crypto, int flags, CancellationSignal cancel, AuthenticationCallback callback, Handler handler)
        {
            if (!Device.Fingerprint)
            {
                callback.OnAuthenticationError(FingerprintErrorHwUnavailable, new Java.Lang.String("Leitor de digital indisponível."));
                return;
            }
            Device.FingerPrompt = enrolled =>
            {
                if (cancel?.IsCanceled == true)
                    return false;
                if (!enrolled)
                {
                    callback.OnAuthenticationFailed();
                    return true;
                }
                Device.FingerPrompt = null;
                callback.OnAuthenticationSucceeded(new AuthenticationResult(crypto));
                return true;
            };
        }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(int errMsgId, ICharSequence errString)
            {
            }

            public virtual void OnAuthenticationHelp(int helpMsgId, ICharSequence helpString)
            {
            }

            public virtual void OnAuthenticationFailed()
            {
            }

            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }
        }

        public sealed class AuthenticationResult : Java.Lang.Object
        {
            internal AuthenticationResult(CryptoObject crypto)
            {
                CryptoObject = crypto;
            }

            public CryptoObject CryptoObject { get; }
        }

        public sealed class CryptoObject : Java.Lang.Object
        {
            public CryptoObject(Javax.Crypto.Cipher cipher)
            {
                Cipher = cipher;
            }

            public Javax.Crypto.Cipher Cipher { get; }
        }
    }
}
