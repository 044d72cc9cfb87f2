/*
 * Holds integer quality codes as static readonly fields; values don't follow name order, since
 * LOWEST is 15 while LOW to HIGHEST run 11 to 14.
 */
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid
{
    internal class GarmeroCameraMediaQuality
    {
        public static readonly int 
            MEDIA_QUALITY_AUTO = 10,
            MEDIA_QUALITY_LOWEST = 15,
            MEDIA_QUALITY_LOW = 11,
            MEDIA_QUALITY_MEDIUM = 12,
            MEDIA_QUALITY_HIGH = 13,
            MEDIA_QUALITY_HIGHEST = 14;
        public static readonly int VIDEO_QUALITY_LOW = 16;
    }
}
