/*
 * Builds a rounded button-like frame in which a centered title and a loading spinner fill the same
 * space, so toggling loading swaps one for the other without changing size. When the button is
 * inflated from XML, Initialize reads the style, text color and title attributes, applies the
 * color first and then the style, and finishes with the corner radius. Each style sets only what
 * it changes, so switching style at runtime keeps any text color left by the previous style or by
 * the XML.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.LayoutParams;
using Resource = Garmero.Droid.Resource;

namespace Garmero.Droid
{
    /// <summary>
    /// Rounded frame holding a centered title and a hidden indeterminate progress bar that can
    /// replace it while loading.
    /// </summary>
    public class CrossButton : FrameLayout
    {
        private CustomTextView mTextView;

        /// <summary>
        /// Sized to fill the frame but inset by 8 dp margins, so the spinner sits inside the
        /// rounded corners; it stays hidden until SetLoadingVisibility(true) is called.
        /// </summary>
        private ProgressBar mProgressBar;

        public Action OnClick
        {
            set
            {
                // Write-only: assigning null removes any listener, and any other action is wrapped
                // in a new SafeOnClickListener that replaces the previous one.
                if (value.IsNull())
                    SetOnClickListener(null);
                else
                    SetOnClickListener(new SafeOnClickListener(value));
            }
        }

        public string Title
        {
            get => mTextView.Text;
            set => mTextView.Text = value;
        }

        /// <summary>
        /// Only the XML inflation constructor exists, so the button cannot be built from code with
        /// a context alone.
        /// </summary>
        public CrossButton(Context context, IAttributeSet attrs) : base(context, attrs) => Initialize(attrs);

        void Initialize(IAttributeSet attrs)
        {
            AddView(mTextView = new CustomTextView(Context));
            AddView(mProgressBar = new ProgressBar(Context));

            TextViewUtils.SetStyle(mTextView, Resource.Style.ExtraBoldTheme16);
            LayoutParametersUtils.SetLayoutParams(mTextView, LayoutParamsType.MATCH_PARENT, LayoutParamsType.MATCH_PARENT);
            ViewGravityUtils.SetGravity(mTextView, GravityFlags.Center);

            mProgressBar.Indeterminate = true;
            LayoutParametersUtils.SetLayoutParams(mProgressBar, LayoutParamsType.MATCH_PARENT, LayoutParamsType.MATCH_PARENT);
            ViewGravityUtils.SetGravity(mProgressBar, GravityFlags.Center);
            ViewMarginUtils.SetMarginsInDp(mProgressBar, 8);
            ViewVisibilityUtils.SetVisible(mProgressBar, false);

            var array = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CrossButton, 0, 0);

            if (array.IsNotNull())
            {
                // Without a crossStyle attribute the button is WHITE: a white background with the
                // black or XML-given text color.
                var style = TypedArrayUtils.GetEnum(array, Resource.Styleable.CrossButton_crossStyle, CrossButtonStyle.WHITE);
                // Text color defaults to black when the attribute is absent; the blue styles then
                // override it.
                var color = array.GetColor(Resource.Styleable.CrossButton_android_textColor, (int) Color.Black);
                // GetText gives null when no title attribute is set, which leaves the title empty.
                var title = array.GetText(Resource.Styleable.CrossButton_android_title);
                mTextView.Text = title;
                mTextView.SetTextColor(color);
                SetStyle(style);
            }

            // The radius is applied after the style, and again inside SetStyle, so restyling keeps
            // the rounded corners.
            ViewUtils.SetRadius(this, 16);
        }

        /// <summary>
        /// An int is treated as a string resource id; anything else is shown through ToString, so
        /// null throws.
        /// </summary>
        public void SetText(object text)
        {
            if (text is int)
            {
                var t = (int) text;
                mTextView.SetText(t);
            }
            else
            {
                mTextView.Text = text.ToString();
            }
        }

        public void SetStyle(CrossButtonStyle style)
        {
            // A value outside the four cases changes nothing but the radius. For example, WHITE
            // applied after BLUE keeps the white text that BLUE set, because the white style does
            // not touch text color.
            switch (style)
            {
                case CrossButtonStyle.WHITE:
                    SetWhiteStyle();
                    break;
                case CrossButtonStyle.TRANSPARENT_WITH_WHITE_BORDER:
                    SetTransparentWhiteStyle();
                    break;
                case CrossButtonStyle.BLUE:
                    SetBlueStyle();
                    break;
                case CrossButtonStyle.TRANSPARENT_WITH_BLUE_BORDER:
                    SetTransparentBlueStyle();
                    break;
            }

            ViewUtils.SetRadius(this, 16);
        }

        /// <summary>
        /// Title and progress bar are mutually exclusive.
        /// </summary>
        public void SetLoadingVisibility(bool visible)
        {
            ViewVisibilityUtils.SetVisible(mTextView, !visible);
            ViewVisibilityUtils.SetVisible(mProgressBar, visible);
        }

        /// <summary>
        /// The white style leaves the text color unchanged.
        /// </summary>
        void SetWhiteStyle() => SetBackgroundColor(Color.White);

        void SetTransparentWhiteStyle()
        {
            SetBackgroundColor(Color.Transparent);
            // Draws a white outline of width 1 around the transparent background, while the text
            // keeps its previous color, which is black by default.
            ViewUtils.SetStroke(this, 1, Color.White);
        }

        void SetBlueStyle()
        {
            SetBackgroundColor(ColorUtils.PRIMARY);
            // White text on the primary background; this overrides any android:textColor read at
            // creation.
            mTextView.SetTextColor(Color.White);
        }

        void SetTransparentBlueStyle()
        {
            SetBackgroundColor(Color.Transparent);
            mTextView.SetTextColor(ColorUtils.PRIMARY);
            ViewUtils.SetStroke(this, 1, ColorUtils.PRIMARY);
        }
    }
}
