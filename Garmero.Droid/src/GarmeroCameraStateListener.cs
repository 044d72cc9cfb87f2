/*
 * Relays camera device state changes to a BaseGarmeroCamera. An opened device starts the preview
 * session, while a disconnect or an error closes the camera; every event is logged as a tracked
 * action first.
 */
using Android.Hardware.Camera2;
using Android.Runtime;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    public class GarmeroCameraStateListener : CameraDevice.StateCallback
    {
        private readonly BaseGarmeroCamera garmeroCamera;

        public GarmeroCameraStateListener(BaseGarmeroCamera garmeroCamera)
        {
            this.garmeroCamera = garmeroCamera;
        }

        public override void OnOpened(CameraDevice cameraDevice)
        {
            MobileAlertManager.TrackAction("GarmeroCameraStateListener.OnOpened", string.Empty);
            // The open lock is released only after the preview session has been requested, and the
            // transform is configured last.
            garmeroCamera.OnCameraOpen(cameraDevice);
            garmeroCamera.CreateCameraPreviewSession();
            garmeroCamera.mCameraOpenCloseLock.Release();
            garmeroCamera.ConfigureTransform();
        }

        public override void OnDisconnected(CameraDevice cameraDevice)
        {
            MobileAlertManager.TrackAction("GarmeroCameraStateListener.OnDisconnected", string.Empty);
            garmeroCamera.CloseCamera();
        }

        public override void OnError(CameraDevice cameraDevice, [GeneratedEnum] CameraError error)
        {
            MobileAlertManager.TrackAction("GarmeroCameraStateListener.OnError", error.ToString());

            // The failure flag is static on GarmeroVideoCamera and is set before the camera is
            // closed.
            GarmeroVideoCamera.CameraOpeningHasFailed = true;
            garmeroCamera.CloseCamera();
        }
    }
}
