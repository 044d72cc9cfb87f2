/*
 * Focus-loss callback that receives an EditText.
 */
using Android.Widget;

namespace Garmero.Droid
{
    public interface OnChipLostFocusListener
    {
        void OnChipLostFocusListener(EditText editText);
    }
}
