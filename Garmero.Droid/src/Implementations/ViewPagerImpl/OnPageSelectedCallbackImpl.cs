/*
 * A ViewPager2 page-change callback that reports only page selections. It calls the base method
 * first, then the delegate with the new position.
 */
using System;
using AndroidX.ViewPager2.Widget;

namespace Garmero.Droid.Implementations.ViewPagerImpl
{
    public class OnPageSelectedCallbackImpl : ViewPager2.OnPageChangeCallback
    {
        private readonly Action<int> mOnPageSelected;

        public OnPageSelectedCallbackImpl(Action<int> onPageSelected)
        {
            mOnPageSelected = onPageSelected;
        }

        public override void OnPageSelected(int position)
        {
            base.OnPageSelected(position);
            mOnPageSelected(position);
        }
    }
}
