using Android.Content;
using Android.Util;
using Android.Widget;

namespace Garmero.Droid.Views.Pix.Home.Views
{
    /// <summary>
    /// One tappable option of the Pix home (transfer, QR code, keys...). The home fragment sets
    /// Enabled and the click action on it.
    /// </summary>
    public class PixHomeActionOptionView : LinearLayout
    {
        public PixHomeActionOptionView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }
    }
}
