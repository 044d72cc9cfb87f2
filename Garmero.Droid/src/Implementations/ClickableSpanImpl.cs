/*
 * A ClickableSpan that runs a delegate on tap and ignores further taps until mCanClickAgain is set
 * back to true.
 */
using System;
using Android.Text.Style;
using Android.Views;
using Garmero.Core;

namespace Garmero.Droid.Implementations
{
    public class ClickableSpanImpl : ClickableSpan
    {
        private readonly Action mClickAction;
        private bool mCanClickAgain = true;

        public ClickableSpanImpl(Action clickAction)
        {
            mClickAction = clickAction;
        }

        public override void OnClick(View widget)
        {
            if (!mCanClickAgain)
            {
                return;
            }
            mCanClickAgain = false;
            mClickAction();
            // Resetting the flag is handed to ActionUtils.Try with 350. Until that runs, OnClick
            // returns early.
            ActionUtils.Try(() => mCanClickAgain = true, 350);
        }
    }
}
