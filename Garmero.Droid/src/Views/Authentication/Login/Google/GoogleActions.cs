/*
 * Wraps Google Sign-In for an activity. The constructor builds a client that asks for the email
 * and an ID token for the app's web client id, and installs the activity's result handler. Request
 * launches the sign-in screen under code 767. When that code comes back, the handler extracts the
 * account and sends its ID token and email to the backend. Success goes to
 * OnLoginRegisterSuccessAction; failures go to OnLoginRegisterFailAction, and both must be set
 * because they are invoked without null checks.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Garmero.Core;
using Java.Lang;

namespace Garmero.Droid.Views.Authentication.Login.Google
{
    public class GoogleActions
    {
        private readonly BaseCompatActivity mActivity;
        private readonly GoogleSignInClient mGoogleSignIn;

        public Action<LoginRegisterModel> OnLoginRegisterSuccessAction;
        public Action OnLoginRegisterFailAction;

        /// <summary>
        /// Marks this class's sign-in result so the handler ignores results started with other
        /// codes.
        /// </summary>
        private readonly int SIGN_IN_REQUEST_CODE = 767;

        public GoogleActions(BaseCompatActivity activity)
        {
            mActivity = activity;

            GoogleSignInOptions googleSignInOptions =
                new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
                    .RequestEmail().RequestIdToken(AndroidString.Get(Resource.String.default_web_client_id)).Build();

            mGoogleSignIn = GoogleSignIn.GetClient(activity, googleSignInOptions);

            // Overwrites the activity's result handler, so creating this object takes results away
            // from any earlier handler such as FacebookActions'.
            activity.OnActivityResultAction = (requestCode, resultCode, intent) =>
            {
                if (requestCode == SIGN_IN_REQUEST_CODE)
                {
                    try
                    {
                        // GetResult with the ApiException class rethrows a failed sign-in task as
                        // that exception, which the catch below inspects.
                        var result = GoogleSignIn.GetSignedInAccountFromIntent(intent).GetResult(Class.FromType(typeof(ApiException)));
                        OnRequestSuccessful(result.Cast<GoogleSignInAccount>());
                    }
                    catch (Java.Lang.Exception e)
                    {
                        // The fail action runs for every exception before any toast or logging.
                        OnLoginRegisterFailAction.Invoke();

                        if (e is ApiException exception)
                        {
                            // Only a plain sign-in failure shows a toast. Cancels and other codes
                            // stay silent for the user.
                            if (exception.StatusCode == GoogleSignInStatusCodes.SignInFailed)
                            {
                                CustomToast.Create(
                                    $"Ocorreu um problema ao autenticar com a sua conta Google, tente novamente!");
                            }

                            // Expected codes are not reported, so only unusual failures reach the
                            // alert log.
                            if(ShouldLogStatusCallback(exception.StatusCode))
                                Core.Managers.MobileAlertManager.Alert(e, "Falha ao autenticar com o Google");
                        }
                    }
                }
            };
        }

        async void OnRequestSuccessful(GoogleSignInAccount googleSignInAccount)
        {
            GarmeroProgressDialog garmeroProgressDialog = GarmeroProgressDialog.Create(mActivity);
            ApiGenericRequest objApiGenericRequest =
                await ApiUserActions.LoginWithGoogle(googleSignInAccount.IdToken, googleSignInAccount.Email);
            // The progress dialog closes before either outcome is handled.
            garmeroProgressDialog.Dismiss();
            if (objApiGenericRequest.ResponseRequest)
            {
                OnLoginRegisterSuccessAction.Invoke(objApiGenericRequest.ResponsePost.Cast<LoginRegisterModel>());
            }
            else
            {
                OnLoginRegisterFailAction.Invoke();
                CustomToast.Create(objApiGenericRequest.ErrorMessage);
            }
        }

        public void Request()
        {
            mActivity.StartActivityForResult(mGoogleSignIn.SignInIntent, SIGN_IN_REQUEST_CODE);
        }

        private bool ShouldLogStatusCallback(int statusCode)
        {
            // Returns false for the listed expected codes and true otherwise. For example,
            // SignInCancelled gives false, so a user cancel is not logged.
            return !new List<int>()
            {
                GoogleSignInStatusCodes.SignInCurrentlyInProgress,
                GoogleSignInStatusCodes.SignInCancelled,
                GoogleSignInStatusCodes.SignInFailed,
                CommonStatusCodes.Canceled,
                CommonStatusCodes.NetworkError,
            }.Contains(statusCode);
        }
    }
}
