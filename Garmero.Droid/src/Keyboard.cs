using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Garmero.Droid
{
    /// <summary>
    /// Shows or hides the soft keyboard. With a view it acts on that view's window; without one it
    /// acts on the focused view of the current screen.
    /// </summary>
    public static class Keyboard
    {
        public static void Hide(View view = null)
        {
            if (view == null)
            {
                if (BaseCompatActivity.CurrentActivity != null)
                {
                    ActivityUtils.HideKeyboard(BaseCompatActivity.CurrentActivity);
                }

                return;
            }

            var inputMethodManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        public static void Show(View view = null)
        {
            if (view == null)
            {
                if (BaseCompatActivity.CurrentActivity != null)
                {
                    ActivityUtils.ShowKeyboard(BaseCompatActivity.CurrentActivity);
                }

                return;
            }

            view.RequestFocus();

            var inputMethodManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            inputMethodManager.ShowSoftInput(view, ShowFlags.Implicit);
        }
    }
}
