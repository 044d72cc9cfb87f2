/*
 * Shows the overlay for recording a short video while the user reads a given sentence. The record
 * button cycles through three states. From idle, a tap starts a 5 s begin countdown; a tap during
 * that countdown cancels it; a tap while the camera records stops early. When the begin countdown
 * ends, recording starts and a 5 s timer drives the circular progress and the seconds label. That
 * timer's end, or the early stop, stops the camera and hands OnRecordingFinish the path returned
 * by FileUtils.FixVideoFileIfNecessary.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Phone;
using Garmero.Droid.Views.LayoutParams;
using System;

namespace Garmero.Droid
{
    public class DocumentVideoPreviewBackground : FrameLayout, View.IOnClickListener
    {
        private readonly GarmeroVideoCamera mGarmeroVideoCamera;
        private readonly LinearLayout mLayoutTop;
        private readonly LinearLayout mRecordingButton;
        private readonly TextView mRandomSentenceText;
        private readonly TextView mCenterCountDownText;
        private readonly TextView mButtonCountDownText;
        private GarmeroCountDownTimer mBeginRecordingCountDown;
        private GarmeroCountDownTimer mRemainingRecordingTimeCountDown;
        private readonly CircularProgressBar mRecordingProgressBar;
        /// <summary>
        /// Invoked without a null check from StopRecording, so it has to be set before any
        /// recording finishes.
        /// </summary>
        public Action<string> OnRecordingFinish;

        /// <summary>
        /// True from the tap that starts the begin countdown until a cancel or stop. It tells a
        /// cancel tap apart from a start tap.
        /// </summary>
        private bool mIsRecordingProcessStarted;
        public DocumentVideoPreviewBackground(Context context, GarmeroVideoCamera garmeroVideoCamera, string randomSentence) : base(context)
        {
            Inflate(context, Resource.Layout.DocumentVideoPreviewBackground, this);
            mGarmeroVideoCamera = garmeroVideoCamera;

            mLayoutTop = FindViewById<LinearLayout>(Resource.Id.layoutTop);

            mRecordingButton = FindViewById<LinearLayout>(Resource.Id.recordingButton);
            mRecordingProgressBar = FindViewById<CircularProgressBar>(Resource.Id.recordingProgressBar);
            mRecordingProgressBar.SetColor((int)ColorUtils.SECONDARY);
            mRecordingProgressBar.SetBackgroundColor((int)Color.Transparent);

            mRandomSentenceText = FindViewById<TextView>(Resource.Id.text_random_sentence);
            mCenterCountDownText = FindViewById<TextView>(Resource.Id.text_center_countdown);
            mButtonCountDownText = FindViewById<TextView>(Resource.Id.text_button_countdown);

            mRecordingButton.SetOnClickListener(this);

            FindViewById<View>(Resource.Id.recordingCircle).Background = DrawableUtils.GetDrawable(Resource.Drawable.background_circle, ColorUtils.WHITE);
            FindViewById<View>(Resource.Id.recordingBackground).Background = DrawableUtils.GetDrawable(Resource.Drawable.background_half_oval, ColorUtils.WHITE);
            FindViewById<View>(Resource.Id.recordingMeasure).Background = DrawableUtils.GetDrawable(Resource.Drawable.background_half_oval, ColorUtils.SECONDARY);

            SetRandomSentence(randomSentence);
            SetCountDownTimers();
        }

        void SetRandomSentence(string randomSentence)
        {
            mRandomSentenceText.Text = randomSentence;

            Post(() =>
            {
                // The top margin is 10% of half the screen height in dp; an 800 dp screen gives
                // 800 / 2 × 0.1 = 40 dp. It is posted to the UI queue rather than applied during
                // construction.
                var screenHeightDp = (int)(PixelConvert.PxToDp(ScreenUtils.GetScreenHeight()) / 2 * 0.1f);
                mLayoutTop.SetMarginTopInDp(screenHeightDp);
            });
        }

        /// <summary>
        /// Stops both timers, blanks both labels and clears the started flag. It serves the cancel
        /// tap and StopRecording.
        /// </summary>
        void StopRecordingInitProcess()
        {
            mBeginRecordingCountDown.Stop();
            mRemainingRecordingTimeCountDown.Stop();

            mCenterCountDownText.Text = GetBigEmptySpaceForAndroidBugWorkaround();
            mButtonCountDownText.Text = GetBigEmptySpaceForAndroidBugWorkaround();

            mIsRecordingProcessStarted = false;
        }

        void SetCountDownTimers()
        {
            // A 5000 ms countdown ticking every 1000 ms, in seconds. While more than 3 seconds
            // remain it shows the three-line heading at size 18, then the bare number at size 40.
            // On finish, StartRecording runs on the UI thread.
            mBeginRecordingCountDown = CountDownTimerBuilder.With(5000, 1000).
                OnTick(TimeUnitEnum.Seconds, (remainingTime) => ViewUtils.RunOnUiThread(() =>
                {
                    if (remainingTime > 3)
                    {
                        mCenterCountDownText.TextSize = 18;
                        mCenterCountDownText.Text = "A GRAVAÇÃO\nINICIARÁ\nEM";
                    }
                    else
                    {
                        mCenterCountDownText.Text = remainingTime.ToString();
                        mCenterCountDownText.TextSize = 40;
                    }
                })).
                OnFinish(() => ViewUtils.RunOnUiThread(StartRecording));

            // A 5000 ms timer ticking every 10 ms, with remaining time in ms. The label changes
            // only on exact multiples of 1000, and progress is the remaining percentage: 2500 ms
            // gives 2500 × 100 / 5000 = 50.
            mRemainingRecordingTimeCountDown = CountDownTimerBuilder.With(5000, 10).OnTick((remainingTime) => ViewUtils.RunOnUiThread(() =>
            {
                if (remainingTime % 1000 == 0)
                    mButtonCountDownText.Text = (remainingTime / 1000).ToString();

                mRecordingProgressBar.SetProgress(remainingTime * 100 / 5000);

            })).OnFinish(() => ViewUtils.RunOnUiThread(StopRecording));
        }

        void StartRecording()
        {
            mCenterCountDownText.Text = GetBigEmptySpaceForAndroidBugWorkaround();
            // Progress starts full and the remaining-time timer drains it toward zero.
            mRecordingProgressBar.SetProgress(100);

            // The remaining-time timer is passed as a callback, so it starts when the camera
            // invokes it rather than here.
            mGarmeroVideoCamera.StartRecording(() => mRemainingRecordingTimeCountDown.Init(true));
        }

        void StopRecording()
        {
            // Stopping both timers here means an early stop by tap leaves no running timer to call
            // StopRecording again.
            StopRecordingInitProcess();
            mButtonCountDownText.Text = GetBigEmptySpaceForAndroidBugWorkaround();
            mRecordingProgressBar.SetProgress(0);

            mGarmeroVideoCamera.StopRecording();

            // The path is read from the camera after StopRecording and passed through
            // FixVideoFileIfNecessary before the callback.
            OnRecordingFinish(FileUtils.FixVideoFileIfNecessary(mGarmeroVideoCamera.mFilePath));
        }

        public void OnClick(View v)
        {
            // Clickability is dropped while the tap is handled and restored by
            // EnableClickableAfter 150 ms later.
            mRecordingButton.Clickable = false;

            // An active recording is checked first, so a tap while recording always stops it,
            // whatever the started flag holds.
            if (mGarmeroVideoCamera.mIsRecording)
            {
                StopRecording();
                mIsRecordingProcessStarted = false;
            }
            else if (mIsRecordingProcessStarted)
            {
                StopRecordingInitProcess();
            }
            else
            {
                mIsRecordingProcessStarted = true;
                mBeginRecordingCountDown.Init(true);
            }

            mRecordingButton.EnableClickableAfter(150);
        }

        /// <summary>
        /// Returns a run of spaces, used instead of an empty string to blank the countdown labels.
        /// </summary>
        string GetBigEmptySpaceForAndroidBugWorkaround() => "                 ";
    }
}
