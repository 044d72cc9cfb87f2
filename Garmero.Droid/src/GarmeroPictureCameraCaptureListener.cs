/*
 * Drives the still-capture sequence from the results of a picture camera's session. A completed
 * request tagged FOCUS_TAG clears the autofocus trigger and restarts the repeating preview. A
 * completed request tagged TAKE_PHOTO_TAG, like every partial result, goes through Process.
 * Process is a state machine over the camera's State: it waits for focus lock, then for precapture
 * metering to start, then for it to end. Every path that captures calls CaptureStillPicture with
 * the id given through SetPreviewId.
 */
using Android.Hardware.Camera2;
using Android.Runtime;

namespace Garmero.Droid
{
    public class GarmeroPictureCameraCaptureListener : CameraCaptureSession.CaptureCallback
    {
        private readonly GarmeroPictureCamera garmeroCamera;

        /// <summary>
        /// Passed to every CaptureStillPicture and RunPrecaptureSequence call made here, so it must
        /// be set before the capture sequence starts.
        /// </summary>
        private string PreviewId { get; set; }

        public void SetPreviewId(string previewId)
        {
            PreviewId = previewId;
        }

        public GarmeroPictureCameraCaptureListener(GarmeroPictureCamera garmeroCamera)
        {
            this.garmeroCamera = garmeroCamera ?? throw new System.ArgumentNullException(nameof(garmeroCamera));
        }

        public override void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request,
            TotalCaptureResult result)
        {
            // Every completed capture clears ManualFocusEngaged, whatever its tag.
            garmeroCamera.ManualFocusEngaged = false;

            if (request.Tag?.ToString() == "FOCUS_TAG")
            {
                // Clearing the trigger before rebuilding keeps the repeating preview from
                // re-sending the focus trigger on each frame.
                garmeroCamera.mPreviewBuilder.Set(CaptureRequest.ControlAfTrigger, (Java.Lang.Object) null);

                // No callback is passed, so results of this repeating preview no longer reach this
                // listener.
                garmeroCamera.mCameraCaptureSession.SetRepeatingRequest(
                    garmeroCamera.mPreviewBuilder.Build(), null, null
                );
            }
            else if (request.Tag?.ToString() == "TAKE_PHOTO_TAG")
            {
                Process(result);
            }
        }

        public override void OnCaptureFailed(CameraCaptureSession session, CaptureRequest request, CaptureFailure failure)
        {
            Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureListener.OnCaptureFailed", "");
            garmeroCamera.ManualFocusEngaged = false;
            base.OnCaptureFailed(session, request, failure);
        }

        public override void OnCaptureProgressed(CameraCaptureSession session, CaptureRequest request,
            CaptureResult partialResult)
        {
            Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureListener.OnCaptureProgressed", "");
            // Partial results also feed Process, so State can advance before the final result
            // arrives.
            Process(partialResult);
        }

        private void Process(CaptureResult result)
        {
            Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureListener.Process", garmeroCamera.State.ToString());
            
            switch (garmeroCamera.State)
            {
                case GarmeroCameraStates.STATE_WAITING_LOCK:
                    Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureListener.Process", "STATE_WAITING_LOCK");
                    
                    //Undetermined? Camera don't have auto-focus
                    if (result.Get(CaptureResult.ControlAfState) == null)
                    {
                        // Captures at once; unlike the locked path, State is not moved to
                        // STATE_PICTURE_TAKEN here.
                        garmeroCamera.CaptureStillPicture(PreviewId);
                    }
                    else
                    {
                        // This reads the AF state into afState and compares it with the AF locked
                        // value, so the decision rests on the focus key.
                        var afState = (Java.Lang.Integer) result.Get(CaptureResult.ControlAfState);
                        if (afState == null || afState.IntValue() == (int) ControlAFState.FocusedLocked)
                        {
                            garmeroCamera.State = GarmeroCameraStates.STATE_PICTURE_TAKEN;
                            garmeroCamera.CaptureStillPicture(PreviewId);
                        }
                        else
                        {
                            // Focus is not locked, so the precapture sequence runs instead of a
                            // capture.
                            garmeroCamera.RunPrecaptureSequence(PreviewId);
                        }
                    }
                    break;
                case GarmeroCameraStates.STATE_WAITING_PRECAPTURE:
                    Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureListener.Process", "STATE_WAITING_PRECAPTURE");
                    
                    //Undetermined state, CONTROL AE state turns null when it takes too long to capture an image (photo going to gallery mode)
                    var aeState = (Java.Lang.Integer) result.Get(CaptureResult.ControlAeState);
                    // Advances once metering is under way, needs flash, or reports nothing. For
                    // example, an AE state of Precapture moves to the next stage, while Converged
                    // leaves State as it is and the next result is checked again.
                    if (aeState == null
                       || aeState.IntValue() == (int) ControlAEState.Precapture
                       || aeState.IntValue() == (int) ControlAEState.FlashRequired)
                    {
                        garmeroCamera.State = GarmeroCameraStates.STATE_WAITING_NON_PRECAPTURE;
                    }
                    break;
                case GarmeroCameraStates.STATE_WAITING_NON_PRECAPTURE:
                    Core.Managers.MobileAlertManager.TrackAction("GarmeroPictureCameraCaptureListener.Process", "STATE_WAITING_NON_PRECAPTURE");
                    
                    var state = (Java.Lang.Integer) result.Get(CaptureResult.ControlAeState);
                    // Captures once AE has left Precapture or reports nothing. State is set first,
                    // and STATE_PICTURE_TAKEN has no case, so later results of the same sequence
                    // do nothing.
                    if (state == null || state.IntValue() != (int) ControlAEState.Precapture)
                    {
                        garmeroCamera.State = GarmeroCameraStates.STATE_PICTURE_TAKEN;
                        garmeroCamera.CaptureStillPicture(PreviewId);
                    }
                    break;
            }
        }
    }
}
