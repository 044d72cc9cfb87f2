/*
 * Provides a Button that takes one of several preset looks from a button_style XML attribute or
 * from SetGarmeroStyle. Each preset sets the text colour and background drawable together. On
 * creation it applies a semibold base text style and then the chosen preset, and an explicit
 * textColor or start icon from XML overrides or adds to it. Clicks are attached through OnClick,
 * which wraps the action in a SafeOnClickListener. When attached to a window, it gives itself a
 * minimum width if none was set.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils;
using Resource = Garmero.Droid.Resource;

namespace Garmero.Droid
{
    public class GarmeroButton : Button
    {
        /// <summary>
        /// Write-only: null removes the click listener, and any other action replaces the current
        /// one.
        /// </summary>
        public Action OnClick
        {
            set
            {
                if (value.IsNull())
                    SetOnClickListener(null);
                else
                    SetOnClickListener(new SafeOnClickListener(value));
            }
        }

        public GarmeroButton(Context context) : base(context) => Initialize(null);

        public GarmeroButton(Context context, IAttributeSet attrs) : base(context, attrs) => Initialize(attrs);

        public GarmeroButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) => Initialize(attrs);

        void Initialize(IAttributeSet attrs)
        {
            // Applied first, so the preset and any XML textColor that follow can override its
            // colour.
            TextViewUtils.SetStyle(this, Droid.Resource.Style.SemiBoldTheme14);

            var array = Context.ObtainStyledAttributes(attrs, Resource.Styleable.GarmeroButton, 0, 0);

            if (array != null)
            {
                // The preset falls back to PINK when button_style is missing.
                var style = TypedArrayUtils.GetEnum(array, Resource.Styleable.GarmeroButton_button_style, GarmeroButtonStyle.PINK);
                SetGarmeroStyle(style);

                var textColor = TypedArrayUtils.GetColor(array, Resource.Styleable.GarmeroButton_android_textColor);

                // Runs after the preset, so an explicit XML textColor wins over the preset's
                // colour.
                if (textColor.HasValue)
                    SetTextColor(textColor.Value);

                var icon = TypedArrayUtils.GetDrawableCompat(array, Resource.Styleable.GarmeroButton_drawableStart);

                // The icon is placed at the start only, using its intrinsic bounds; the other
                // three drawable slots are cleared.
                if (icon != null)
                    SetCompoundDrawablesWithIntrinsicBounds(icon, null, null, null);
            }
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // A MinWidth of 0 means none was set, so the button gets 111dp converted to pixels;
            // any other value set in XML or code is kept.
            if (MinWidth == 0)
                SetMinWidth(PixelConvert.DpToPx(111));
        }

        public void SetGarmeroStyle(GarmeroButtonStyle garmeroButtonStyle)
        {
            // A value not listed here leaves the current look unchanged.
            switch (garmeroButtonStyle)
            {
                case GarmeroButtonStyle.PINK:
                    SetPinkStyle();
                    break;
                case GarmeroButtonStyle.BLUE:
                    SetBlueStyle();
                    break;
                case GarmeroButtonStyle.WHITE:
                    SetWhiteStyle();
                    break;
                case GarmeroButtonStyle.TRANSPARENT:
                    SetTransparent();
                    break;
                case GarmeroButtonStyle.TRANSPARENT_WITH_BLUE_BORDER:
                    SetTransparentWithBlueBorderStyle();
                    break;
                case GarmeroButtonStyle.TRANSPARENT_WITH_WHITE_BORDER:
                    SetTransparentWithWhiteBorderStyle();
                    break;
            }
        }

        void SetPinkStyle()
        {
            SetTextColor(ColorUtils.WHITE);
            Background = DrawableUtils.GetDrawable(Resource.Drawable.button_pink);
        }

        void SetBlueStyle()
        {
            SetTextColor(ColorUtils.WHITE);
            Background = DrawableUtils.GetDrawable(Resource.Drawable.button_blue);
        }

        void SetWhiteStyle()
        {
            SetTextColor(ColorUtils.BLACK_87);

            Background = DrawableUtils.GetDrawable(Resource.Drawable.button_white);
        }

        /// <summary>
        /// Changes only the background, so the current text colour and any earlier text colour are
        /// kept.
        /// </summary>
        void SetTransparent() => SetBackgroundColor(ColorUtils.GetColor(Android.Resource.Color.Transparent));

        void SetTransparentWithBlueBorderStyle()
        {
            SetTextColor(ColorUtils.PRIMARY);
            Background = DrawableUtils.GetDrawable(Resource.Drawable.button_transparent_with_blue_border);
        }

        void SetTransparentWithWhiteBorderStyle()
        {
            SetTextColor(ColorUtils.WHITE);
            Background = DrawableUtils.GetDrawable(Resource.Drawable.button_transparent_with_white_border);
        }
    }
}
