// Stands in for Mono.Android's Android.Views.Animations: view animations and interpolators that
// keep their settings. Nothing moves on screen.
using Android.Animation;

namespace Android.Views.Animations
{
    public interface IInterpolator : ITimeInterpolator
    {
    }

    public enum Dimension
    {
        Absolute = 0,
        RelativeToSelf = 1,
        RelativeToParent = 2
    }

    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2
    }

    public class BaseInterpolator : Java.Lang.Object, IInterpolator
    {
        /// <summary>
        /// Returns input unchanged, so a bare BaseInterpolator acts as linear; Android's
        /// BaseInterpolator is abstract.
        /// </summary>
        public virtual float GetInterpolation(float input) => input;
    }

    public class LinearInterpolator : BaseInterpolator
    {
    }

    public class AccelerateInterpolator : BaseInterpolator
    {
        private readonly float mFactor;

        public AccelerateInterpolator(float factor)
        {
            mFactor = factor;
        }

        public override float GetInterpolation(float input) => (float)System.Math.Pow(input, 2 * mFactor);
    }

    public class DecelerateInterpolator : BaseInterpolator
    {
        public override float GetInterpolation(float input) => 1f - (1f - input) * (1f - input);
    }

    public class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;

        public Animation() { }

        public long Duration { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
        public IInterpolator Interpolator { get; set; }
        public int InterpolatorResourceId { get; private set; }
        public bool IsInitialized { get; private set; }

        public void SetInterpolator(IInterpolator interpolator)
        {
            Interpolator = interpolator;
        }

        public void SetInterpolator(Android.Content.Context context, int resId)
        {
            // Only records the id and leaves Interpolator unchanged; Android loads the
            // interpolator from the resource and applies it.
            InterpolatorResourceId = resId;
        }

        /// <summary>Called by the view that starts the animation.</summary>
        public virtual void Initialize(int width, int height, int parentWidth, int parentHeight)
        {
            IsInitialized = true;
        }

        public void Reset()
        {
            IsInitialized = false;
        }
    }

    public class ScaleAnimation : Animation
    {
        /// <summary>
        /// The pivot types and values are dropped, while Android keeps them to place the scaling
        /// centre.
        /// </summary>
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
        {
            FromX = fromX;
            ToX = toX;
            FromY = fromY;
            ToY = toY;
        }

        public float FromX { get; }
        public float ToX { get; }
        public float FromY { get; }
        public float ToY { get; }
    }

    public static class AnimationUtils
    {
        /// <summary>Animation resources are not parsed: a plain animation that remembers its id.</summary>
        public static Animation LoadAnimation(Android.Content.Context context, int id)
        {
            return new LoadedAnimation(id);
        }

        private sealed class LoadedAnimation : Animation
        {
            public LoadedAnimation(int resourceId)
            {
                ResourceId = resourceId;
            }

            public int ResourceId { get; }
        }
    }
}
