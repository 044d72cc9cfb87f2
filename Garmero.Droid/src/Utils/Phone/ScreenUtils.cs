/*
 * Reads the display size and on-screen view positions, using the current activity's default
 * display.
 */
using Android.Graphics;
using Android.Views;

namespace Garmero.Droid.Utils.Phone
{
    public static class ScreenUtils
    {
        public static int GetScreenWidth() 
        {
            // GetDisplay's result is used without a null check here.
            Display display = GetDisplay();
            Point size = new Point();
            display.GetSize(size);

            return size.X;
        }

        public static int GetScreenHeight()
        {
            Display display = GetDisplay();
            Point size = new Point();
            display.GetSize(size);

            return size.Y;
        }
        
        /// <summary>
        /// GetLocationOnScreen fills the array as [x, y] in screen coordinates, so index 0 is the
        /// left edge.
        /// </summary>
        public static int GetPositionXOnScreen(this View view)
        {
            int[] location = new int[2];
            view.GetLocationOnScreen(location);

            return location[0];
        }

        public static int GetPositionYOnScreen(this View view)
        {
            int[] location = new int[2];
            view.GetLocationOnScreen(location);

            return location[1];
        }
        
        /// <summary>
        /// Returns null when no activity is current.
        /// </summary>
        public static Display GetDisplay()
        {
            return BaseCompatActivity.CurrentActivity?.WindowManager.DefaultDisplay;
        }
    }
}
