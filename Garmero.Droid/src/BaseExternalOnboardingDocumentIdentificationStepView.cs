/*
 * Captures photos of an identification document or a selfie for an onboarding step and uploads
 * them. OnInitialize builds a camera fragment with a capture overlay. If that setup throws, a flag
 * makes FillFields use a fallback that takes the photo through the media plugin instead. Confirmed
 * image paths collect in mDocumentPaths, which FillFields resets, and subclasses decide through
 * OnFileConfirmed whether another photo is needed. Proceed uploads every path as a temporary file
 * and then posts a document model with the returned ids.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Views.CameraX;
using AndroidX.Fragment.App;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Android.Content.Res;
using Android.Preferences;

namespace Garmero.Droid
{
    public abstract class BaseExternalOnboardingDocumentIdentificationStepView : BaseExternalOnboardingStepView
    {
        /// <summary>
        /// Confirmed image paths in capture order. This stays null until FillFields creates it. The
        /// fallback reads its count to choose between the front and the back of a document.
        /// </summary>
        private List<string> mDocumentPaths;
        /// <summary>
        /// Path of the latest compressed capture while it waits in preview. It is appended only
        /// when the user confirms, and cleared when a back press discards the preview.
        /// </summary>
        private string mLastPath;
        /// <summary>
        /// Blocks CallFallbackCamera from running twice at once. It also makes OnBackPressed skip
        /// the preview check while the plugin camera is open.
        /// </summary>
        private bool mFallbackCameraIsPresenting = false;
        /// <summary>
        /// Set when the camera setup in OnInitialize throws, so that FillFields goes straight to
        /// the fallback and never touches fields that may not be built.
        /// </summary>
        private bool mShouldUseFallbackCamera = false;

        private ExternalOnboardingDocumentOverlayView mOverlayView;
        private CameraViewFragment mCameraViewFragment;

        protected abstract Core.DocumentType DocumentType { get; }

        /// <summary>
        /// Selfie mode picks the front lens, the overlay's selfie layout and the fallback dialog
        /// texts.
        /// </summary>
        private bool IsSelfieDocument => DocumentType == Core.DocumentType.IDENTIFICATION_SELFIE;

        protected BaseExternalOnboardingDocumentIdentificationStepView(ExternalOnboardingHostActivity activity) : base(activity, Resource.Layout.simple_camera_layout)
        {
        }

        protected override void OnInitialize(Android.Views.View view)
        {
            base.OnInitialize(view);

            try
            {
                mOverlayView = new ExternalOnboardingDocumentOverlayView(Activity, IsSelfieDocument);
                mOverlayView.OnCaptureClick = () =>
                {
                    // Each capture is written to a new unique .jpg in the cache folder. The
                    // fragment reports the result through CaptureCompleted or CaptureError.
                    mCameraViewFragment.CaptureImage(new Java.IO.File(Core.FileUtils.BuildUniqueFileNameInPath(DirectoryManager.InternalGarmeroCacheFolder, "jpg")));
                };
                mOverlayView.OnCancelClick = () => { OnBackRequested(); };
                mOverlayView.OnCaptureConfirmClick = () =>
                {
                    // Appends the previewed path. The callback handed to the subclass returns the
                    // overlay to capture state so another photo can be taken.
                    mDocumentPaths.Add(mLastPath);
                    OnFileConfirmed(mOverlayView.SetToCaptureState);
                };

                mCameraViewFragment = new CameraViewFragment();
                mCameraViewFragment.AddOverlay(mOverlayView);
                mCameraViewFragment.CaptureCompleted = OnCaptureCompleted;
                mCameraViewFragment.CaptureError = OnCaptureError;
                mCameraViewFragment.Start(IsSelfieDocument ? LensFacing.Front : LensFacing.Back);
            }
            catch (Exception e)
            {
                // Any exception here, including one from building the overlay, switches the step
                // to the fallback camera.
                mShouldUseFallbackCamera = true;

                MobileAlertManager.Alert(e, $"{nameof(BaseExternalOnboardingDocumentIdentificationStepView)}.{nameof(OnInitialize)}", $"{DocumentType}");
            }
        }

        public override void FillFields()
        {
            base.FillFields();
            // A new list drops any paths kept from an earlier visit to this step.
            mDocumentPaths = new List<string>();
            if (!mShouldUseFallbackCamera)
            {
                try
                {
                    mOverlayView.GetTitleFunc = GetTitle;
                    mOverlayView.GetMaskFunc = GetMask;
                    mOverlayView.SetToCaptureState();
                    // The fragment is added to the container each time FillFields runs, and
                    // OnMoveToBackground removes it again.
                    Activity.SupportFragmentManager.BeginTransaction().Add(Resource.Id.container, mCameraViewFragment, nameof(CameraViewFragment)).CommitAllowingStateLoss();
                }
                catch (Exception e)
                {
                    // The fallback runs on the main thread because it shows dialogs, and its task
                    // is not awaited here.
                    GarmeroMainThread.InvokeOnMainThreadAsync(CallFallbackCamera);

                    MobileAlertManager.Alert(e, $"{nameof(BaseExternalOnboardingDocumentIdentificationStepView)}.{nameof(FillFields)}", $"{DocumentType}");
                }
            }
            else
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(CallFallbackCamera);
            }
        }

        public override void OnMoveToBackground()
        {
            // Detaching the overlay and removing the fragment lets the next FillFields add them
            // again.
            mOverlayView?.DetachFromParent();
            if (mCameraViewFragment != null)
            {
                Activity.SupportFragmentManager.BeginTransaction().Remove(mCameraViewFragment).CommitAllowingStateLoss();
            }

            base.OnMoveToBackground();
        }

        public override bool OnBackPressed()
        {
            // mOverlayView is null when overlay construction failed, so the fallback-only path
            // skips the preview check.
            if (!mFallbackCameraIsPresenting && mOverlayView != null && mOverlayView.IsPreviewMode)
            {
                // In preview mode a back press throws away the pending capture and returns false.
                // In every other case it returns true.
                mLastPath = null;
                mOverlayView.SetToCaptureState();
                return false;
            }

            return true;
        }

        public override async Task<bool> Proceed()
        {
            string documentMessage = IsSelfieDocument ? "sua foto" : "seu documento";
            var safeTaskCompletionSource = new SafeTaskCompletionSource<bool>();
            BaseProgressDialog progressDialog = null;
            Activity.RunOnUiThread(() => { progressDialog = ExternalOnboardingLoading.Create(Activity, "Aguarde enquanto\nsalvamos " + documentMessage + "."); });
            // StartNew with an async lambda finishes at the lambda's first await. The real outcome
            // therefore comes from safeTaskCompletionSource, which every path through the lambda
            // sets.
            await Task.Factory.StartNew(async () =>
            {
                try
                {
                    var temporaryFileIds = await UploadFiles();
                    // A null result means one file could not be uploaded, so no document is
                    // posted.
                    if (temporaryFileIds.IsNull())
                    {
                        safeTaskCompletionSource.SetResult(false);
                        return;
                    }

                    var response = await ApiDocumentActions.Post(BuildDocumentModel(), temporaryFileIds);

                    if (!response.ResponseRequest) MobileAlertManager.TrackAction("ExternalOnboardingDocument", $"Erro no envio do Documento {response.ResponseStatusCode} -> {response.ErrorMessage}");

                    safeTaskCompletionSource.SetResult(response.ResponseRequest);
                }
                catch (Exception e)
                {
                    MobileAlertManager.Alert(e, $"{nameof(BaseExternalOnboardingDocumentIdentificationStepView)}.{nameof(Proceed)}", $"{DocumentType}");
                    safeTaskCompletionSource.SetResult(false);
                }
            });

            var success = await safeTaskCompletionSource.Task;
            if (!success)
            {
                // On failure the most recently confirmed path is removed from the list. The
                // snackbar then asks the user to try again.
                mDocumentPaths.RemoveAt(mDocumentPaths.Count - 1);
                GarmeroSnackbar.Build(Activity).WithText("Ocorreu um problema ao salvar " + documentMessage + ", por favor tente novamente.").Show();
                progressDialog.Dismiss();
                MobileAlertManager.Alert("ExternalOnboardingDocument", "Erro ao salvar documento");
            }
            else
            {
                // On success the loading dialog closes after a 700 ms delay instead of at once.
                progressDialog.DismissDelayed(700);
            }

            return success;
        }

        /// <summary>
        /// Uploads the paths one at a time and returns their public ids in the same order. It
        /// returns an empty list when there are no paths, and null as soon as any file fails.
        /// </summary>
        private async Task<List<string>> UploadFiles()
        {
            var temporaryFileIds = new List<string>();

            MobileAlertManager.TrackAction("ExternalOnboardingDocument", $"Files > {mDocumentPaths?.Count}");

            foreach (var documentPath in mDocumentPaths)
            {
                var apiGenericRequest = await ApiTemporaryFile.Post(documentPath);

                MobileAlertManager.TrackAction("ExternalOnboardingDocument", "File Path -> " + documentPath);

                if (apiGenericRequest.GetResponse(out GarmeroFileModel garmeroFileModel))
                {
                    temporaryFileIds.Add(garmeroFileModel.PublicId);
                }
                else
                {
                    MobileAlertManager.TrackAction("ExternalOnboardingDocument", $"Erro no Upload {apiGenericRequest.ResponseStatusCode} -> {apiGenericRequest.ErrorMessage}");

                    // The RemoteFileManager retry is used only when the status was OK but no model
                    // could be read. Any other status fails the whole upload.
                    if (apiGenericRequest.ResponseStatusCode == HttpStatusCode.OK)
                    {
                        MobileAlertManager.TrackAction("ExternalOnboardingDocument", "Enviando via RemoteFileManager");

                        var safeTaskCompletionSource = new SafeTaskCompletionSource<bool>();

                        var remoteFileManager = new RemoteFileManager(ApiUrl.apiTemporaryFile, documentPath);
                        remoteFileManager.OnStateChanged = (e) =>
                        {
                            // STARTED is ignored. Every other state completes the wait, and only
                            // SUCCESS with a readable response counts as true.
                            if (e.StatusEnum == RemoteFileStatusEnum.STARTED) return;

                            if (e.StatusEnum == RemoteFileStatusEnum.SUCCESS)
                            {
                                // The retry's parsed result overwrites garmeroFileModel, which
                                // line 215 then reads.
                                if (e.GetResponse(ref garmeroFileModel))
                                {
                                    safeTaskCompletionSource.SetResult(true);
                                }
                                else
                                {
                                    safeTaskCompletionSource.SetResult(false);
                                }
                            }
                            else
                            {
                                safeTaskCompletionSource.SetResult(false);
                            }
                        };

                        // The result arrives through OnStateChanged, so the code waits on the
                        // completion source after Upload returns.
                        await remoteFileManager.Upload<GarmeroFileModel>();
                        var success = await safeTaskCompletionSource.Task;
                        if (success)
                        {
                            temporaryFileIds.Add(garmeroFileModel.PublicId);
                            MobileAlertManager.TrackAction("ExternalOnboardingDocument", "Enviado com sucesso");
                        }
                        else
                        {
                            MobileAlertManager.TrackAction("ExternalOnboardingDocument", "Erro no Upload [RemoteFileManager]");
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return temporaryFileIds;
        }

        /// <summary>
        /// Decodes the captured file and saves it again at quality 75 as a new cache file, which
        /// becomes mLastPath. It then shows the bitmap in the overlay preview, all on the UI
        /// thread.
        /// </summary>
        private void OnCaptureCompleted(Java.IO.File file)
        {
            Activity.RunOnUiThread(async () =>
            {
                using var bitmap = await BitmapUtils.ToBitmapAsync(file.AbsolutePath, true);
                var compressAndSave = await BitmapUtils.CompressAndSave(bitmap, Core.FileUtils.BuildUniqueFileNameInPath(DirectoryManager.InternalGarmeroCacheFolder, "jpg"), 75);

                mLastPath = compressAndSave;
                mOverlayView.SetCapture(bitmap);
            });
        }

        /// <summary>
        /// Returns the overlay to capture state so the user can try again, then shows an error
        /// dialog and reports the exception.
        /// </summary>
        private void OnCaptureError(Exception e)
        {
            mOverlayView.SetToCaptureState();

            MaterialDialogManager.Create(Activity, Resource.String.unexpected_error_try_again);

            MobileAlertManager.Alert(e, $"BaseExternalOnboardingDocumentIdentification.{nameof(OnCaptureError)}");
        }

        /// <summary>
        /// Supplies the overlay title, which differs between capture mode and preview mode.
        /// </summary>
        protected abstract string GetTitle(bool isPreviewMode);

        /// <summary>
        /// Called after each confirmed photo. Calling takeAgainAction starts another capture.
        /// </summary>
        protected abstract void OnFileConfirmed(Action takeAgainAction);

        /// <summary>
        /// GroupType is copied from the pending document whose Type matches this step's
        /// DocumentType.
        /// </summary>
        private DocumentModel BuildDocumentModel() => new()
        {
            Type = DocumentType.ToString(),
            GroupType = Data.PendingDocuments.Find(document => document.Type == DocumentType.ToString()).GroupType
        };

        /// <summary>
        /// Shows a non-cancelable explanation dialog and waits for OK, then takes a photo with the
        /// media plugin. A selfie, a passport, an empty path list (the front) or otherwise the back
        /// of the document chooses the message. The photo is added without a preview. Cancelling,
        /// or a plugin that fails to initialize, calls OnBackRequested.
        /// </summary>
        private async Task CallFallbackCamera()
        {
            if (mFallbackCameraIsPresenting) return;

            mFallbackCameraIsPresenting = true;

            MobileAlertManager.TrackAction(nameof(BaseExternalOnboardingDocumentIdentificationStepView), "CallFallbackCamera");

            var taskCompletionSource = new TaskCompletionSource<bool>();

            var documentType = IsSelfieDocument ? "Selfie" : "Documento de Identifica\u00e7\u00e3o";

            string message;
            if (IsSelfieDocument) message = "Para continuar precisamos que voc\u00ea tire uma selfie no passo a seguir.";
            else if (Data.IdentificationDocumentType == IdentificationDocumentType.PASSPORT) message = "Para continuar precisamos que voc\u00ea tire uma foto do seu documento aberto no passo a seguir.";
            else if (mDocumentPaths.Count == 0) message = "Para continuar precisamos que voc\u00ea tire uma foto da frente do seu documento no passo a seguir.";
            else message = "Para continuar precisamos que voc\u00ea tire uma foto do verso do seu documento no passo a seguir.";

            var materialDialog = MaterialDialogManager.Create(Activity, documentType, message);
            materialDialog.SetCancelable(false);
            materialDialog.SetPositiveButton(Resource.String.ok_got_it, () => { taskCompletionSource.SetResult(true); });
            await taskCompletionSource.Task;

            if (await CrossMedia.Current.Initialize())
            {
                var mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front });
                if (mediaFile != null)
                {
                    mDocumentPaths.Add(mediaFile.Path);
                    // Here take-again opens the fallback camera again rather than the overlay.
                    OnFileConfirmed(() => { GarmeroMainThread.InvokeOnMainThreadAsync(CallFallbackCamera); });
                }
                else
                {
                    OnBackRequested();
                }
            }
            else
            {
                MobileAlertManager.Alert(nameof(BaseExternalOnboardingDocumentIdentificationStepView), "CallFallbackCamera - CrossMedia não inicializou");
                OnBackRequested();
            }

            mFallbackCameraIsPresenting = false;
        }

        /// <summary>
        /// The default mask of -1 is read by the overlay through GetMaskFunc, and subclasses may
        /// override it.
        /// </summary>
        protected virtual int GetMask() => -1;
    }
}
