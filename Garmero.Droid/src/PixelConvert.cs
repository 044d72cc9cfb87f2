namespace Garmero.Droid
{
    /// <summary>
    /// Converts between density-independent pixels (dp) and screen pixels with the screen density.
    /// </summary>
    public static class PixelConvert
    {
        private static float Density => GarmeroAndroid.Context.Resources.DisplayMetrics.Density;

        public static int DpToPx(int dp) => DpToPx((float)dp);

        public static int DpToPx(float dp) => (int)(dp * Density + 0.5f);

        public static float PxToDp(this int px) => PxToDp((float)px);

        public static float PxToDp(this float px) => px / Density;
    }
}
