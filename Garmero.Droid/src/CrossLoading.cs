/*
 * A looping progress indicator built from a CircularProgressBar and a label. Start sweeps the
 * progress from 0 to 100 over 1500 ms, then uses the bar's animation-end callback to reverse
 * direction, repeating back and forth while mRunning is true. The bar's RevertProgress flag
 * records which way the current sweep runs. Stop only clears the flag, so the sweep in progress
 * finishes and the loop ends at its next end callback.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Garmero.Droid.Components.TextViews;
using System;

namespace Garmero.Droid
{
    public class CrossLoading : FrameLayout
    {
        #region Fields

        private const int START_PROGRESS = 0;
        private const int END_PROGRESS = 100;
        private const int PROGRESS_INTERVAL = 1500;

        private CustomTextView mTextView;
        private CircularProgressBar mCircularProgressBar;

        /// <summary>
        /// Read by the end callback: once false, no further sweep is scheduled.
        /// </summary>
        private bool mRunning;

        #endregion

        #region Properties

        public string Text
        {
            set => mTextView.Text = value;
        }

        #endregion

        #region Ctor

        public CrossLoading(Context context) : this(context, null)
        {
        }

        public CrossLoading(Context context, IAttributeSet attrs) : base(context, attrs)
            => Init(context);

        #endregion

        #region Methods
        private void Init(Context context)
        {
            View view = Inflate(context, Resource.Layout.layout_cross_loading, this);

            mTextView = view.FindViewById<CustomTextView>(Resource.Id.textView);
            mCircularProgressBar = view.FindViewById<CircularProgressBar>(Resource.Id.circularProgressBar);

            mCircularProgressBar.SetBackgroundColor((int)Color.Transparent);
        }

        public void SetColor(Color color)
            => mCircularProgressBar.SetColor((int)color);

        public void Start()
        {
            // Posted to the UI thread because it changes view state and starts animations.
            ViewUtils.RunOnUiThread(() =>
            {
                mRunning = true;
                mCircularProgressBar.RevertProgress = false;
                mCircularProgressBar.SetProgress(START_PROGRESS);

                mCircularProgressBar.SetProgressWithAnimation(END_PROGRESS, PROGRESS_INTERVAL, new LinearInterpolator());

                // Replaces the callback from any earlier Start, so calling Start again restarts
                // from 0 with a single loop.
                mCircularProgressBar.OnAnimationEnd = (float progress) =>
                {
                    if (!mRunning)
                        return;

                    if (!mCircularProgressBar.RevertProgress)
                    {
                        // Convert.ToInt32 rounds the float, so an end value of 99.6 counts as 100
                        // and triggers the reverse sweep. An end value that rounds to neither
                        // limit schedules nothing further.
                        if (Convert.ToInt32(progress) == END_PROGRESS)
                        {
                            mCircularProgressBar.RevertProgress = true;
                            mCircularProgressBar.SetProgressWithAnimation(START_PROGRESS, PROGRESS_INTERVAL, new LinearInterpolator());
                        }
                    }
                    else
                    {
                        if (Convert.ToInt32(progress) == START_PROGRESS)
                        {
                            mCircularProgressBar.RevertProgress = false;
                            mCircularProgressBar.SetProgressWithAnimation(END_PROGRESS, PROGRESS_INTERVAL, new LinearInterpolator());
                        }
                    }
                };
            });
        }

        public void Stop()
            => mRunning = false;

        #endregion
    }
}
