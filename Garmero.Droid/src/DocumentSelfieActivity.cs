/*
 * Runs a front-camera selfie capture for a document step and returns the saved picture's path to
 * an awaiting caller. TakeSelfie asks for camera permission, starts this activity and waits on a
 * task. The task completes with null if permission is refused. Once the camera opens, an
 * instruction view is shown first. When it finishes, a preview overlay replaces it, and the
 * overlay's callbacks drive the camera's preview, cancel and confirm steps. A confirmed file
 * stores its path and closes the activity, and closing invokes OnActivityFinish, which completes
 * the task with that path.
 */
using Android.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils;
using Java.IO;
using System;
using System.Threading.Tasks;
using Android.Views;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Garmero.Camera.Theme")]
    public class DocumentSelfieActivity : GarmeroPictureCameraActivity
    {
        /// <summary>
        /// Hands the base class a delegate rather than a fixed string, so a new unique path is
        /// built each time the base class invokes it.
        /// </summary>
        protected override Func<string> FilePath => FileUtils.BuildUniqueImagePath;

        DocumentSelfiePreviewBackground mPreviewBackground;
        /// <summary>
        /// Absolute path of the confirmed picture. It stays null when the activity closes without a
        /// confirmation, for example on back press, and TakeSelfie then returns null.
        /// </summary>
        string mSelfieFile;
        /// <summary>
        /// Set when handling a confirmed file throws, so a later confirmation that does carry a
        /// file raises an extra alert.
        /// </summary>
        private bool mConfirmRequestHasFailed;
        /// <summary>
        /// Assigned by TakeSelfie after the activity starts; CloseActivity invokes it, and that is
        /// what completes the awaiting task.
        /// </summary>
        Action OnActivityFinish { get; set; }

        public override void OnCameraOpen(BaseGarmeroCamera garmeroCamera)
        {
            mPreviewBackground = new DocumentSelfiePreviewBackground(this, GarmeroCamera);

            mPreviewBackground.OnPreviewRequested = () =>
            {
                GarmeroCamera.TakePreview();
            };
            mPreviewBackground.OnCancelPreviewRequested = () =>
            {
                GarmeroCamera.CancelPreview();
            };
            mPreviewBackground.OnConfirmPreviewRequested = () =>
            {
                GarmeroCamera.ConfirmPicture();
            };

            // The how-to view is shown first; the preview overlay only replaces it when the how-to
            // view runs its finish action.
            var documentHowToView = new DocumentHowToView(this)
            {
                OnFinishAction = () =>
                {
                    SetCustomView(mPreviewBackground);
                }
            };

            documentHowToView.SetSelfieDocument();
            SetCustomView(documentHowToView);

            base.OnCameraOpen(garmeroCamera);
        }

        public override void OnFileConfirmed(JavaFile javaFile)
        {
            try
            {
                // The tracked text records whether the confirmed file is null.
                MobileAlertManager.TrackAction(nameof(DocumentSelfieActivity) + "." + nameof(OnFileConfirmed), $"Arquivo: {ObjectUtils.IsNull(javaFile)}");

                if (javaFile != null && mConfirmRequestHasFailed)
                {
                    MobileAlertManager.Alert(nameof(DocumentSelfieActivity) + "." + nameof(OnFileConfirmed), "O arquivo foi gerado");
                }

                // A null javaFile throws here, so the catch sets the failure flag and the activity
                // stays open instead of closing.
                mSelfieFile = javaFile.AbsolutePath;
                mPreviewBackground.SetPreviewMode(false);

                CloseActivity();
            }
            catch (Exception ex)
            {
                mConfirmRequestHasFailed = true;
                MobileAlertManager.Alert(ex, nameof(DocumentSelfieActivity) + "." + nameof(OnFileConfirmed), MobileAlertManager.ValidateParameters(javaFile, mPreviewBackground));
            }
        }

        public override void OnBackPressed()
        {
            // The overlay gets the first chance at the back press; when it returns true the press
            // is consumed and the activity stays open.
            if (ObjectUtils.IsNotNull(mPreviewBackground) && mPreviewBackground.OnBackPressed())
            {
                return;
            }

            // Closes the camera and fires OnActivityFinish before the default handling, so the
            // awaiting task completes with whatever path is stored, usually null.
            CloseActivity();
            base.OnBackPressed();
        }

        public override void OnPreviewReady()
        {
            // The overlay is only switched into preview mode once the base class reports the
            // preview is ready.
            mPreviewBackground.SetPreviewMode(true);
            base.OnPreviewReady();
        }

        public override void OnCameraCreated(BaseGarmeroCamera baseGarmeroCamera)
        {
            baseGarmeroCamera.ShouldUseFrontCamera = true;
        }

        void CloseActivity()
        {
            try
            {
                // A failure while closing the camera is only reported, so the activity still
                // closes and the finish callback still fires.
                GarmeroCamera.CloseCamera();
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, nameof(DocumentSelfieActivity) + " - CancelPreview");
            }

            ActivityUtils.CloseActivityToDown(this);
            OnActivityFinish?.Invoke();
        }

        public static async Task<string> TakeSelfie()
        {
            var tcs = new SafeTaskCompletionSource<string>();

            // The first callback runs when the camera permission is available and starts the
            // activity; the second completes the task with null.
            PermissionActivity.Create(ActionPermission.TAKE_SELFIE, AppPermission.CAMERA, async alreadyHave =>
            {
                var selfieDocumentActivity = await ActivityUtils.StartActivity<DocumentSelfieActivity>();
                selfieDocumentActivity.OnActivityFinish = () =>
                {
                    // Reads mSelfieFile when the activity finishes, not when the handler is
                    // attached, so it returns the confirmed path or null.
                    tcs.SetResult(selfieDocumentActivity.mSelfieFile);
                };
            }, () =>
            {
                tcs.SetResult(null);
            });

            return await tcs.Task;
        }
    }
}
