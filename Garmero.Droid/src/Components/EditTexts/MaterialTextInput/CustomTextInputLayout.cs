using Android.Content;
using Android.Util;
using Google.Android.Material.TextField;

namespace Garmero.Droid.Components.EditTexts.MaterialTextInput
{
    /// <summary>
    /// The app's Material text-input layout (hint, helper, error and end icon around a
    /// CustomTextInputEditText).
    /// </summary>
    public class CustomTextInputLayout : TextInputLayout
    {
        public CustomTextInputLayout(Context context) : base(context)
        {
        }

        public CustomTextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
