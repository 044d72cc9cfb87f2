using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Garmero.Droid.Components.ImageViews
{
    /// <summary>
    /// The app's image view: an ImageView that can also be tinted with one colour.
    /// </summary>
    public class CustomImageView : ImageView
    {
        public CustomImageView(Context context) : base(context)
        {
        }

        public CustomImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetTintColor(Color color)
        {
            SetColorFilter(color, PorterDuff.Mode.SrcIn);
        }
    }
}
