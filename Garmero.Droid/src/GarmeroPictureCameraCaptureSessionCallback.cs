/*
 * Sets up the preview once a picture camera's capture session is configured. If a device is still
 * present, it stores the session and keeps a plain preview request. It then sends one capture with
 * auto control, continuous-picture focus and a focus start trigger, and starts the repeating
 * preview. A failed configuration is only logged.
 */
using Android.Hardware.Camera2;

namespace Garmero.Droid
{
    public class GarmeroPictureCameraCaptureSessionCallback : CameraCaptureSession.StateCallback
    {
        private readonly GarmeroPictureCamera garmeroCamera;

        public GarmeroPictureCameraCaptureSessionCallback(GarmeroPictureCamera garmeroCamera)
        {
            this.garmeroCamera = garmeroCamera ?? throw new System.ArgumentNullException("owner");
        }

        public override void OnConfigureFailed(CameraCaptureSession session)
        {
            Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureSessionCallback.OnConfigureFailed", session?.ToString());
        }

        public override void OnConfigured(CameraCaptureSession session)
        {
            // With no camera device left, the session is neither stored nor used.
            if (garmeroCamera.mCameraDevice == null)
            {
                Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureSessionCallback.OnConfigured", "CameraDevice NULL");
                return;
            }
            
            Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureSessionCallback.OnConfigured", session?.ToString());
            garmeroCamera.mCameraCaptureSession = session;

            try
            {
                // PreviewRequest is built before the focus settings are applied, so the repeating
                // preview carries none of them, while the single capture below does. The builder
                // keeps the settings, so later builds from it include them until they are changed.
                garmeroCamera.PreviewRequest = garmeroCamera.mPreviewBuilder.Build();
                garmeroCamera.mPreviewBuilder.Set(CaptureRequest.ControlMode, (int) ControlMode.Auto);
                garmeroCamera.mPreviewBuilder.Set(CaptureRequest.ControlAfMode, (int) ControlAFMode.ContinuousPicture);
                garmeroCamera.mPreviewBuilder.Set(CaptureRequest.ControlAfTrigger, (int) ControlAFTrigger.Start);

                garmeroCamera.mCameraCaptureSession.Capture(garmeroCamera.mPreviewBuilder.Build(), garmeroCamera.CaptureCallback,
                    garmeroCamera.mBackgroundHandler);

                garmeroCamera.mCameraCaptureSession.SetRepeatingRequest(
                    garmeroCamera.PreviewRequest, garmeroCamera.CaptureCallback, garmeroCamera.mBackgroundHandler);
            }
            catch (CameraAccessException e)
            {
                Core.Managers.MobileAlertManager.Alert(e, "GarmeroPictureCameraCaptureSessionCallback.OnConfigured");
                e.PrintStackTrace();
            }
        }
    }
}
