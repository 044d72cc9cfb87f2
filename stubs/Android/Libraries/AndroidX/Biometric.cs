// Stands in for AndroidX.Biometric (BiometricManager, BiometricPrompt). With the device's fingerprint
// reader (Device.Fingerprint, the start's --fingerprint) CanAuthenticate answers success and a prompt
// waits for a finger: "finger" succeeds, "finger other" fails and it goes on waiting, each answered
// on the executor given. Without it CanAuthenticate answers "no hardware" and a prompt reports an error.
using Android.Content;
using Android.Host;
using Android.Runtime;
using AndroidX.Fragment.App;
using Java.Lang;
using Java.Util.Concurrent;

namespace AndroidX.Biometric
{
    /// <summary>
    /// Answers availability from the device's fingerprint flag and hands a prompt to the shared
    /// Device.FingerPrompt hook. PromptInfo's texts are only stored, so no dialog appears and there
    /// is no negative button to press, where AndroidX shows a system dialog whose negative button
    /// reports an error.
    /// </summary>
    public sealed class BiometricManager : Java.Lang.Object
    {
        public const int BiometricSuccess = 0;
        public const int BiometricErrorHwUnavailable = 1;
        public const int BiometricErrorNoHardware = 12;

        private BiometricManager()
        {
        }

        public static BiometricManager From(Context context) => new BiometricManager();

        public int CanAuthenticate() => Device.Fingerprint ? BiometricSuccess : BiometricErrorNoHardware;
    }

    public class BiometricPrompt : Java.Lang.Object
    {
        private const int ErrorHwNotPresent = 12;

        private readonly IExecutor executor;
        private readonly AuthenticationCallback callback;

        public BiometricPrompt(FragmentActivity fragmentActivity, IExecutor executor, AuthenticationCallback callback)
        {
            this.executor = executor;
            this.callback = callback;
        }

        /// <summary>Waits for a finger on the reader; no hardware: the callback gets an error on the executor given.</summary>
        public void Authenticate(PromptInfo info)
        {
            if (!Device.Fingerprint)
            {
                executor.Execute(new Runnable(() => callback.OnAuthenticationError(ErrorHwNotPresent, new Java.Lang.String("Biometria indisponível."))));
                return;
            }
            Device.FingerPrompt = enrolled =>
            {
                if (enrolled)
                {
                    Device.FingerPrompt = null;
                    executor.Execute(new Runnable(() => callback.OnAuthenticationSucceeded(new AuthenticationResult())));
                }
                else
                {
                    executor.Execute(new Runnable(() => callback.OnAuthenticationFailed()));
                }
                return true;
            };
        }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(int errorCode, ICharSequence errString)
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
        }

        public sealed class PromptInfo : Java.Lang.Object
        {
            private PromptInfo(string title, string subtitle, string negativeButtonText)
            {
                Title = title;
                Subtitle = subtitle;
                NegativeButtonText = negativeButtonText;
            }

            public string Title { get; }

            public string Subtitle { get; }

            public string NegativeButtonText { get; }

            public sealed class Builder : Java.Lang.Object
            {
                private string title;
                private string subtitle;
                private string negativeButtonText;

                public Builder SetTitle(string title)
                {
                    this.title = title;
                    return this;
                }

                public Builder SetSubtitle(string subtitle)
                {
                    this.subtitle = subtitle;
                    return this;
                }

                public Builder SetNegativeButtonText(string negativeButtonText)
                {
                    this.negativeButtonText = negativeButtonText;
                    return this;
                }

                public PromptInfo Build() => new PromptInfo(title, subtitle, negativeButtonText);
            }
        }
    }
}
