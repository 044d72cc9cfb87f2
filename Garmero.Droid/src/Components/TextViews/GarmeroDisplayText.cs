/*
 * A framed pair of CustomTextViews, a hint and a value, inflated from one layout, with initial
 * hint and text optionally read from XML attributes. The SetText overloads all feed one
 * four-argument SetText. For an empty value it chooses between hiding the whole view, showing a
 * grey italic placeholder or showing empty text. For a non-empty value it makes the view visible
 * and applies the colour. The static helpers look up a GarmeroDisplayText by id inside a parent
 * view and call the matching instance method.
 */
using System;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using static Android.Views.View;

namespace Garmero.Droid.Components.TextViews
{
    public class GarmeroDisplayText : FrameLayout
    {
        CustomTextView mHintText;
        CustomTextView mText;

        public string Text
        {
            get { return mText.Text; }
            set { mText.Text = value; }
        }

        public string Hint
        {
            get { return mHintText.Text; }
            set { mHintText.Text = value; }
        }

        public GarmeroDisplayText(Context context) : this(context, null) { }

        public GarmeroDisplayText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.garmero_display_text_with_hint, this);
            mHintText = FindViewById<CustomTextView>(Resource.Id.display_text_hint);
            mText = FindViewById<CustomTextView>(Resource.Id.display_text);
            // Missing hint or text attributes read as empty strings. The empty text takes the
            // plain branch of SetText, so the view stays visible.
            if (attrs != null)
            {
                var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.GarmeroDisplayText, 0, 0);
                SetHint(typedArray.GetString(Resource.Styleable.GarmeroDisplayText_hint, String.Empty));
                SetText(typedArray.GetString(Resource.Styleable.GarmeroDisplayText_text, String.Empty));
            }
        }

        public void SetHint(string value)
        {
            mHintText.Text = value;
        }

        public void SetHint(int hintResId)
        {
            SetHint(AndroidString.Get(hintResId));
        }

        /// <summary>
        /// Each call replaces the click listener, so only the latest onClick runs. Clickable is
        /// turned off before onClick so quick repeat taps are ignored. Turning it back on is left
        /// to ViewUtils.EnableClickableAfter with 300.
        /// </summary>
        public void SetLinkText(string value, bool hideIfEmpty, Action onClick)
        {
            SetText(value, hideIfEmpty, false, ColorUtils.LINK);
            mText.SetOnClickListener(null);
            mText.SetOnClickListener(new CustomOnClickListener(() =>
            {
                mText.Clickable = false;
                onClick();
                ViewUtils.EnableClickableAfter(mText, 300);
            }));
        }

        public void SetFieldEmptyMessage()
        {
            mText.SetTextColor(ColorUtils.BLACK_54);
            // The markers around the sentence go through CustomTextView's SetText, which hands
            // them to TextSpannableManager.
            mText.Text = "~italic!Campo não informado!italic~";
        }

        /// <summary>
        /// Example: SetText("", true, false) hides the whole view and leaves the old text in mText.
        /// SetText("", false, false, null) clears the text in BLACK_87. SetText("abc", true, false)
        /// shows the view again, which matters after an earlier hide.
        /// </summary>
        public void SetText(string value, bool hideIfEmpty, bool showEmptyFieldMessage, Color? color = null)
        {
            if (value.IsNullOrEmpty())
            {
                if (hideIfEmpty)
                {
                    this.SetVisible(false);
                }
                else if (showEmptyFieldMessage)
                {
                    SetFieldEmptyMessage();
                }
                else
                {
                    mText.Text = string.Empty;
                    mText.SetTextColor(color ?? ColorUtils.BLACK_87);
                }
            }
            else
            {
                this.SetVisible(true);
                mText.SetTextColor(color ?? ColorUtils.BLACK_87);
                mText.Text = value;
            }
        }

        public void SetTextColor(Color color)
        {
            mText.SetTextColor(color);
        }

        internal static GarmeroDisplayText Find(View view, int resId)
        {
            return view.FindViewById<GarmeroDisplayText>(resId);
        }

        internal static void Set(View view, int resId, string text)
        {
            // Throws if resId is not a GarmeroDisplayText inside view, because the lookup result
            // is used without a null check.
            view.FindViewById<GarmeroDisplayText>(resId).SetText(text);
        }

        /// <summary>
        /// Same lookup as Set, but an empty text hides the found view.
        /// </summary>
        internal static void SetOrHide(View view, int resId, string text)
        {
            view.FindViewById<GarmeroDisplayText>(resId).SetTextOrHide(text);
        }

        public void SetTextOrHide(string value, Color color)
        {
            SetText(value, true, false, color);
        }

        public void SetOrShowEmptyFieldMessage(string value)
        {
            SetText(value, false, true);
        }

        public void SetTextOrHide(string value)
        {
            SetText(value, true, false);
        }

        public void SetText(string value)
        {
            SetText(value, false, false);
        }

        public void Hide()
        {
            this.SetVisible(false);
        }

        public void Show()
        {
            this.SetVisible(true);
        }

        internal static void SetOrShowEmptyFieldMessage(View view, int resId, string text)
        {
            view.FindViewById<GarmeroDisplayText>(resId).SetOrShowEmptyFieldMessage(text);
        }
    }
}
