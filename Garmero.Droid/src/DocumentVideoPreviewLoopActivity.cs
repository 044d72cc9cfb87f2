/*
 * Loops a recorded video from the "videoPath" extra full-screen and lets the user discard or keep
 * it. Playback starts once the TextureView's surface exists, either right away in OnCreate or
 * through the surface listener. The completion handler restarts playback until an option is
 * chosen. Discard deletes the file and closes; confirm hands the path to mOnVideoChoice and
 * closes. If playback cannot start, the error is reported,
 * GarmeroVideoCamera.CameraOpeningHasFailed is set and both this activity and
 * DocumentVideoActivity are closed.
 */
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Managers;
using Java.Lang;
using System;
using System.Linq;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Garmero.Camera.Theme")]
    public class DocumentVideoPreviewLoopActivity : BaseCompatActivity, TextureView.ISurfaceTextureListener
    {
        protected override int LayoutResource => Resource.Layout.DocumentVideoPreviewLoopActivity;
        /// <summary>
        /// Receives the video path on confirm; it is invoked null-conditionally, so having no
        /// handler is allowed.
        /// </summary>
        public Action<string> mOnVideoChoice;

        private MediaPlayer mMediaPlayer;
        private string mVideoPath;
        /// <summary>
        /// Set on confirm or on a playback error; it stops the completion handler from restarting
        /// playback.
        /// </summary>
        private bool mUserSelectedOption;

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_in);

            mVideoPath = GetIntentExtras().GetString("videoPath");

            TextureView videoTextureView = FindViewById<TextureView>(Resource.Id.videoTextureView);

            // ScaleX of -1 mirrors the video horizontally when the isFromFrontCamera extra is
            // true; the default is false.
            if (GetIntentExtras().GetBoolean("isFromFrontCamera", false))
                videoTextureView.ScaleX = -1;

            // An already-available surface gets no OnSurfaceTextureAvailable callback, so playback
            // starts directly; otherwise this activity waits for the listener.
            if (videoTextureView.IsAvailable)
                StartVideo(videoTextureView.SurfaceTexture);
            else
                videoTextureView.SurfaceTextureListener = this;

            View discardVideoBackground = FindViewById<View>(Resource.Id.layoutBackgroundDiscardVideo);
            discardVideoBackground.Background = DrawableUtils.GetDrawable(Resource.Drawable.background_half_oval, ColorUtils.WHITE);
            discardVideoBackground.Click += (obj, args) =>
            {
                // Discard deletes the file before closing and does not call mOnVideoChoice.
                Garmero.Core.FileUtils.Delete(mVideoPath);
                this.CloseActivityToRight();
            };
            // Each button background's first child is the icon view that gets the tinted drawable.
            View discardVideoButton = discardVideoBackground.GetChildren().First();
            discardVideoButton.Background = DrawableUtils.GetDrawable(Resource.Drawable.icon_cancel_filled, ColorUtils.SECONDARY);

            View confirmVideoBackground = FindViewById<View>(Resource.Id.layoutBackgroundConfirmVideo);
            confirmVideoBackground.Background = DrawableUtils.GetDrawable(Resource.Drawable.background_half_oval, ColorUtils.WHITE);
            confirmVideoBackground.Click += (obj, args) =>
            {
                mUserSelectedOption = true;
                mOnVideoChoice?.Invoke(mVideoPath);
                this.CloseActivityToRight();
            };
            View confirmVideoButton = confirmVideoBackground.GetChildren().First();
            confirmVideoButton.Background = DrawableUtils.GetDrawable(Resource.Drawable.icon_yes, ColorUtils.PRIMARY);
        }

        public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
        {
            StartVideo(surface);
        }

        void StartVideo(SurfaceTexture surfaceTexture)
        {
            try
            {
                // The player is bound to the texture's surface, given the file path and prepared
                // synchronously before Start.
                mMediaPlayer = new MediaPlayer();
                mMediaPlayer.SetSurface(new Surface(surfaceTexture));
                mMediaPlayer.SetDataSource(mVideoPath);
                mMediaPlayer.Prepare();

                // Restarts playback at each completion, giving a loop until an option or error
                // sets mUserSelectedOption.
                mMediaPlayer.Completion += (a, b) =>
                {
                    if (!mUserSelectedOption)
                        mMediaPlayer.Start();
                };

                mMediaPlayer.Start();
            }
            catch (Java.Lang.Exception e)
            {
                // Java exceptions and managed exceptions get the same handling; only the reported
                // location label differs.
                MobileAlertManager.Alert(e, nameof(DocumentVideoPreviewLoopActivity) + ".StartVideo()", MobileAlertManager.ValidateParameters(mVideoPath, surfaceTexture, mMediaPlayer, mOnVideoChoice, this));
                mUserSelectedOption = true;

                // Flags the camera failure on GarmeroVideoCamera, then closes
                // DocumentVideoActivity and this activity.
                GarmeroVideoCamera.CameraOpeningHasFailed = true;

                CloseActivity<DocumentVideoActivity>();
                this.CloseActivityToRight();
            }
            catch (System.Exception e)
            {
                MobileAlertManager.Alert(e, nameof(DocumentVideoPreviewLoopActivity) + ".StartVideo() 2", MobileAlertManager.ValidateParameters(mVideoPath, surfaceTexture, mMediaPlayer, mOnVideoChoice, this));
                mUserSelectedOption = true;

                GarmeroVideoCamera.CameraOpeningHasFailed = true;

                CloseActivity<DocumentVideoActivity>();
                this.CloseActivityToRight();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                // Null-conditional, so this also covers StartVideo never having run; any error
                // during release is swallowed.
                mMediaPlayer?.Release();
                mMediaPlayer?.Dispose();
                mMediaPlayer = null;
            }
            catch { }
        }

        /// <summary>
        /// Returning false tells the TextureView not to release the SurfaceTexture itself.
        /// </summary>
        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface) => false;
        public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height) { }
        public void OnSurfaceTextureUpdated(SurfaceTexture surface) { }
    }
}
