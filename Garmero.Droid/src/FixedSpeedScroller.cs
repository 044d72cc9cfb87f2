/*
 * Provides a Scroller that uses one configurable duration for every scroll, 300 by default. Both
 * StartScroll overloads forward mDuration to the base class, and the duration passed by the caller
 * is ignored.
 */
using Android.Content;
using Android.Views.Animations;
using Android.Widget;

namespace Garmero.Droid
{
    public class FixedSpeedScroller : Scroller
    {
        private int mDuration = 300;

        public FixedSpeedScroller(Context context) : base(context)
        {
        }

        public FixedSpeedScroller(Context context, IInterpolator interpolator) : base(context, interpolator)
        {
        }

        public FixedSpeedScroller(Context context, IInterpolator interpolator, bool flywheel) : base(context, interpolator, flywheel)
        {
        }

        /// <summary>
        /// Callers that give no duration still get mDuration.
        /// </summary>
        public override void StartScroll(int startX, int startY, int dx, int dy) => base.StartScroll(startX, startY, dx, dy, mDuration);

        /// <summary>
        /// The duration argument is discarded in favour of mDuration.
        /// </summary>
        public override void StartScroll(int startX, int startY, int dx, int dy, int duration) => base.StartScroll(startX, startY, dx, dy, mDuration);

        /// <summary>
        /// Affects only scrolls started after this call.
        /// </summary>
        public void SetScrollDuration(int duration) => mDuration = duration;
    }
}
