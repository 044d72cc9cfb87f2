/*
 * Authorizes a critical action either inline through the device's token app or by handing off to
 * an authorization activity. When TokenAppService reports a secure device, a full-screen loading
 * view is shown while a token is fetched and passed, with the action type and request model, to a
 * single request-and-validate call. A successful response goes to onSuccess; a 400 response shows
 * the server's own message in a snackbar; any other failure shows a fixed retry message. Without a
 * secure device, activity type T is started with the same action type and model.
 */
using Android.App;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Services;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Helpers
{
    public class SynchronousAuthorizationHelper
    {
        public static void ResolveAction<T, TY>(Activity activity, CriticalActionType actionType, TY requestModel, System.Action<ApiGenericRequest> onSuccess)
            where T : Activities.BaseSynchronousAuthorizationActivity
            where TY : SynchronousCriticalAction, new()
        {
            if (TokenAppService.IsSecureDevice())
            {
                // The loading view is created before the main-thread work starts, so it covers the
                // screen for both awaited calls.
                var progressDialog = FullScreenCrossLoading.Create(activity, AndroidString.Get(Resource.String.waiting_token_app_interaction, SharedAuthorizationDevice.AuthorizationTypeName));

                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    var authorizationToken = await TokenAppService.GetAuthorizationToken();

                    var response = await SynchronousCriticalActionService.RequestCodeAndValidate(actionType, requestModel, authorizationToken);

                    if (response.ResponseRequest)
                    {
                        onSuccess.Invoke(response);
                    }
                    else if (response.ResponseStatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        Garmero.Droid.Components.SnackBar.GarmeroSnackbar.Show(activity, response);
                    }
                    else
                    {
                        Garmero.Droid.Components.SnackBar.GarmeroSnackbar.Build(activity).WithText("Não foi possível autorizar a operação via Token App, tente novamente.").Show(true);
                    }

                    // Dismissal comes after the three-way branch, so the loading view closes on
                    // success, on a 400 and on any other failure alike.
                    progressDialog.Dismiss();
                });
            }
            else
            {
                // T and TY are forwarded unchanged, so the started activity receives the same
                // model type that the inline path would have sent.
                Activities.BaseSynchronousAuthorizationActivity.Start<T, TY>(activity, actionType, requestModel);
            }
        }
    }
}
