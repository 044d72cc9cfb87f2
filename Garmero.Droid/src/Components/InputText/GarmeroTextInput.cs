using Android.Content;
using Google.Android.Material.TextField;

namespace Garmero.Droid.Components.InputText
{
    /// <summary>
    /// Checks a text field of a screen: a required field must not be empty. The field shows the
    /// error (or has it cleared) through its text-input layout.
    /// </summary>
    public class GarmeroTextInput
    {
        private const string REQUIRED_FIELD_MESSAGE = "Este campo é obrigatório";

        /// <summary>
        /// context is the screen the checked fields belong to; the check itself needs nothing
        /// from it.
        /// </summary>
        public GarmeroTextInput(Context context)
        {
        }

        public bool Validate(bool required, TextInputEditText editText)
        {
            if (required && string.IsNullOrWhiteSpace(editText.Text))
            {
                EditTextUtils.SetErrorMessage(editText, true, REQUIRED_FIELD_MESSAGE);
                return false;
            }

            EditTextUtils.SetErrorMessage(editText, false);
            return true;
        }
    }
}
