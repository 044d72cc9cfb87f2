/*
 * Records a video through the system video-capture intent and reports the output path to a static
 * callback. Start stores the callback and launches this activity with duration and quality extras.
 * On first creation, OnCreate reads the extras and launches the capture with a fresh unique path,
 * while a recreated instance only restores that path. Any result with the matching request code
 * finishes the activity, and OnDestroy hands the path to the callback.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using System;
using AndroidX.AppCompat.App;
using Garmero.Core;

namespace Garmero.Droid
{
    [Activity(Label = "", Icon = "@drawable/icon_garmero", Theme = "@style/MyTheme.NoWindowTranslucentStatus", ScreenOrientation = ScreenOrientation.Unspecified, WindowSoftInputMode = Android.Views.SoftInput.StateHidden | Android.Views.SoftInput.AdjustResize)]
    public class VideoRecordActivity : AppCompatActivity
    {
        public const string PARAM_DURATION_LIMIT = nameof(PARAM_DURATION_LIMIT);
        public const string PARAM_MEDIA_QUALITY = nameof(PARAM_MEDIA_QUALITY);

        private const int VIDEO_REQUEST_CODE = 55;

        /// <summary>
        /// Static, so it outlives the activity instance; each Start overwrites it, and invoking it
        /// does not clear it.
        /// </summary>
        private static System.Action<string> mOnRecordFinished;

        private int mDurationLimitInMilliseconds;
        private int mMediaQuality;

        private string mPath;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // -1 means no duration limit, and the quality defaults to 0 when no extra was passed.
            mDurationLimitInMilliseconds = Intent.GetIntExtra(PARAM_DURATION_LIMIT, -1);
            mMediaQuality = Intent.GetIntExtra(PARAM_MEDIA_QUALITY, 0);

            // A recreated activity restores the pending path and does not launch a second capture.
            if (savedInstanceState != null)
            {
                mPath = savedInstanceState.GetString(nameof(mPath));
                return;
            }

            RunOnUiThread(StartVideoIntent);
        }

        private void StartVideoIntent()
        {
            var videoIntent = new Intent(MediaStore.ActionVideoCapture);

            if (mDurationLimitInMilliseconds != -1)
            {
                // The limit goes out in whole seconds, truncated: 15500 ms becomes 15.5 and then
                // 15.
                videoIntent.PutExtra(MediaStore.ExtraDurationLimit, (int)TimeSpan.FromMilliseconds(mDurationLimitInMilliseconds).TotalSeconds);
            }

            videoIntent.PutExtra(MediaStore.ExtraVideoQuality, mMediaQuality);

            mPath = FileUtils.BuildUniqueVideoPath();
            var file = new JavaFile(mPath);

            if ((int)Build.VERSION.SdkInt >= 24)
            {
                videoIntent.PutExtra(MediaStore.ExtraOutput, AndroidUtils.BuildFileProvider(file));
            }
            else
            {
                videoIntent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(file));
            }

            StartActivityForResult(videoIntent, VIDEO_REQUEST_CODE);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == VIDEO_REQUEST_CODE)
            {
                // Finishes on any result code, including a cancelled capture.
                Finish();
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Keeps the path across recreation so OnDestroy reports the same file that was
            // requested.
            outState.PutString(nameof(mPath), mPath);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Runs only when the screen is finishing, and reports the path even if the file was
            // never written.
            if (IsFinishing)
            {
                mOnRecordFinished?.Invoke(mPath);
            }
        }

        /// <summary>
        /// Stores the callback before starting the activity, so the callback is already set when
        /// the new screen later finishes.
        /// </summary>
        public static void Start(int durationLimitInMilliseconds, System.Action<string> onRecordFinished, int mediaQuality = 0)
        {
            var bundle = BundleUtils.Create(PARAM_MEDIA_QUALITY, mediaQuality);

            bundle.PutInt(PARAM_DURATION_LIMIT, durationLimitInMilliseconds);

            mOnRecordFinished = onRecordFinished;

            ActivityUtils.StartActivity(typeof(VideoRecordActivity), bundle);
        }
    }
}
