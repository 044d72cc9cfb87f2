/*
 * A compound view showing a hint label above a text value, both held in inflated CustomTextViews.
 * The constructor inflates the layout, looks up both views and only then reads the XML attributes,
 * because the Hint and Text setters write straight into those views. The public properties simply
 * pass through to the views.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Components.TextViews;

namespace Garmero.Droid
{
    public class CrossDisplayText : FrameLayout
    {
        #region Fields

        private readonly CustomTextView mHintText;
        private readonly CustomTextView mText;

        #endregion

        #region Properties

        public string Hint
        {
            get => mHintText.Text;
            set => mHintText.Text = value;
        }

        public string Text
        {
            get => mText.Text;
            set => mText.Text = value;
        }

        #endregion

        #region Ctor

        public CrossDisplayText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.layout_cross_display_text, this);

            mHintText = FindViewById<CustomTextView>(Resource.Id.hintText);
            mText = FindViewById<CustomTextView>(Resource.Id.text);

            // Must run after the FindViewById calls, since it assigns through the Hint and Text
            // setters.
            Initialize(attrs);
        }
        #endregion

        #region Methods

        private void Initialize(IAttributeSet attrs)
        {
            // With no attributes nothing is assigned and the views keep their layout text. A
            // missing attribute becomes an empty string.
            if (attrs != null)
            {
                var typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CrossDisplayText, 0, 0);

                Hint = TypedArrayUtils.GetString(typedArray, Resource.Styleable.CrossDisplayText_hint, string.Empty);
                Text = TypedArrayUtils.GetString(typedArray, Resource.Styleable.CrossDisplayText_text, string.Empty);
            }
        }

        #endregion
    }
}
