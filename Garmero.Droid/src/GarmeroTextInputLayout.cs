/*
 * A TextInputLayout that applies an XML text colour to its edit field and moves the edit field's
 * own hint up to the layout, so it is shown as the floating label. It watches its first child, the
 * input container, and handles a TextInputEditText when one is added to it.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Google.Android.Material.TextField;

namespace Garmero.Droid
{
    public class GarmeroTextInputLayout : TextInputLayout
    {
        private Color? mTextColor;

        public GarmeroTextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs != null)
            {
                var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.TextAppearance, 0, 0);
                // A missing textColor would come back as -1, which is still a color, so mTextColor
                // is only set when the attribute is present.
                if (a.HasValue(Resource.Styleable.TextAppearance_android_textColor))
                    mTextColor = a.GetColor(Resource.Styleable.TextAppearance_android_textColor, -1);

                a.Recycle();
            }

            // The edit text is added to this container after construction, so the hint and colour
            // handling has to wait for the ChildViewAdded event.
            var container = ObjectUtils.Cast<FrameLayout>(GetChildAt(0));
            container.ChildViewAdded += Child_ChildViewAdded;
        }

        private void Child_ChildViewAdded(object sender, Android.Views.ViewGroup.ChildViewAddedEventArgs e)
        {
            var child = e.Child as TextInputEditText;
            if (child != null)
            {
                if (mTextColor != null)
                {
                    child.SetTextColor((Color)mTextColor);
                }

                // An edit field with no hint leaves the layout's hint as it was.
                if (string.IsNullOrEmpty(child.Hint))
                {
                    return;
                }

                Hint = child.Hint;
                HintEnabled = true;
                HintAnimationEnabled = true;
                // Cleared so the hint is not drawn both inside the field and as the floating
                // label.
                child.Hint = string.Empty;
            }
        }

        /// <summary>
        /// Appends a required marker to the current hint. Each call appends it again.
        /// </summary>
        public void AddObligatoryMessageToHint()
        {
            Hint += " (obrigatório)";
        }

		public void AddOptionalMessageToHint()
		{
			Hint += " (Opcional)";
		}
	}
}
