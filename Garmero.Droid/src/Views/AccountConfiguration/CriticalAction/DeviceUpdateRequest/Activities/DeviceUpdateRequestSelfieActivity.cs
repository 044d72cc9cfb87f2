/*
 * Takes a selfie with the front camera for a device update request. OnCreate routes the overlay's
 * capture, confirm and cancel callbacks to TakePicture, ConfirmSelfie and OnBackPressed, then
 * attaches the overlay to a camera fragment and adds that fragment to the container. Each capture
 * writes a new JPEG to the internal cache folder. OnCaptureCompleted then re-encodes it twice: at
 * quality 75 into mFilePath, the file that confirmation hands to DeviceUpdateRequestHelper, and at
 * quality 25 for the preview shown in the overlay. A camera error sets the helper's fallback
 * camera flag and finishes the activity.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Helpers;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Views;
using Garmero.Droid.Views.CameraX;
using Java.IO;
using System;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities
{
    [Activity]
    public class DeviceUpdateRequestSelfieActivity : BaseCompatActivity
    {
        #region Constants

        /// <summary>
        /// Request code passed to StartActivityForResult by Start.
        /// </summary>
        private const int REQUEST_CODE = 9000;

        #endregion

        #region Fields

        private AuthorizationDeviceModel mAuthorizationDeviceModel;
        private CameraViewFragment mCameraViewFragment;
        private DeviceUpdateRequestSelfieOverlayView mOverlayView;
        /// <summary>
        /// Path of the quality 75 copy. It stays null until a capture completes and is reset to
        /// null when the preview is cancelled.
        /// </summary>
        private string mFilePath;

        #endregion

        #region Properties

        protected override int LayoutResource => Resource.Layout.device_update_request_selfie_activity;

        #endregion

        #region Methods

        #region View

        /// <summary>
        /// The front camera fills the screen with the overlay's capture, confirm and cancel actions
        /// over it; the device the request is for comes from the intent.
        /// </summary>
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            mAuthorizationDeviceModel = IntentUtils.GetModel<AuthorizationDeviceModel>(Intent);

            mOverlayView = new DeviceUpdateRequestSelfieOverlayView(this)
            {
                OnCaptureClick = TakePicture,
                OnCaptureConfirmClick = ConfirmSelfie,
                OnCancelClick = OnBackPressed
            };

            mCameraViewFragment = new CameraViewFragment();
            mCameraViewFragment.AddOverlay(mOverlayView);
            mCameraViewFragment.CaptureCompleted = OnCaptureCompleted;
            mCameraViewFragment.CaptureError = OnCaptureError;
            // The fragment is configured with the front lens before the transaction below adds it
            // to the container.
            mCameraViewFragment.Start(Android.Hardware.Camera2.LensFacing.Front);

            // CommitAllowingStateLoss commits even after the activity state has been saved, so no
            // exception is thrown; the trade-off is that the fragment state can be lost.
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.container, mCameraViewFragment, nameof(CameraViewFragment)).CommitAllowingStateLoss();
        }

        #endregion

        #region Events

        private void TakePicture()
        {
            // Each capture gets a fresh unique .jpg name, so a retake never overwrites an earlier
            // file.
            mCameraViewFragment.CaptureImage(new File(Core.FileUtils.BuildUniqueFileNameInPath(DirectoryManager.InternalGarmeroCacheFolder, "jpg")));
        }

        private void ConfirmSelfie()
        {
            // mFilePath is null if no capture has completed or the last preview was cancelled.
            DeviceUpdateRequestHelper.OnSelfieConfirmed(this, mAuthorizationDeviceModel, mFilePath);
        }

        private void OnCaptureCompleted(File file)
        {
            // The work is posted to the UI thread because it ends by updating the overlay view.
            RunOnUiThread(async () =>
            {
                MobileAlertManager.TrackAction("DeviceUpdateRequestSelfieActivity.OnCaptureCompleted", $"Original file size: {Core.FileUtils.GetSize(file.AbsolutePath)}");

                Bitmap bitmap = null;

                try
                {
                    bitmap = await BitmapUtils.ToBitmapAsync(file.AbsolutePath, true);

                    // The quality 75 copy becomes the file that is submitted. The size is logged
                    // before and after, so tracking shows how much compression saved.
                    mFilePath = await BitmapUtils.CompressAndSave(bitmap,  Core.FileUtils.BuildUniqueFileNameInPath(DirectoryManager.InternalGarmeroCacheFolder, "jpg"), 75);

                    MobileAlertManager.TrackAction("DeviceUpdateRequestSelfieActivity.OnCaptureCompleted", $"Compressed 75 file size: {Core.FileUtils.GetSize(mFilePath)}");

                    // The quality 25 copy is used only to show the preview in the overlay.
                    var previewPath = await BitmapUtils.CompressAndSave(bitmap, Core.FileUtils.BuildUniqueFileNameInPath(DirectoryManager.InternalGarmeroCacheFolder, "jpg"), 25);

                    MobileAlertManager.TrackAction("DeviceUpdateRequestSelfieActivity.OnCaptureCompleted", $"Compressed 25 file size: {Core.FileUtils.GetSize(previewPath)}");

                    // If ToBitmapAsync fails on the preview, DecodeFileAsync is tried instead and
                    // the exception is reported, so the preview is still shown.
                    try
                    {
                        mOverlayView.SetCapture(await BitmapUtils.ToBitmapAsync(previewPath, false));
                    }
                    catch (Exception ex)
                    {
                        mOverlayView.SetCapture(await BitmapUtils.DecodeFileAsync(previewPath));

                        MobileAlertManager.Alert(ex, "OnCaptureCompleted");
                    }
                }
                finally
                {
                    // Only the decoded original is disposed here, whether or not compression
                    // succeeded. The preview bitmaps handed to the overlay are not disposed here.
                    bitmap?.Dispose();
                }
            });
        }

        private void OnCaptureError(Exception e)
        {
            MobileAlertManager.Alert(e, "DeviceUpdateRequestSelfieActivity.OnCaptureError");

            // Sets a static flag on the helper before the activity finishes. No result is set
            // here.
            DeviceUpdateRequestHelper.ShouldUseFallbackCamera = true;

            Finish();
        }
        #endregion

        public override void OnBackPressed()
        {
            // While a capture is previewed, back returns to the live camera and drops mFilePath,
            // so confirming cannot send the discarded capture. Otherwise the activity slides out
            // to the right. The overlay's cancel button also comes here.
            if (mOverlayView.IsPreviewMode)
            {
                mOverlayView.CancelPreview();

                mFilePath = null;
            }
            else
                ActivityUtils.CloseActivityToRight(this);
        }

        #endregion

        #region Navigation

        public static void Start(Activity activity, AuthorizationDeviceModel authorizationDeviceModel)
        {
            var intent = new Intent(activity, typeof(DeviceUpdateRequestSelfieActivity));

            intent.PutModel(authorizationDeviceModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        #endregion
    }
}
