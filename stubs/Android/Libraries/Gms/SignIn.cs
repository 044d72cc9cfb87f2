// Stands in for Google Play services' sign-in (Android.Gms.Auth.Api.SignIn). Plain: no account is
// signed in; the sign-in intent names no screen and its result answers "cancelled".
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Gms.Tasks;

namespace Android.Gms.Auth.Api.SignIn
{
    public static class GoogleSignInStatusCodes
    {
        public const int SignInFailed = 12500;
        public const int SignInCancelled = 12501;
        public const int SignInCurrentlyInProgress = 12502;
    }

    public static class GoogleSignIn
    {
        public static GoogleSignInClient GetClient(Activity activity, GoogleSignInOptions options) => new GoogleSignInClient(options);

        public static Task GetSignedInAccountFromIntent(Intent data)
        {
            // The intent is not read. Every result fails as cancelled, even one that would carry
            // an account in Play services, so no GoogleSignInAccount is ever produced.
            return DoneTask.FromException(new ApiException(GoogleSignInStatusCodes.SignInCancelled));
        }
    }

    public sealed class GoogleSignInClient : Java.Lang.Object
    {
        internal GoogleSignInClient(GoogleSignInOptions options)
        {
            Options = options;
        }

        public GoogleSignInOptions Options { get; }

        /// <summary>An intent for no screen: started for a result, it comes back cancelled.</summary>
        public Intent SignInIntent => new Intent();
    }

    public sealed class GoogleSignInAccount : Java.Lang.Object
    {
        public string Email { get; internal set; }

        public string IdToken { get; internal set; }
    }

    public sealed class GoogleSignInOptions : Java.Lang.Object
    {
        private GoogleSignInOptions(bool requestEmail, string serverClientId)
        {
            RequestsEmail = requestEmail;
            ServerClientId = serverClientId;
        }

        public static GoogleSignInOptions DefaultSignIn { get; } = new GoogleSignInOptions(false, null);

        public bool RequestsEmail { get; }

        public string ServerClientId { get; }

        public sealed class Builder : Java.Lang.Object
        {
            private bool requestEmail;
            private string serverClientId;

            public Builder(GoogleSignInOptions options)
            {
                requestEmail = options.RequestsEmail;
                serverClientId = options.ServerClientId;
            }

            public Builder RequestEmail()
            {
                requestEmail = true;
                return this;
            }

            public Builder RequestIdToken(string serverClientId)
            {
                this.serverClientId = serverClientId;
                return this;
            }

            public GoogleSignInOptions Build() => new GoogleSignInOptions(requestEmail, serverClientId);
        }
    }
}
