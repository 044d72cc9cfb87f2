/*
 * Adapts a Func<bool> to View.IOnLongClickListener; its result goes back to Android, where true
 * marks the long click as consumed.
 */
using Android.Views;
using System;

namespace Garmero.Droid
{
    public class OnLongClickListenerImpl : Java.Lang.Object, View.IOnLongClickListener
    {
        private readonly Func<bool> mOnLongClick;

        public OnLongClickListenerImpl(Func<bool> onLongClick)
        {
            mOnLongClick = onLongClick;
        }

        public bool OnLongClick(View v)
        {
            return mOnLongClick();
        }
    }
}
