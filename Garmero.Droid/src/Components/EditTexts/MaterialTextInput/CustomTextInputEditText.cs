using Android.Content;
using Android.Util;
using Android.Views;
using Google.Android.Material.TextField;

namespace Garmero.Droid.Components.EditTexts.MaterialTextInput
{
    /// <summary>
    /// The app's Material text field. InputLayout is the text-input layout that wraps it, found
    /// by walking up its parents (null when it has none).
    /// </summary>
    public class CustomTextInputEditText : TextInputEditText
    {
        public CustomTextInputEditText(Context context) : base(context)
        {
        }

        public CustomTextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextInputLayout InputLayout
        {
            get
            {
                var parent = Parent;

                while (parent != null)
                {
                    if (parent is TextInputLayout textInputLayout)
                    {
                        return textInputLayout;
                    }

                    parent = (parent as View)?.Parent;
                }

                return null;
            }
        }

        public void Clear()
        {
            Text = string.Empty;
        }
    }
}
