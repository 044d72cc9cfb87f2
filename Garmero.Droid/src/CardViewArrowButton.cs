/*
 * A tappable card with a label and an arrow icon, a ripple foreground taken from the current
 * activity's theme, and a guard against double taps. The label can come from the XML attributes or
 * from the setters, and the tap action is stored through OnClick.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using AndroidX.CardView.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class CardViewArrowButton : CardView
    {
        private Action mOnClick;
        private TextView mText;
        ImageView mImageView;

        public CardViewArrowButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.layout_card_arrow_button, this);

            CardElevation = PixelConvert.DpToPx(4);
            // Reads the theme's selectable item background so the card shows the standard touch
            // feedback. It uses the current activity, not the context passed in.
            var outValue = GarmeroAndroid.CurrentActivity.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.SelectableItemBackground });
            Foreground = outValue.GetDrawable(0);
            Radius = 2;

            mText = FindViewById<TextView>(Resource.Id.text);
            mImageView = FindViewById<ImageView>(Resource.Id.imageArrow);

            if (ObjectUtils.IsNotNull(attrs))
            {
                var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.CardViewArrowButton, 0, 0);
                // Index 0 is the first attribute of the CardViewArrowButton styleable, and an
                // empty string is used when it is absent.
                SetText(typedArray.GetString(0, string.Empty));
            }

            // The card stops being clickable while the action runs and becomes clickable again
            // after a delay of 300, so rapid double taps fire the action only once. A null action
            // is skipped.
            Click += (sender, args) =>
            {
                Clickable = false;
                mOnClick?.Invoke();
                ViewUtils.EnableClickableAfter(this, 300);
            };
        }

        public void SetText(int textResId)
        {
            SetText(AndroidString.Get(textResId));
        }

        public void SetText(string text)
        {
            mText.Text = text;
        }

        public void OnClick(Action onClick)
        {
            mOnClick = onClick;
        }

        /// <summary>
        /// Shows the icon view whenever a drawable is set, including if it was hidden before.
        /// </summary>
        public void SetIcon(Drawable drawable)
        {
            mImageView.SetImageDrawable(drawable);
            mImageView.SetVisible(true);
        }
    }
}
