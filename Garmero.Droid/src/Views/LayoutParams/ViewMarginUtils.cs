/*
 * Reads and writes a view's margins through whichever of four known layout param types it has:
 * relative, frame, linear or recycler. Each per-side setter reads the current margins with
 * GetMarginsInPx, replaces one side and writes all four back through SetMarginsInPx, so the other
 * sides are kept. The dp variants convert to pixels and then delegate to the pixel variants. If
 * the params are of any other type or null, reading throws InvalidOperationException while writing
 * all four margins quietly does nothing.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;

namespace Garmero.Droid.Views.LayoutParams
{
    public static class ViewMarginUtils
    {
        public static void SetMarginRightInDp(this View view, int marginRight)
        {
            SetMarginRightInPx(view, PixelConvert.DpToPx(marginRight));
        }

        public static void SetMarginRightInPx(this View view, int marginRight)
        {
            (int marginTop, int marginBottom, _, int marginLeft) = GetMarginsInPx(view);
            // Example: margins left 4, top 8, right 12, bottom 16 and a new right of 20 give
            // SetMarginsInPx(4, 8, 20, 16).
            SetMarginsInPx(view, marginLeft, marginTop, marginRight, marginBottom);
        }

        public static void SetMarginLeftInDp(this View view, int marginLeft)
        {
            SetMarginLeftInPx(view, PixelConvert.DpToPx(marginLeft));
        }

        public static void SetMarginLeftInPx(this View view, int marginLeft)
        {
            (int marginTop, int marginBottom, int marginRight, _) = GetMarginsInPx(view);
            SetMarginsInPx(view, marginLeft, marginTop, marginRight, marginBottom);
        }

        public static void SetMarginBottomInDp(this View view, int marginBottom)
        {
            SetMarginBottomInPx(view, PixelConvert.DpToPx(marginBottom));
        }

        public static void SetMarginBottomInPx(this View view, int marginBottom)
        {
            (int marginTop, _, int marginRight, int marginLeft) = GetMarginsInPx(view);
            SetMarginsInPx(view, marginLeft, marginTop, marginRight, marginBottom);
        }

        public static void SetMarginTopInDp(this View view, int marginTop)
        {
            SetMarginTopInPx(view, PixelConvert.DpToPx(marginTop));
        }

        public static void SetMarginTopInPx(this View view, int marginTop)
        {
            (_, int marginBottom, int marginRight, int marginLeft) = GetMarginsInPx(view);
            SetMarginsInPx(view, marginLeft, marginTop, marginRight, marginBottom);
        }

        public static void SetMarginsInDp(this View view, int margin)
        {
            SetMarginsInDp(view, margin, margin, margin, margin);
        }

        public static void SetMarginsInDp(this View view, int marginLeft, int marginTop, int marginRight, int marginBottom)
        {
            SetMarginsInPx(view, PixelConvert.DpToPx(marginLeft), PixelConvert.DpToPx(marginTop), PixelConvert.DpToPx(marginRight), PixelConvert.DpToPx(marginBottom));
        }

        public static void SetMarginsInPx(this View view, int margin)
        {
            SetMarginsInPx(view, margin, margin, margin, margin);
        }

        /// <summary>
        /// Argument order here is left, top, right, bottom, unlike the tuple that GetMarginsInPx
        /// returns. Unsupported param types match no case and leave the view unchanged.
        /// </summary>
        public static void SetMarginsInPx(this View view, int marginLeft, int marginTop, int marginRight, int marginBottom)
        {
            switch (view.LayoutParameters)
            {
                case RelativeLayout.LayoutParams relativeLayoutParams:
                    relativeLayoutParams.SetMargins(marginLeft, marginTop, marginRight, marginBottom);
                    // Assigning the params back to the view makes the view apply the new margins
                    // on its next layout pass, rather than leaving them only changed in the params
                    // object.
                    view.LayoutParameters = relativeLayoutParams;
                    break;

                case FrameLayout.LayoutParams frameLayoutParams:
                    frameLayoutParams.SetMargins(marginLeft, marginTop, marginRight, marginBottom);
                    view.LayoutParameters = frameLayoutParams;
                    break;

                case LinearLayout.LayoutParams linearLayoutParams:
                    linearLayoutParams.SetMargins(marginLeft, marginTop, marginRight, marginBottom);
                    view.LayoutParameters = linearLayoutParams;
                    break;

                case RecyclerView.LayoutParams recyclerLayoutParams:
                    recyclerLayoutParams.SetMargins(marginLeft, marginTop, marginRight, marginBottom);
                    view.LayoutParameters = recyclerLayoutParams;
                    break;
            }
        }

        /// <summary>
        /// Returns margins in top, bottom, right, left order, so callers must deconstruct by
        /// position in that order. Params that match none of the four types, including null, reach
        /// the throw.
        /// </summary>
        public static (int marginTop, int marginBottom, int marginRight, int marginLeft) GetMarginsInPx(this View view)
        {
            switch (view.LayoutParameters)
            {
                case RelativeLayout.LayoutParams relativeLayoutParams:
                    return (relativeLayoutParams.TopMargin, relativeLayoutParams.BottomMargin, relativeLayoutParams.RightMargin, relativeLayoutParams.LeftMargin);

                case FrameLayout.LayoutParams frameLayoutParams:
                    return (frameLayoutParams.TopMargin, frameLayoutParams.BottomMargin, frameLayoutParams.RightMargin, frameLayoutParams.LeftMargin);

                case LinearLayout.LayoutParams linearLayoutParams:
                    return (linearLayoutParams.TopMargin, linearLayoutParams.BottomMargin, linearLayoutParams.RightMargin, linearLayoutParams.LeftMargin);

                case RecyclerView.LayoutParams recyclerLayoutParams:
                    return (recyclerLayoutParams.TopMargin, recyclerLayoutParams.BottomMargin, recyclerLayoutParams.RightMargin, recyclerLayoutParams.LeftMargin);
            }

            throw new InvalidOperationException("LayoutParams não encontrado para obter as margins da view");
        }
    }
}
