/*
 * A TextView that sends every text it receives through a TextSpannableManager and shows the result
 * as a spannable buffer. The manager built on the last SetText is kept, so AddClickableSentence
 * can later turn one sentence of that text into a link.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Managers;

namespace Garmero.Droid.Components.TextViews
{
    public class CustomTextView : TextView
    {
        private TextSpannableManager mSpannableManager;

        protected CustomTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CustomTextView(Context context) : base(context)
        {
        }

        public CustomTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public CustomTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public override void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            // Null text becomes an empty string. Each call replaces the manager, which drops
            // clickable sentences added to the previous text.
            mSpannableManager = new TextSpannableManager(text?.ToString() ?? string.Empty);
            var spanned = mSpannableManager.Apply();
            base.SetText(spanned, BufferType.Spannable);
        }

        /// <summary>
        /// Depends on mSpannableManager from an earlier SetText. LinkMovementMethod is what
        /// dispatches taps to clickable spans. base.SetText skips the override, which would rebuild
        /// the manager and lose the span.
        /// </summary>
        public void AddClickableSentence(string sentence, Action clickAction, Color? linkColor = null)
        {
            var spanned = mSpannableManager.AddClickableSentence(sentence, clickAction);
            MovementMethod = LinkMovementMethod.Instance;
            SetLinkTextColor(linkColor ?? ColorUtils.LINK);
            base.SetText(spanned, BufferType.Spannable);
        }
    }
}
