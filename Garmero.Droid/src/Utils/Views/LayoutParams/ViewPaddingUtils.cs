/*
 * Padding helpers. Each one-side setter keeps the other three paddings at their current values and
 * changes only its own side. The Dp variants convert with PixelConvert.DpToPx and then hand off to
 * the matching Px variant or to SetPadding.
 */
using Android.Views;
using Android.Widget;
using Object = Java.Lang.Object;

namespace Garmero.Droid.Utils.Views.LayoutParams
{
    public static class ViewPaddingUtils
    {
        /// <summary>
        /// Converts dp to pixels, then delegates so only the right padding changes.
        /// </summary>
        public static void SetPaddingRightInDp(this View view, int paddingRight)
        {
            view.SetPaddingRightInPx(PixelConvert.DpToPx(paddingRight));
        }
        
        public static void SetPaddingRightInPx(this View view, int paddingRight)
        {
            view.SetPadding(view.PaddingLeft, view.PaddingTop, paddingRight, view.PaddingBottom);
        }

        public static void SetPaddingLeftInDp(this View view, int paddingLeft)
        {
            view.SetPaddingLeftInPx(PixelConvert.DpToPx(paddingLeft));
        }
        
        public static void SetPaddingLeftInPx(this View view, int paddingLeft)
        {
            view.SetPadding(paddingLeft, view.PaddingTop, view.PaddingRight, view.PaddingBottom);
        }
        
        public static void SetPaddingBottomInDp(this View view, int paddingBottom)
        {
            view.SetPaddingBottomInPx(PixelConvert.DpToPx(paddingBottom));
        }
        
        public static void SetPaddingBottomInPx(this View view, int paddingBottom)
        {
            view.SetPadding(view.PaddingLeft, view.PaddingTop, view.PaddingRight, paddingBottom);
        }
        
        public static void SetPaddingTopInDp(this View view, int paddingTop)
        {
            view.SetPaddingTopInPx(PixelConvert.DpToPx(paddingTop));
        }
        
        public static void SetPaddingTopInPx(this View view, int paddingTop)
        {
            view.SetPadding(view.PaddingLeft, paddingTop, view.PaddingRight, view.PaddingBottom);
        }

        /// <summary>
        /// Applies the same dp value to all four sides.
        /// </summary>
        public static void SetPaddingInDp(this View view, int padding)
        {
            view.SetPaddingInDp(padding, padding, padding, padding);
        }

        /// <summary>
        /// Each side is converted separately, and all four values are replaced, including sides the
        /// caller may have set before.
        /// </summary>
        public static void SetPaddingInDp(this View view, int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            view.SetPadding(PixelConvert.DpToPx(paddingLeft), PixelConvert.DpToPx(paddingTop), PixelConvert.DpToPx(paddingRight), PixelConvert.DpToPx(paddingBottom));
        }

    }
}
