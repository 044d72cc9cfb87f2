/*
 * Runs a Facebook login and hands the result to the backend. Request creates a callback manager
 * and registers a callback with the Facebook login manager. It routes the activity's results into
 * that manager, then opens the login screen. On success, a Graph "me" request for the email field
 * reports back to OnCompleted on this same object. OnCompleted either asks the user for an email
 * or logs in with the access token right away. A successful backend response goes to
 * OnLoginRegisterSuccessAction, and failures show a toast; FacebookCallback turns the Facebook
 * callback interface into optional delegates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Java.Lang;
using Newtonsoft.Json;
using Org.Json;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Object = Java.Lang.Object;

namespace Garmero.Droid.Views.Authentication.Login.Facebook
{
    /// <summary>
    /// Derives from Java.Lang.Object so the instance can be passed to the Java Graph API as its
    /// JSON callback.
    /// </summary>
    public class FacebookActions : Java.Lang.Object, global::Xamarin.Facebook.GraphRequest.IGraphJSONObjectCallback
    {
        private BaseCompatActivity activity;
        /// <summary>
        /// Replaced on each Request call, so only the manager from the latest request receives
        /// activity results.
        /// </summary>
        private global::Xamarin.Facebook.ICallbackManager callbackManager;

        /// <summary>
        /// Must be set before a login succeeds, because LoginRegisterWithFacebook invokes it
        /// without a null check.
        /// </summary>
        public Action<LoginRegisterModel> OnLoginRegisterSuccessAction;

        public FacebookActions(BaseCompatActivity activity)
        {
            this.activity = activity;
        }

        public void Request()
        {
            // A fresh manager is created each time, matched by the fresh result handler installed
            // below.
            callbackManager = CallbackManagerFactory.Create();

            var facebookCallback = new FacebookCallback<LoginResult>
            {
                HandleSuccess = loginResult =>
                {
                    // Passing this makes the Graph response arrive in OnCompleted with the user's
                    // JSON.
                    GraphRequest request = GraphRequest.NewMeRequest(loginResult.AccessToken, this);
                    Bundle bundle = new Bundle();
                    // Only the email field is requested, which is all OnCompleted inspects.
                    bundle.PutString("fields", "email");
                    request.Parameters = bundle;
                    request.ExecuteAsync();
                },
                HandleCancel = () => { },
                HandleError = loginError => { }
            };

            global::Xamarin.Facebook.Login.LoginManager.Instance.RegisterCallback(callbackManager, facebookCallback);

            // Replaces any result handler already on the activity, for example the one installed
            // by GoogleActions, so whichever login was set up last receives the results.
            activity.OnActivityResultAction = (requestCode, resultCode, data) =>
            {
                // The Android result enum is cast to its int code, which the Facebook callback
                // manager expects.
                callbackManager.OnActivityResult(requestCode, (int)resultCode, data);
            };

            OpenFacebookSession();
        }

        public void OpenFacebookSession()
        {
            List<string> permissionNeeds = new List<string>() { "email", "public_profile" };
            // Opens the Facebook login UI; its outcome returns through the activity result handler
            // set in Request.
            global::Xamarin.Facebook.Login.LoginManager.Instance.LogInWithReadPermissions(activity, permissionNeeds);
        }

        #region Gerencia estado do LoginFacebook

        /// <summary>
        /// Nothing happens when content is null. Errors thrown while parsing or logging in are
        /// caught here, reported and shown as a toast.
        /// </summary>
        public async void OnCompleted(JSONObject content, GraphResponse p1)
        {
            if (content != null)
            {
                try
                {
                    FacebookUserModel facebookUserData =
                        JsonConvert.DeserializeObject<FacebookUserModel>(content.ToString());

                    // The token is read from the global current access token, not from the
                    // LoginResult that started the Graph request.
                    var accessToken = AccessToken.CurrentAccessToken.Token;
                    if (!string.IsNullOrEmpty(accessToken))
                    {
                        // An account that shares no email makes the user type one before the
                        // backend call.
                        if (string.IsNullOrEmpty(facebookUserData.Email))
                            ShowEmailInputDialog(accessToken);
                        else
                            await LoginRegisterWithFacebook(accessToken);
                    }
                    else
                    {
                        CustomToast.Create(Resource.String.login_cancelado, ToastLength.Long);
                    }
                }
                catch (System.Exception exc)
                {
                    CustomToast.Create(
                        "Não conseguimos autenticar seu usuário pelo Facebook, por favor informe um e-mail e senha", ToastLength.Long);
                    MobileAlertManager.Alert(exc, "FacebookActions.OnCompleted()");
                    CrashlyticsUtils.RecordException(exc);
                }
            }
        }

        /// <summary>
        /// The email is null when Facebook supplied one, and holds the typed address when it came
        /// from the dialog. The progress dialog stays up across the backend call.
        /// </summary>
        async Task LoginRegisterWithFacebook(string accessToken, string email = null)
        {
            var progressDialog = GarmeroProgressDialog.Create(activity);
            var objApiGenericRequest = await ApiUserActions.LoginWithFacebook(accessToken, email);
            if (objApiGenericRequest.ResponseRequest)
            {
                // The response is cast to LoginRegisterModel before the success action runs.
                OnLoginRegisterSuccessAction.Invoke(objApiGenericRequest.ResponsePost.Cast<LoginRegisterModel>());
            }
            else
            {
                CustomToast.Create(objApiGenericRequest.ErrorMessage, ToastLength.Long);
            }

            // Runs after either branch, so the progress dialog closes on both success and API
            // failure.
            DialogUtils.TryDismiss(progressDialog);
        }

        /// <summary>
        /// Builds a dialog with an email field. The login runs only after the entered value passes
        /// validation.
        /// </summary>
        void ShowEmailInputDialog(string accessToken)
        {
            var view = activity.LayoutInflater.Inflate(Resource.Layout.edit_dialog, null);

            AppCompatEditText valueText = view.FindViewById<AppCompatEditText>(Resource.Id.input_email);

            var dialog = MaterialDialogManager.Create(activity, Resource.Style.MaterialDialogTheme, false);
            dialog.SetContentView(view);
            dialog.SetPositiveButton(Resource.String.ok, async (sender, e) =>
            {
               // When validation fails the dialog stays open, because dismissal and login happen
               // only inside this branch.
               if (EditTextUtils.ValidateField(valueText, () => EmailValidator.Validate(valueText.Text)))
               {
                   DialogUtils.TryDismiss(dialog);
                   await LoginRegisterWithFacebook(accessToken, valueText.Text);
               }
            });
            dialog.SetNegativeButton(Resource.String.cancel);
            dialog.SetNegativeButtonTextColor(ColorUtils.BLACK_54);
        }

        #endregion
    }

    /// <summary>
    /// Each handler is optional: a callback whose handler is null is ignored.
    /// </summary>
    public class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback
        where TResult : Java.Lang.Object
    {
        public Action HandleCancel { get; set; }
        public Action<FacebookException> HandleError { get; set; }
        public Action<TResult> HandleSuccess { get; set; }

        public void OnCancel()
        {
            HandleCancel?.Invoke();
        }

        public void OnError(FacebookException error)
        {
            HandleError?.Invoke(error);
        }

        public void OnSuccess(Object result)
        {
            // The raw Java result is converted to TResult, for example LoginResult, before the
            // handler sees it.
            HandleSuccess?.Invoke(result.JavaCast<TResult>());
        }
    }
}
