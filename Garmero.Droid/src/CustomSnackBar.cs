/*
 * A static helper that builds a Snackbar with a chosen text color and size and can show it at
 * once. It remembers the last one it made so a new call first dismisses one still on screen. The
 * shorter overloads fill in white text and a size of -1, which falls back to 14 sp.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Snackbar;

namespace Garmero.Droid
{
    public static class CustomSnackBar
    {
        #region Fields

        /// <summary>
        /// Shared across all calls; holds the most recently created snackbar.
        /// </summary>
        private static Snackbar currentSnackbar;

        #endregion

        #region Methods

        public static Snackbar Create(View view, object text, bool show = true)
            => Create(view, text, Color.White, -1, show);

        public static Snackbar Create(View view, object text, Color textColor, bool show = true)
            => Create(view, text, textColor, -1, show);

        public static Snackbar Create(View view, object text, int textSizeSP, bool show = true)
            => Create(view, text, Color.White, textSizeSP, show);

        public static Snackbar Create(View view, object text, Color textColor, int textSizeSP, bool show = true)
        {
            Snackbar snackbar = null;

            // A previous snackbar still shown is dismissed first, so at most one from this helper
            // stays visible.
            if (currentSnackbar != null && currentSnackbar.IsShown)
                currentSnackbar.Dismiss();

            // An int is treated as a string resource id; strings and Java char sequences are used
            // as the text itself.
            if (text is int)
                snackbar = Snackbar.Make(view, (int)text, Snackbar.LengthIndefinite);
            else if (text is string)
                snackbar = Snackbar.Make(view, (string)text, Snackbar.LengthIndefinite);
            else if (text is Java.Lang.ICharSequence)
                snackbar = Snackbar.Make(view, (Java.Lang.ICharSequence)text, Snackbar.LengthIndefinite);

            // Replaces the indefinite length given to Make with 3000 ms.
            snackbar.SetDuration(3000);
            currentSnackbar = snackbar;

            var textView = snackbar.View.FindViewById<TextView>(Resource.Id.snackbar_text);
            textView.SetTextColor(textColor);

            // Any size of zero or less, such as the overloads' -1, selects 14 sp.
            if (textSizeSP > 0)
            {
                textView.SetTextSize(ComplexUnitType.Sp, textSizeSP);
            }
            else
            {
                textView.SetTextSize(ComplexUnitType.Sp, 14);
            }

            // With show false, the caller gets an unshown snackbar to adjust and show later.
            if (show)
                snackbar.Show();

            return snackbar;
        }

        #endregion
    }
}
