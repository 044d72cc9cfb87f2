/*
 * Shows toast messages through one shared static Toast and drops a new message while the previous
 * toast is still on screen. The resource overloads resolve the string first. In the one-argument
 * resource overload, a lookup failure shows the exception's message instead.
 */
using Android.Content;
using Android.Widget;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    public class CustomToast
    {
        /// <summary>
        /// The last toast shown; whether its view is still shown decides if a new toast may appear.
        /// </summary>
        private static Toast toast;

        public static void Create(int resId)
        {
            try
            {
                Create(AndroidString.Get(resId), ToastLength.Long);
            }
            catch (System.Exception ex)
            {
                Create(ex.Message);
            }
        }

        public static void Create(string text)
        {
            Create(text, ToastLength.Long);
        }

        public static void Create(int resId, ToastLength lenght)
        {
            Create(AndroidString.Get(resId), lenght);
        }

        /// <summary>
        /// Null or empty text is ignored. If showing with the app context throws, the error is
        /// reported and one retry uses the navigation activity; a failure there is swallowed.
        /// </summary>
        public static void Create(string text, ToastLength lenght)
        {
            if (toast == null || !toast.View.IsShown)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    try
                    {
                        toast = Toast.MakeText(GarmeroAndroid.Context, text, lenght);
                        toast.Show();
                    }
                    catch (System.Exception ex)
                    {
                        try
                        {
                            MobileAlertManager.Alert(ex, "CustomToast.Create > " + GarmeroAndroid.Context?.Class?.SimpleName);
                            toast = Toast.MakeText(GarmeroAndroid.NavigationActivityInstance, text, lenght);
                            toast.Show();
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
