/*
 * Runs the request to change the account's secure authorization device. The flow takes a selfie,
 * uploads it as a temporary file and opens an analysis request that pairs the file with an
 * authorization device. A selfie comes either from the media plugin's front camera or from
 * DeviceUpdateRequestSelfieActivity, and the static ShouldUseFallbackCamera flag picks which one.
 * For a Token App device, a new mobile-app token device is saved first and its id is used in the
 * request. On success, or on the "active_device_not_found" error, DismissAll closes the request
 * screens and flags them for update. Unlocking a Token App, with its own loader and snackbars, is
 * also handled here.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Core.Services;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Helpers
{
    public class DeviceUpdateRequestHelper
    {
        /// <summary>
        /// Shared by the whole process and read each time the permission callback in TakeSelfie
        /// runs. When true, the photo is taken through CrossMedia; otherwise the app's own selfie
        /// activity opens.
        /// </summary>
        public static bool ShouldUseFallbackCamera = false;

        /// <summary>
        /// Name of a boolean intent extra. CriticalActionHostFragment reads it in OnActivityResult
        /// and rebuilds its tabs when it is true.
        /// </summary>
        public const string TOKEN_APP_WAS_ENABLED_PARAM = "tokenAppWasEnabled";

        public static void ShowCancelDialog(BaseCompatActivity activity, System.Action onCancelRequested)
        {
            MaterialDialog dialog = MaterialDialogManager.Create(activity);
            // When the current device is a Token App, or an SMS token can serve as the
            // authorization device, the message is about cancelling the change request and names
            // the authorization type. Otherwise it is about cancelling Token App activation.
            dialog.SetMessage(
                    (UserSharedSettings.AuthorizationDevice.IsTokenApp || TokenSmsService.CanUseTokenSmsAsAuthorizationDevice())
                    ? $"Tem certeza que deseja cancelar a solicitação de alteração de dispositivo seguro do {SharedAuthorizationDevice.AuthorizationTypeName}?"
                    : $"Tem certeza que deseja cancelar a ativação do Token App?");

            // Only the positive button runs onCancelRequested. The negative button has no action.
            dialog.SetPositiveButton(Resource.String.close_view, onCancelRequested);
            dialog.SetNegativeButton(Resource.String.not_now);
        }

        public static void TakeSelfie(BaseCompatActivity activity, AuthorizationDeviceModel newAuthorizationDeviceModel)
        {
            // The permission callback ignores its argument and only chooses the capture path.
            PermissionActivity.Create(ActionPermission.TAKE_SELFIE, AppPermissionMethods.CameraPicturePermissions(), async _ =>
            {
                if (ShouldUseFallbackCamera)
                {
                    if (await CrossMedia.Current.Initialize())
                    {
                        MediaFile mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            DefaultCamera = CameraDevice.Front
                        });

                        // When TakePhotoAsync returns null, no upload or request follows.
                        if (mediaFile != null)
                        {
                            OnSelfieConfirmed(activity, newAuthorizationDeviceModel, mediaFile.Path);
                        }
                    }
                    else
                    {
                        MobileAlertManager.Alert(nameof(DeviceUpdateRequestHelper), "TakeSelfie - CrossMedia não inicializou");
                    }
                }
                else
                {
                    // The selfie activity receives the model and drives the rest of the capture
                    // itself.
                    DeviceUpdateRequestSelfieActivity.Start(activity, newAuthorizationDeviceModel);
                }
            });
        }

        public static void OnSelfieConfirmed(BaseCompatActivity activity, AuthorizationDeviceModel authorizationDeviceModel, string selfiePath)
        {
            // The whole sequence runs on the main thread because it creates the loader, shows
            // snackbars and closes activities.
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                FullScreenCrossLoading progressDialog = FullScreenCrossLoading.Create(activity, "Enviando selfie");
                // SaveSelfie returns null after it has shown its own error snackbar. In that case
                // the code skips straight to dismissing the loader.
                var garmeroFileModel = await SaveSelfie(activity, selfiePath);
                if (garmeroFileModel != null)
                {
                    if (authorizationDeviceModel.IsTokenApp)
                    {
                        // The local model is replaced by the device that was just saved, so
                        // CreateAnalysis uses the new device's Id. A null means the save failed
                        // and its snackbar is already shown, so the loader is closed here before
                        // the early return.
                        authorizationDeviceModel = await SaveMobileAppTokenAuthorizationDevice(activity);
                        if (authorizationDeviceModel == null)
                        {
                            progressDialog.Dismiss();
                            return;
                        }
                    }

                    var response = await DeviceUpdateRequestService.CreateAnalysis(
                        authorizationDeviceModel.Id,
                        garmeroFileModel.PublicId);

                    // On success, DismissAll runs first so the confirmation snackbar lands on
                    // NavigationActivity, which stays open, and not on a screen that is closing.
                    if (response.ResponseRequest)
                    {
                        DismissAll(activity);

                        if (BaseCompatActivity.TryGetOpenedActivity(out NavigationActivity navigationActivity))
                        {
                            GarmeroSnackbar.Build(navigationActivity)
                                .WithText("Sua solicitação foi enviada para análise, você terá retorno em até 1 dia útil.")
                                .WithLength(GarmeroSnackbarLength.INDEFINITE)
                                .WithActionText(Resource.String.dialog_websocket_failed_neutral)
                                .Show(true);
                        }
                    }
                    else if (response.ErrorCode == "active_device_not_found")
                    {
                        // This error code closes the flow just like a success, but shows no
                        // message.
                        DismissAll(activity);
                    }
                    else
                    {
                        GarmeroSnackbar.Show(activity, response);
                    }
                }

                // Reached on every path except the early return above, which dismisses the loader
                // itself.
                progressDialog.Dismiss();
            });
        }

        /// <summary>
        /// As an async void method, its callers can't await it. The loader covers the wait. Success
        /// needs both a parsed model and ACTIVE status; any other outcome shows the failure
        /// snackbar.
        /// </summary>
        public static async void UnlockTokenApp(Activity activity, System.Action onUnlockedAction = null)
        {
            FullScreenCrossLoading progressDialog = FullScreenCrossLoading.Create(activity, "Desbloqueando Token App");

            var response = await ApiTokenAppActions.Unlock();
            if (response.GetResponse(out AuthorizationDeviceModel newAuthorizationDeviceModel) &&
                newAuthorizationDeviceModel.StatusEnum == StatusEnum.ACTIVE)
            {
                GarmeroSnackbar.Build(activity).WithText("Token App desbloqueado com sucesso").Show(true);
                onUnlockedAction?.Invoke();

                // Rebuilds the options menu so items that depend on the Token App state refresh.
                activity.InvalidateOptionsMenu();
            }
            else
            {
                GarmeroSnackbar.Build(activity).WithText("Não foi possível desbloquear o Token App, tente novamente").Show(true);
            }

            progressDialog.Dismiss();
        }

        /// <summary>
        /// Uploads the image at the given path to the temporary-file endpoint. The returned model's
        /// PublicId is what CreateAnalysis later receives.
        /// </summary>
        private static async Task<GarmeroFileModel> SaveSelfie(Activity activity, string path)
        {
            var response = await ApiTemporaryFile.Post(path);
            if (response.GetResponse<GarmeroFileModel>(out var garmeroFileModel))
            {
                return garmeroFileModel;
            }
            else
            {
                GarmeroSnackbar.Build(activity).WithText(Resource.String.unknown_error).Show(true);
            }

            return null;
        }

        /// <summary>
        /// Returns the saved device model, or null after showing a generic error snackbar.
        /// </summary>
        private static async Task<AuthorizationDeviceModel> SaveMobileAppTokenAuthorizationDevice(Activity activity)
        {
            var response = await ApiAuthorizationDeviceUpdateRequestActions.SaveMobileAppTokenAuthorizationDevice();
            if (response.GetResponse<AuthorizationDeviceModel>(out var newAuthorizationDeviceModel))
            {
                return newAuthorizationDeviceModel;
            }
            else
            {
                GarmeroSnackbar.Build(activity).WithText(Resource.String.unknown_error).Show(true);
            }

            return null;
        }

        /// <summary>
        /// Closes the tips screen, then the detail and host screens when they are open, and marks
        /// them for update first. Last comes the calling activity, but only when it is the selfie
        /// activity; other callers stay open.
        /// </summary>
        private static void DismissAll(Activity activity)
        {
            BaseCompatActivity.CloseActivity<DeviceUpdateRequestSelfieTipsActivity>();

            if (BaseCompatActivity.TryGetOpenedActivity(out DeviceUpdateRequestDetailActivity detailActivity))
            {
                detailActivity.SetNecessaryUpdate();
                detailActivity.CloseActivityToRight();
            }

            if (BaseCompatActivity.TryGetOpenedActivity(out DeviceUpdateRequestHostActivity hostActivity))
            {
                hostActivity.SetNecessaryUpdate();
                hostActivity.CloseActivityToRight();
            }

            if (activity is DeviceUpdateRequestSelfieActivity)
            {
                activity.CloseActivityToRight();
            }
        }
    }
}
