using System;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Garmero.Droid
{
    /// <summary>
    /// Circular progress ring (0 to 100). SetProgressWithAnimation moves the progress to a value
    /// over a duration and then calls OnAnimationEnd with the reached value. RevertProgress is a
    /// flag the callers keep to know in which direction the ring is running.
    /// </summary>
    public class CircularProgressBar : View
    {
        private ValueAnimator mAnimator;

        public float Progress { get; private set; }

        public Color Color { get; private set; }

        public Color RingBackgroundColor { get; private set; }

        public bool RevertProgress { get; set; }

        public Action<float> OnAnimationEnd { get; set; }

        public CircularProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetColor(Color color)
        {
            Color = color;
            Invalidate();
        }

        public void SetColor(int color) => SetColor(new Color(color));

        public override void SetBackgroundColor(Color color)
        {
            RingBackgroundColor = color;
            Invalidate();
        }

        // Through View: the override is not an overload candidate here, so a plain call would pick
        // this int overload again (Color converts to int).
        public void SetBackgroundColor(int color) => ((View)this).SetBackgroundColor(new Color(color));

        public void SetProgress(float progress)
        {
            CancelAnimation();

            Progress = Math.Min(Math.Max(progress, 0), 100);
            Invalidate();
        }

        public void SetProgressWithAnimation(float progress, int duration, ITimeInterpolator interpolator = null)
        {
            CancelAnimation();

            var animator = ValueAnimator.OfFloat(Progress, progress);
            animator.SetDuration(duration);

            if (interpolator != null)
            {
                animator.SetInterpolator(interpolator);
            }

            animator.Update += (sender, e) =>
            {
                Progress = (float)e.Animation.AnimatedValue;
                Invalidate();
            };

            animator.AnimationEnd += (sender, e) =>
            {
                // A cancelled animation is replaced by a newer one; only the current one reports.
                if (mAnimator != animator)
                {
                    return;
                }

                mAnimator = null;
                Progress = progress;
                OnAnimationEnd?.Invoke(progress);
            };

            mAnimator = animator;
            animator.Start();
        }

        /// <summary>
        /// The running animation is forgotten before it is cancelled, so its end is not reported.
        /// </summary>
        private void CancelAnimation()
        {
            var animator = mAnimator;
            mAnimator = null;
            animator?.Cancel();
        }
    }
}
