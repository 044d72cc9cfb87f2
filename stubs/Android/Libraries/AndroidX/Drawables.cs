// Stands in for AndroidX.Core.Graphics.Drawable.DrawableCompat and
// AndroidX.VectorDrawable.Graphics.Drawable.VectorDrawableCompat. Plain: drawables are blank; a
// wrap is the drawable itself and a tint is handed to it.
using Android.Content.Res;

namespace AndroidX.Core.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;

        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint)
        {
            drawable?.SetTint(tint);
        }
    }
}

namespace AndroidX.VectorDrawable.Graphics.Drawable
{
    public class VectorDrawableCompat : Android.Graphics.Drawables.Drawable
    {
        public static VectorDrawableCompat Create(Resources res, int resId, Resources.Theme theme) => new VectorDrawableCompat();
    }
}
