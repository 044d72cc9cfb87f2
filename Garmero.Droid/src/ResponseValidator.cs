/*
 * Reacts to failed server responses on the main thread. Validate handles HTTP 403, 500 and 400: a
 * 403 triggers a module refresh or a support dialog, a 500 shows a toast or a retry dialog, and a
 * 400 shows a toast. Exceptions are passed to MobileAlertManager. OnUnauthorizedResponse forces a
 * logout for a logged-in user and uses static state to block further logouts until a delayed
 * reset. Both static fields are shared by every caller for the life of the process.
 */
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using System;
using System.Linq;
using System.Net;

namespace Garmero.Droid
{
    public static class ResponseValidator
    {
        /// <summary>
        /// Cleared while a forced logout is in progress, so a burst of 401 responses triggers only
        /// one logout.
        /// </summary>
        static bool mCanLogoutAgain = true;
        /// <summary>
        /// Records the resource of the most recent 403; it changes only when a 403 arrives for a
        /// different resource.
        /// </summary>
        static string mLastUrl403;

        public static void Validate(GarmeroRequest garmeroRequest) => Validate(garmeroRequest, null);

        public static void Validate(GarmeroRequest garmeroRequest, Action tryAgainAction)
        {
            // A null request does nothing; no dialog or toast is shown.
            if (garmeroRequest is null)
                return;

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    if (garmeroRequest.ResponseStatusCode == HttpStatusCode.Forbidden)
                    {
                        // A first 403 for a resource refreshes the user's modules. A second 403 in
                        // a row for the same resource shows the support dialog. With alternating
                        // resources, as in A, B, A, each 403 triggers a refresh.
                        if (mLastUrl403 != garmeroRequest.Resource)
                        {
                            mLastUrl403 = garmeroRequest.Resource;
                            await UserService.FetchAndSaveModules();
                        }
                        else
                        {
                            MaterialDialogManager.Create(GarmeroAndroid.CurrentActivity, "Conflito de permissões", $" Entre em contato com o suporte através do fone {GarmeroInfo.PhoneSaoPaulo} ou do email {GarmeroInfo.Email}");
                        }
                    }
                    else if (garmeroRequest.ResponseStatusCode == HttpStatusCode.InternalServerError)
                    {
                        // With no retry action a toast is enough. With one, the user can retry or
                        // cancel through a dialog.
                        if (tryAgainAction is null)
                        {
                            CustomToast.Create(garmeroRequest.ErrorMessage);
                        }
                        else
                        {
                            DialogTryAgain(garmeroRequest.ErrorMessage, tryAgainAction);
                        }
                    }
                    else if (garmeroRequest.ResponseStatusCode == HttpStatusCode.BadRequest)
                    {
                        CustomToast.Create(garmeroRequest.ErrorMessage);
                    }
                }
                catch (Exception e)
                {
                    MobileAlertManager.Alert(e, "ResponseValidator.Validate()", MobileAlertManager.ValidateParameters(garmeroRequest, tryAgainAction));
                }
            });
        }

        public static void OnUnauthorizedResponse(GarmeroRequest garmeroRequest)
        {
            // Returns at once while a previous logout's reset is still pending.
            if (!mCanLogoutAgain)
                return;

            try
            {
                MobileAlertManager.TrackAction("ResponseValidator", "OnUnauthorizedResponse");
                var message = string.Empty;
                try
                {
                    // Failures while reading headers are caught and recorded in the text, so they
                    // do not stop the logout path.
                    garmeroRequest.HttpClient.DefaultRequestHeaders.ToList().ForEach(x => { message += $"{x.Key}: {x.Value.FirstOrDefault()}<br>"; });
                }
                catch (Exception e)
                {
                    message += $"Deu ruim: {e.StackTrace}";
                }
                message += $"Usuário {(SharedCurrentUser.Logged ? SharedCurrentUser.CustomerId : AppSharedSettings.DistinctId)} recebeu 401 e foi deslogado ({garmeroRequest?.Resource})<br>";
                if (ObjectUtils.IsNotNull(garmeroRequest) && ObjectUtils.IsNotNull(garmeroRequest.Parameters))
                {
                    try
                    {
                        foreach (var param in garmeroRequest.Parameters)
                        {
                            message += $"<br>{param.Key}: {param.Value}";
                        }
                    }
                    catch (Exception e)
                    {
                        message += $" catch: {e.Message}";
                    }
                }
                // A user who is not logged in is not logged out, and the flag stays set.
                if (!SharedCurrentUser.Logged)
                    return;

                mCanLogoutAgain = false;
                GarmeroAndroid.ForceLogout();
                ViewUtils.RunOnUiThread(() =>
                {
                    // Logouts are allowed again only after RunAfter fires with the 10000 argument.
                    ActionUtils.RunAfter(() =>
                    {
                        mCanLogoutAgain = true;
                    }, 10000);
                });
            }
            catch (Exception e)
            {
                // On any failure the user is still logged out, and the flag is reset right away so
                // later 401s are not blocked.
                GarmeroAndroid.ForceLogout();
                mCanLogoutAgain = true;
                MobileAlertManager.Alert(e, "OnUnauthorizedResponse.Callback");
            }
        }

        static void DialogTryAgain(string message, Action action)
        {
            // The dialog has an empty title; the body is the server's error message.
            var dialog = MaterialDialogManager.Create(GarmeroAndroid.CurrentActivity, "", message);
            dialog.SetPositiveButton(Resource.String.button_try, action);
            dialog.SetNegativeButton(Resource.String.text_cancel, (s, e) =>
            {
                // Cancelling leaves the failed screen by opening the default fragment, then
                // dismisses the dialog.
                GarmeroAndroid.NavigationActivityInstance.OpenDefaultFragment();
                DialogUtils.TryDismiss(dialog);
            });
        }
    }
}
