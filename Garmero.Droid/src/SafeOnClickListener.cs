/*
 * A click listener that ignores repeat clicks. The first click runs whichever action the
 * constructor received and closes mCanClickAgain, and later clicks are dropped until the reset
 * handed to ActionUtils.Try with 750 runs.
 */
using Android.Views;
using Garmero.Core;
using System;

namespace Garmero.Droid
{
    public class SafeOnClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private readonly Action mOnClickAction;
        private readonly Action<View> mOnViewClickAction;
        private bool mCanClickAgain = true;

        public SafeOnClickListener(Action action)
        {
            mOnClickAction = action;
        }

        public SafeOnClickListener(Action<View> action)
        {
            mOnViewClickAction = action;
        }

        public void OnClick(View v)
        {
            if (mCanClickAgain)
            {
                mCanClickAgain = false;
                mOnClickAction?.Invoke();
                mOnViewClickAction?.Invoke(v);
                ActionUtils.Try(() => mCanClickAgain = true, 750);
            }
        }
    }
}
