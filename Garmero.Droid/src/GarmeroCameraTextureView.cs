using Android.Content;
using Android.Util;
using Android.Views;

namespace Garmero.Droid
{
    /// <summary>
    /// The texture the camera preview is drawn on; the camera classes use it as a plain
    /// TextureView.
    /// </summary>
    public class GarmeroCameraTextureView : TextureView
    {
        public GarmeroCameraTextureView(Context context) : base(context)
        {
        }

        public GarmeroCameraTextureView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
