/*
 * A NotificationCompat.Builder subclass that carries the id to post under and uses the
 * GARMERO_CHANNEL channel unless another is given, plus helpers for vibration and lights.
 */
using Android.Content;
using Android.Graphics;
using AndroidX.Core.App;


namespace Garmero.Droid
{
    public class NotificationCompatBuilder : NotificationCompat.Builder
    {
        public static string CHANNEL_ID = "GARMERO_CHANNEL";

        public int NotificationId { get; set; }

        public NotificationCompatBuilder(Context context) : base(context, CHANNEL_ID)
        {
        }

        public NotificationCompatBuilder(Context context, string channelId) : base(context, channelId)
        {
        }

        /// <summary>
        /// True sets a pattern of a 500 ms wait followed by 500 ms of vibration; false leaves the
        /// builder unchanged.
        /// </summary>
        public void SetVibrate(bool vibrate)
        {
            if (vibrate)
                SetVibrate(new long[] { 500, 500 });
        }

        /// <summary>
        /// The string must be a color that Color.ParseColor accepts, such as "#FF8800".
        /// </summary>
        public void SetLightsColor(string color)
        {
            SetLightsColor(Android.Graphics.Color.ParseColor(color));
        }

        public void SetLightsColor(Android.Graphics.Color color)
        {
            // The light stays on for 1750 ms, then off for 2000 ms.
            SetLights((int)color, 1750, 2000);
        }
    }
}
