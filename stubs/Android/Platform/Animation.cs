// Stands in for Mono.Android's Android.Animation: animators that jump to their end value when
// started. Start raises AnimationStart, one Update with the final value and AnimationEnd; an
// animator started from inside another's end handler (a repeating chain) stays running until
// End or Cancel, so chains stop instead of looping.
using System;
using System.Collections.Generic;

namespace Android.Animation
{
    public interface ITimeInterpolator
    {
        float GetInterpolation(float input);
    }

    public abstract class Animator : Java.Lang.Object
    {
        public interface IAnimatorListener : Android.Runtime.IJavaObject
        {
            void OnAnimationStart(Animator animation);

            void OnAnimationEnd(Animator animation);

            void OnAnimationCancel(Animator animation);

            void OnAnimationRepeat(Animator animation);
        }

        /// <summary>
        /// Counts End calls in progress on this thread; while it is above zero, Start skips its own
        /// End and leaves that animator running.
        /// </summary>
        [ThreadStatic]
        private static int sEndDepth;

        private readonly List<IAnimatorListener> mListeners = new List<IAnimatorListener>();

        public void AddListener(IAnimatorListener listener)
        {
            if (listener != null)
                mListeners.Add(listener);
        }

        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;

        public virtual long Duration { get; protected set; } = 300;
        public virtual bool IsRunning { get; protected set; }
        /// <summary>
        /// Stored but never applied: values jump straight to the end, while Android runs them
        /// through the interpolator over the duration.
        /// </summary>
        public ITimeInterpolator Interpolator { get; private set; }

        public virtual void SetInterpolator(ITimeInterpolator value)
        {
            Interpolator = value;
        }

        public virtual void Start()
        {
            IsRunning = true;
            AnimationStart?.Invoke(this, EventArgs.Empty);
            foreach (var listener in mListeners.ToArray())
                listener.OnAnimationStart(this);
            ApplyEnd();
            if (sEndDepth == 0)
                End();
        }

        /// <summary>Jumps to the final value; ends the animation if it is running.</summary>
        public virtual void End()
        {
            if (!IsRunning)
                return;
            IsRunning = false;
            sEndDepth++;
            try
            {
                AnimationEnd?.Invoke(this, EventArgs.Empty);
                foreach (var listener in mListeners.ToArray())
                    listener.OnAnimationEnd(this);
            }
            finally
            {
                sEndDepth--;
            }
        }

        public virtual void Cancel()
        {
            if (!IsRunning)
                return;
            foreach (var listener in mListeners.ToArray())
                listener.OnAnimationCancel(this);
            End();
        }

        protected virtual void ApplyEnd()
        {
        }
    }

    /// <summary>Kept by the view it is set on; it never runs.</summary>
    public class StateListAnimator : Java.Lang.Object
    {
    }

    /// <summary>
    /// Holds no child animators, so Start only raises its own start and end, whereas Android's
    /// AnimatorSet plays its children.
    /// </summary>
    public class AnimatorSet : Animator
    {
        public AnimatorSet() { }
    }

    public class ValueAnimator : Animator
    {
        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }

            public ValueAnimator Animation { get; }
        }

        private object[] mValues = new object[0];

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public ValueAnimator() { }

        /// <summary>The current value: an int for OfInt/SetIntValues, a float for OfFloat.</summary>
        public object AnimatedValue { get; private set; }
        /// <summary>
        /// Only 0 before start or 1 after it, as no frames run in between.
        /// </summary>
        public float AnimatedFraction { get; private set; }
        public static ValueAnimator OfInt(params int[] values)
        {
            var animator = new ValueAnimator();
            animator.SetIntValues(values);
            return animator;
        }

        public static ValueAnimator OfFloat(params float[] values)
        {
            var animator = new ValueAnimator();
            animator.SetFloatValues(values);
            return animator;
        }

        public void SetIntValues(params int[] values)
        {
            mValues = Array.ConvertAll(values ?? new int[0], v => (object)v);
            AnimatedValue = mValues.Length > 0 ? mValues[0] : null;
        }

        private void SetFloatValues(params float[] values)
        {
            mValues = Array.ConvertAll(values ?? new float[0], v => (object)v);
            AnimatedValue = mValues.Length > 0 ? mValues[0] : null;
        }

        public virtual ValueAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        protected override void ApplyEnd()
        {
            if (mValues.Length == 0)
                return;
            AnimatedValue = mValues[mValues.Length - 1];
            AnimatedFraction = 1f;
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }
    }
}
