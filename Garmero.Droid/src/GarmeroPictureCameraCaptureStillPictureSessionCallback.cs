/*
 * Pairs a finished still capture with the file written by the image listener, then either shows
 * the preview or discards it. The constructor hooks the listener's OnFileReady to store the file,
 * and OnCaptureCompleted looks up the preview by the id given at construction. Because the file
 * may arrive after the capture result, OnFileReady waits for the stored file to change before
 * attaching it. A preview flagged Deleted has its file deleted and is dropped from the camera's
 * Previews; any other preview triggers the camera's preview-ready handling.
 */
using Android.Hardware.Camera2;
using System.Linq;

namespace Garmero.Droid
{
    public class GarmeroPictureCameraCaptureStillPictureSessionCallback : CameraCaptureSession.CaptureCallback
    {
        private readonly GarmeroPictureCamera garmeroCamera;
        private readonly string previewId;
        /// <summary>
        /// Written by the image listener's callback and reset to null after each use, so the next
        /// capture waits for its own file.
        /// </summary>
        private JavaFile mCurrentFile;

        public GarmeroPictureCameraCaptureStillPictureSessionCallback(GarmeroPictureCamera garmeroCamera, string previewId, GarmeroPictureCameraImageAvailableListener garmeroCameraImageAvailableListener)
        {
            this.garmeroCamera = garmeroCamera ?? throw new System.ArgumentNullException("owner");
            this.previewId = previewId;

            // Overwrites the listener's OnFileReady, so files go to whichever callback was
            // constructed last with this listener.
            garmeroCameraImageAvailableListener.OnFileReady = (file) =>
            {
                mCurrentFile = file;
            };
        }

        public override void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result)
        {
            Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureStillPictureSessionCallback.OnCaptureCompleted", "PreviewId: " + previewId);
            // SingleOrDefault throws if two previews share the id; a missing preview is only
            // logged.
            var preview = garmeroCamera.Previews.SingleOrDefault(p => p.Id == previewId);

            if (Core.ObjectUtils.IsNotNull(preview))
            {
                Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureStillPictureSessionCallback.OnCaptureCompleted", "Achou preview");
                OnFileReady(preview);
            }
            else
            {
                Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureStillPictureSessionCallback.OnCaptureCompleted", "Não achou preview");
            }
        }

        /// <summary>
        /// Not awaited by OnCaptureCompleted, so the capture callback returns while the file is
        /// still pending.
        /// </summary>
        private async void OnFileReady(GarmeroPictureCameraPreviewModel preview)
        {
            if (Core.ObjectUtils.IsNull(mCurrentFile))
            {
                Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureStillPictureSessionCallback.OnFileReady", "File ainda nulo, aguardando device");
                // Resumes once mCurrentFile takes a new value, that is, once the image listener
                // has reported the saved picture.
                await Core.ValueWatcher.WaitValueChange(() => mCurrentFile);
            }
            
            Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureStillPictureSessionCallback.OnFileReady", "File recebido");
            preview.JavaFile = mCurrentFile;
            
            // Checked after the wait, so a preview marked deleted while its file was being written
            // still has that file removed.
            if (preview.Deleted)
            {
                Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureStillPictureSessionCallback.OnFileReady", "Preview deletado");
                preview.JavaFile?.Delete();

                // Any exception from the removal is swallowed.
                if (garmeroCamera.Previews.Contains(preview))
                {
                    try
                    {
                        garmeroCamera.Previews.Remove(preview);
                    }
                    catch { }
                }
            }
            else
            {
                Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureStillPictureSessionCallback.OnFileReady", "OnPreviewReady");
                garmeroCamera.OnPrewiewReady();
            }
            
            mCurrentFile = null;
        }
    }
}
