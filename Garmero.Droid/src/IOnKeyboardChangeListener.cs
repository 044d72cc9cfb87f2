/*
 * Keyboard visibility callbacks; the show callback receives the keyboard height as an int.
 */
namespace Garmero.Droid
{
    public interface IOnKeyboardChangeListener
    {
        void OnShowKeyboard(int height);
        void OnHideKeyboard();
    }
}
