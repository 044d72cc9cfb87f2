/*
 * Adapts a delegate to View.IOnTouchListener, forwarding the view and MotionEvent; returning true
 * tells Android the touch was consumed.
 */
using Android.Views;
using System;

namespace Garmero.Droid
{
    public class OnTouchListenerImpl : Java.Lang.Object, View.IOnTouchListener
    {
        private readonly Func<View, MotionEvent, bool> mOnTouch;

        public OnTouchListenerImpl(Func<View, MotionEvent, bool> onTouch)
        {
            mOnTouch = onTouch;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            return mOnTouch(v, e);
        }
    }
}
