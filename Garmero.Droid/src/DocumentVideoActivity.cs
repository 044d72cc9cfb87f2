/*
 * Records a document video in steps. When the camera opens, a how-to view is shown; when that
 * finishes, a recording background showing the intent's phrase extra takes its place. A finished
 * recording opens a looping preview activity, and choosing the video there passes its path to
 * mOnVideoChoice and finishes this activity. Back and destroy both report through mOnFinish and
 * close the camera.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Garmero.Core;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Garmero.Camera.Theme", LaunchMode = LaunchMode.SingleTask)]
    public class DocumentVideoActivity : GarmeroVideoCameraActivity
    {
        public Action<string> mOnVideoChoice;
        public Action mOnFinish;

        protected override Func<string> FilePath
        {
            // The method itself is returned, so each call of FilePath() builds a fresh unique
            // path.
            get { return FileUtils.BuildUniqueVideoPath; }
        }

        /// <summary>
        /// While true, a camera close that was not started here makes the activity leave through
        /// OnBackPressed.
        /// </summary>
        private bool mShouldCloseActivity = true;

        public override void OnCameraOpen(BaseGarmeroCamera garmeroCamera)
        {
            base.OnCameraOpen(garmeroCamera);

            var documentHowToView = new DocumentHowToView(this)
            {
                OnFinishAction = () => { SetCustomView(GetRecordBackground()); }
            };

            documentHowToView.SetDocumentType(DocumentType.VIDEO);
            SetCustomView(documentHowToView);
        }

        private DocumentVideoPreviewBackground GetRecordBackground()
        {
            return new DocumentVideoPreviewBackground(this, mGarmeroVideoCamera, Intent.GetStringExtra("phrase"))
            {
                OnRecordingFinish = StartVideoPreviewLoopActivity
            };
        }

        private async void StartVideoPreviewLoopActivity(string videoPath)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("videoPath", videoPath);
            parameters.Add("isFromFrontCamera", mGarmeroVideoCamera.mIsFromFrontCamera);

            var videoPreviewActivity = await ActivityUtils.StartActivity<DocumentVideoPreviewLoopActivity>(BundleUtils.Create(parameters));
            // Awaiting the started activity gives this one its instance, so the choice callback
            // can be hooked after it starts.
            videoPreviewActivity.mOnVideoChoice = path =>
            {
                mOnVideoChoice?.Invoke(path);
                Finish();
            };
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Cleared before the camera is closed, so OnCameraClose, if it runs as a result, does
            // not call OnBackPressed again.
            mShouldCloseActivity = false;
            mOnFinish?.Invoke();
            mGarmeroVideoCamera?.CloseCamera();
            Finish();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            mShouldCloseActivity = false;
            mOnFinish?.Invoke();
            mGarmeroVideoCamera?.CloseCamera();
        }

        public override void OnCameraClose()
        {
            try
            {
                if (mShouldCloseActivity)
                {
                    OnBackPressed();
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
