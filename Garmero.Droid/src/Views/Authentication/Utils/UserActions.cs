/*
 * Wraps backend login and registration for an activity. It shows a progress dialog during the call
 * and returns the LoginRegisterModel on success. On failure it shows an error dialog, records the
 * error and returns null.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;

namespace Garmero.Droid.Views.Authentication.Utils
{
    public class UserActions
    {
        private readonly Android.App.Activity mActivity;

        public UserActions(Android.App.Activity activity)
        {
            mActivity = activity;
        }

        public async Task<LoginRegisterModel> Login(string email, string password)
        {
            return await Login(email, password, null);
        }

        /// <summary>
        /// Passing an existing response skips the network call and only handles the result; null
        /// makes a fresh login request.
        /// </summary>
        public async Task<LoginRegisterModel> Login(string email, string password, ApiGenericRequest objApiGenericRequest)
        {
            // Create(Context, int) takes a string id (the message); a style id has no text.
            var progressDialog = GarmeroProgressDialog.Create(mActivity);

            if (objApiGenericRequest == null)
                objApiGenericRequest = await ApiUserActions.Login(email, password);
            
            DialogUtils.TryDismiss(progressDialog);

            // A successful response is returned at once, with no dialogs or tracking.
            if (objApiGenericRequest.GetResponse(out LoginRegisterModel responsePost))
            {
                return responsePost;
            }

            if (objApiGenericRequest.ResponseError?.Errors != null)
            {
                // Wrong credentials get a dedicated dialog and return early, without tracking or
                // an alert.
                if (objApiGenericRequest.ResponseError.Errors.Any(error => error.Code == "invalid_username_or_password"))
                {
                    var dialog = MaterialDialogManager.Create(mActivity, mActivity.GetString(Resource.String.login_error_title), mActivity.GetString(Resource.String.error_login));
                    return null;
                }
            }

            // Any other failure is tracked and shown with the server's message. An alert records
            // the HTTP status and body.
            AppTracker.LoginError(email, objApiGenericRequest.ErrorMessage);
            var dialog2 = MaterialDialogManager.Create(mActivity, "", objApiGenericRequest.ErrorMessage);

            MobileAlertManager.Alert("UserActions.LoginError",
                "HttpResponseStatusCode " + objApiGenericRequest.ResponseStatusCode.ToString() + " Content: " +
                objApiGenericRequest.ResponseContent);

            return null;
        }

        /// <summary>
        /// The progress dialog is shown only when showProgressDialog is true; on success it is
        /// dismissed only if it was created.
        /// </summary>
        public async Task<LoginRegisterModel> Register(string email, string password, bool showProgressDialog)
        {
            GarmeroProgressDialog progressDialog = null;
            if (showProgressDialog)
            {
                progressDialog = GarmeroProgressDialog.Create(mActivity);
            }

            var objApiGenericRequest = await ApiUserActions.Register(email, password);
            if (objApiGenericRequest.ResponseRequest)
            {
                if (progressDialog != null)
                    DialogUtils.TryDismiss(progressDialog);
                return objApiGenericRequest.ResponsePost.Cast<LoginRegisterModel>();
            }
            
            // Failure shows the server's message in a dialog and records it with the email before
            // returning null.
            var dialog = MaterialDialogManager.Create(mActivity, "", objApiGenericRequest.ErrorMessage);
            AppTracker.RegisterError(email, objApiGenericRequest.ErrorMessage);
            DialogUtils.TryDismiss(progressDialog);
            return null;
        }
    }
}
