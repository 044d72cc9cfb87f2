/*
 * Wraps Android's Html.FromHtml. On API 24 and above the options overload is used. Below that, the
 * single-argument overload runs and the options are ignored.
 */
using Android.Text;
using Android.OS;

namespace Garmero.Droid
{
    public class Html
    {
        public static ISpanned FromHtml(string text)
        {
            return FromHtml(text, FromHtmlOptions.ModeCompact);
        }

        public static ISpanned FromHtml(string text, FromHtmlOptions options)
        {
            ISpanned textSpanned;
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                textSpanned = global::Android.Text.Html.FromHtml(text, options);
            }
            else
            {
                textSpanned = global::Android.Text.Html.FromHtml(text);
            }

            return textSpanned;
        }
    }
}
