// Stands in for the Facebook SDK (Xamarin.Facebook, .Login, .AppEvents, .Share). Plain: no one is
// logged in, a login answers "cancelled", nothing is logged or shared.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Org.Json;

namespace Xamarin.Facebook
{
    public class FacebookException : Java.Lang.RuntimeException
    {
        public FacebookException(string message)
            : base(message)
        {
        }
    }

    public sealed class AccessToken : Java.Lang.Object
    {
        private AccessToken(string token)
        {
            Token = token;
        }

        /// <summary>No one is logged in.</summary>
        public static AccessToken CurrentAccessToken => null;

        public string Token { get; }
    }

    public interface IFacebookCallback : IJavaObject
    {
        void OnCancel();

        void OnError(FacebookException error);

        void OnSuccess(Java.Lang.Object result);
    }

    public interface ICallbackManager : IJavaObject
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();

        private sealed class CallbackManager : Java.Lang.Object, ICallbackManager
        {
            /// <summary>
            /// This always returns false, so no result is claimed. The SDK's manager handles the
            /// results of its own login and share activities and returns true for those.
            /// </summary>
            public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
        }
    }

    public sealed class GraphResponse : Java.Lang.Object
    {
    }

    public sealed class GraphRequest : Java.Lang.Object
    {
        private readonly IGraphJSONObjectCallback callback;

        private GraphRequest(AccessToken accessToken, IGraphJSONObjectCallback callback)
        {
            AccessToken = accessToken;
            this.callback = callback;
        }

        public AccessToken AccessToken { get; }

        public Bundle Parameters { get; set; }

        public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback) => new GraphRequest(accessToken, callback);

        /// <summary>Nothing is sent: the callback gets no content.</summary>
        public void ExecuteAsync()
        {
            // The callback runs at once on the calling thread, before ExecuteAsync returns. The
            // SDK runs the request in the background and calls back later.
            callback?.OnCompleted(null, new GraphResponse());
        }

        public interface IGraphJSONObjectCallback : IJavaObject
        {
            void OnCompleted(JSONObject @object, GraphResponse response);
        }
    }
}

namespace Xamarin.Facebook.Login
{
    public sealed class LoginResult : Java.Lang.Object
    {
        public AccessToken AccessToken { get; internal set; }
    }

    public sealed class LoginManager : Java.Lang.Object
    {
        private IFacebookCallback callback;

        private LoginManager()
        {
        }

        public static LoginManager Instance { get; } = new LoginManager();

        /// <summary>
        /// The callback manager is ignored and the callback is kept here instead. In the SDK the
        /// callback is bound to that manager and hears the login result only through its
        /// OnActivityResult.
        /// </summary>
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            this.callback = callback;
        }

        /// <summary>No login screen is shown: the registered callback hears "cancelled".</summary>
        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            callback?.OnCancel();
        }
    }
}

namespace Xamarin.Facebook.AppEvents
{
    public sealed class AppEventsLogger : Java.Lang.Object
    {
        private AppEventsLogger()
        {
        }

        public static AppEventsLogger NewLogger(Context context) => new AppEventsLogger();

        public void LogEvent(string eventName)
        {
        }
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public sealed class ShareLinkContent : Java.Lang.Object
    {
        private ShareLinkContent(Android.Net.Uri contentUrl)
        {
            ContentUrl = contentUrl;
        }

        public Android.Net.Uri ContentUrl { get; }

        public sealed class Builder : Java.Lang.Object
        {
            private Android.Net.Uri contentUrl;

            public Builder SetContentUrl(Android.Net.Uri contentUrl)
            {
                this.contentUrl = contentUrl;
                return this;
            }

            public ShareLinkContent Build() => new ShareLinkContent(contentUrl);
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    using Xamarin.Facebook.Share.Model;

    public sealed class ShareDialog : Java.Lang.Object
    {
        public ShareDialog(Activity activity)
        {
        }

        /// <summary>Nothing is shared.</summary>
        public void Show(ShareLinkContent content)
        {
        }
    }
}
