/*
 * Runs a camera screen that photographs a document and hands back the paths of the confirmed
 * pictures. TakePicture starts the activity, sets the document type, then polls until the activity
 * is destroyed and returns the collected paths. When the camera opens, a how-to view is shown
 * first, and its finish action swaps in the preview overlay, whose taps reach OnClick. Each
 * confirmed file is appended to PictureFiles. For RG_CNH the first confirm asks for the back side
 * and the second closes the screen, while OTHERS shows the document info again after each shot.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using System;
using System.Threading.Tasks;
using Garmero.Core;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Garmero.Camera.Theme")]
    public class DocumentCameraActivity : GarmeroPictureCameraActivity, View.IOnClickListener
    {
        /// <summary>
        /// Read in OnCameraOpen and OnFileConfirmed, so it must be set before the camera opens.
        /// Types other than RG_CNH and OTHERS get the plain how-to view, and each confirm only adds
        /// a path.
        /// </summary>
        private DocumentType mDocumentType;
        private DocumentPreviewBackground mPreviewBackground;
        /// <summary>
        /// Set once a confirm has thrown; from then on, a non-null file reaching OnFileConfirmed
        /// raises an extra alert.
        /// </summary>
        private bool mConfirmRequestHasFailed;
        /// <summary>
        /// Created on the first confirmed file, so it stays null, and TakePicture returns null, if
        /// the screen closes without any confirm.
        /// </summary>
        private List<string> PictureFiles { get; set; }

        /// <summary>
        /// Given as a function, so a path is built for each capture rather than once.
        /// </summary>
        protected override Func<string> FilePath => FileUtils.BuildUniqueImagePath;
        
        
        public override void OnCameraOpen(BaseGarmeroCamera garmeroCamera)
        {
            mPreviewBackground = new DocumentPreviewBackground(this, mDocumentType);

            // The how-to view is shown first. Only its finish action installs the preview overlay
            // and routes the overlay's clicks to this activity, so OnClick receives overlay taps
            // only after the how-to ends.
            var howToView = new DocumentHowToView(this)
            {
                OnFinishAction = () =>
                {
                    SetCustomView(mPreviewBackground);
                    mPreviewBackground.SetOnClickListener(this);

                    if (mDocumentType == DocumentType.RG_CNH)
                    {
                        mPreviewBackground.ShowRgInfoFront();
                    }
                }
            };

            if (mDocumentType == DocumentType.RG_CNH)
            {
                howToView.SetRgCnhDocumentType();
            }
            else if (mDocumentType == DocumentType.OTHERS)
            {
                howToView.SetOthersDocumentType();
            }
            
            SetCustomView(howToView);
            base.OnCameraOpen(garmeroCamera);
        }

        public void SetDocumentType(DocumentType documentType)
        {
            mDocumentType = documentType;
        }
        
        public override void OnFileConfirmed(JavaFile javaFile)
        {
            try
            {
                if (ObjectUtils.IsNull(PictureFiles)) PictureFiles = new List<string>();
                
                if (!ObjectUtils.IsNull(javaFile) && mConfirmRequestHasFailed)
                {
                    MobileAlertManager.Alert("DocumentCameraActivity.OnFileConfirmed", "O arquivo foi gerado");
                }
                
                PictureFiles.Add(javaFile.AbsolutePath);

                // Leaves preview mode before choosing the next step, so a later back press closes
                // the screen instead of cancelling a preview.
                mPreviewBackground.SetPreviewMode(false);

                // RG_CNH needs two shots, assuming RgBackTaked starts false. The first confirm
                // shows the back-side info and sets the flag, and the second confirm closes the
                // screen, giving two paths.
                if (mDocumentType == DocumentType.RG_CNH)
                {
                    if (!mPreviewBackground.RgBackTaked)
                    {
                        mPreviewBackground.ShowRgInfoBack();
                        mPreviewBackground.RgBackTaked = true;
                    }
                    else
                    {
                        Close();
                    }
                }
                else if (mDocumentType == DocumentType.OTHERS)
                {
                    mPreviewBackground.ShowDocInfo();
                }
            }
            catch (System.Exception e)
            {
                mConfirmRequestHasFailed = true;
                MobileAlertManager.Alert(e, "DocumentCameraActivity.OnFileConfirmed", MobileAlertManager.ValidateParameters(javaFile, mPreviewBackground));
            }
        }
        
        public void OnClick(View v)
        {
            // Records the branch reached, so the alert names it. For example, a throw while
            // confirming reports OnClick(3); OnBackPressed then either cancels the preview or
            // closes the screen.
            var step = 0;
            
            try
            {
                if (v.Id == Resource.Id.imageTakePreview)
                {
                    step = 1;
                    GarmeroCamera.TakePreview();
                    mPreviewBackground.SetLoadingMode();
                }
                else if (v.Id == Resource.Id.imageCancelPreview)
                {
                    step = 2;
                    MobileAlertManager.TrackAction("DocumentCameraActivity.OnClick", "CancelPreview");
                    CancelPreview();
                }
                else if (v.Id == Resource.Id.imageConfirmPicture)
                {
                    step = 3;
                    MobileAlertManager.TrackAction("DocumentCameraActivity.OnClick", "ConfirmPicture");
                    GarmeroCamera.ConfirmPicture();
                }
                else if (v.Id == Resource.Id.buttonConfirmInfoDoc)
                {
                    step = 4;
                    mPreviewBackground.HideDocInfo();
                }
                else if (v.Id == Resource.Id.imageCloseCamera)
                {
                    step = 5;
                    Close();
                }
            }
            catch (System.Exception e)
            {
                MobileAlertManager.Alert(e,$"DocumentCameraActivity.OnClick({step})", MobileAlertManager.ValidateParameters(v, GarmeroCamera, mPreviewBackground));
                OnBackPressed();
            }
        }

        public void CancelPreview()
        {
            try
            {
                MobileAlertManager.TrackAction("DocumentCameraActivity.CancelPreview", "");
                GarmeroCamera.CancelPreview();

                mPreviewBackground.SetPreviewMode(false);
            }
            catch (System.Exception e)
            {
                MobileAlertManager.Alert(e, "DocumentCameraActivity - CancelPreview", MobileAlertManager.ValidateParameters(GarmeroCamera, mPreviewBackground));
            }
        }

        public override void OnBackPressed()
        {
            // In preview mode, back discards the shot and stays on the camera; otherwise the
            // camera is closed and the activity finishes.
            if (mPreviewBackground != null && mPreviewBackground.PreviewMode)
            {
                CancelPreview();
            }
            else
            {
                Close();
                base.OnBackPressed();
            }
        }

        public override void OnPreviewReady()
        {
            mPreviewBackground.SetPreviewMode(true);
            base.OnPreviewReady();
        }

        /// <summary>
        /// Resumes the caller by polling IsDestroyed every 500 ms, so the list comes back up to
        /// about half a second after the screen closes.
        /// </summary>
        public static async Task<List<string>> TakePicture(DocumentType documentType)
        {
            DocumentCameraActivity cameraActivity = await ActivityUtils.StartActivity<DocumentCameraActivity>();
            cameraActivity.SetDocumentType(documentType);
            
            while (!cameraActivity.IsDestroyed)
            {
                await Task.Delay(500);
            }

            return cameraActivity.PictureFiles;
        }

        /// <summary>
        /// An error while closing the camera is only reported, so the activity still slides down
        /// and closes.
        /// </summary>
        public void Close()
        {
            try
            {
                GarmeroCamera.CloseCamera();
            }
            catch (System.Exception e)
            {
                MobileAlertManager.Alert(e, "DocumentCameraActivity - CancelPreview");
            }

            ActivityUtils.CloseActivityToDown(this);
        }
    }
}
