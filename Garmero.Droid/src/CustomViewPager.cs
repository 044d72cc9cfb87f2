/*
 * A ViewPager whose swiping, touch handling and scroll speed can be controlled. Swiping is set by
 * the swipeable XML attribute and by SetWipeableEnabled, while TouchEnabled blocks all touch
 * dispatch until it is set again, for example by EnableTouchAfter. The constructor installs a
 * FixedSpeedScroller and an adapter whose page count follows the number of child views.
 */
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Garmero.Core;
using System;

namespace Garmero.Droid
{
    [Obsolete]
    public class CustomViewPager : ViewPager
    {
        private Scroller mCustomScroller;
        public bool TouchEnabled { get; set; }

        public Scroller CustomScroller
        {
            get => mCustomScroller;
            set
            {
                // Writes the Java ViewPager's private mScroller field through JNI so page changes
                // use the given Scroller; a null value is kept locally but not written.
                IntPtr scroller_field = JNIEnv.GetFieldID(JNIEnv.FindClass("androidx/viewpager/widget/ViewPager"), "mScroller", "Landroid/widget/Scroller;");
                if (value != null)
                {
                    JNIEnv.SetField(Handle, scroller_field, value.Handle);
                }
                mCustomScroller = value;
            }
        }
        private bool mSwipeable = true;

        public CustomViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomViewPager);

            try
            {
                // Defaults to true when the attribute is absent; Recycle runs in finally, so the
                // TypedArray is returned even if the read fails.
                mSwipeable = a.GetBoolean(Resource.Styleable.CustomViewPager_swipeable, true);
            }
            finally
            {
                a.Recycle();
            }

            TouchEnabled = true;
            CustomScroller = new FixedSpeedScroller(Context, new DecelerateInterpolator());

            Adapter = new DefaultPagerAdapter(() => ChildCount);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return this.mSwipeable && base.OnTouchEvent(e);
        }

        public override bool OnInterceptHoverEvent(MotionEvent e)
        {
            return this.mSwipeable && base.OnInterceptHoverEvent(e);
        }

        public void SetWipeableEnabled(bool enabled)
        {
            this.mSwipeable = enabled;
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // With swiping off, Move events are reported as handled without being dispatched, so
            // no drag occurs while other actions still reach the base class.
            if (!mSwipeable && e.Action == MotionEventActions.Move)
            {
                return true;
            }
            if (TouchEnabled)
            {
                // Exceptions from base dispatch are swallowed, and the event is reported as
                // handled, just as when touch is disabled.
                try
                {
                    return base.DispatchTouchEvent(e);
                }
                catch { }
            }
            return true;
        }

        public void EnableTouchAfter(int millis)
        {
            // This only re-enables touch; callers set TouchEnabled to false themselves beforehand.
            ActionUtils.RunAfter(() => TouchEnabled = true, millis);
        }
    }
}
