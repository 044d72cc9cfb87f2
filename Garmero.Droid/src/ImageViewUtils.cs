/*
 * Sets ImageView drawables from a resource id, a name and color, or a ready drawable, looking the
 * view up by id inside a parent where needed. It also brightens an image with a color filter.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid
{
	public static class ImageViewUtils
	{
		public static void SetImageViewDrawable(this View view, int resId, int drwId, Color color)
		{
			view.FindViewById<ImageView>(resId).SetImageDrawable(DrawableUtils.GetDrawable(drwId, color));
		}

		public static void SetImageViewDrawable(this View view, int resId, string drwName, string colorName)
		{
			view.FindViewById<ImageView>(resId).SetImageDrawable(DrawableUtils.GetDrawable(drwName, colorName));
		}

		public static void SetImageViewDrawable(this View view, int resId, Drawable drawable)
		{
			view.FindViewById<ImageView>(resId).SetImageDrawable(drawable);
		}

		public static void SetImageDrawable(this ImageView image, int resId)
		{
			image.SetImageDrawable(DrawableUtils.GetDrawable(resId));
		}

		public static void SetBrightness(this ImageView imageView, int bright)
		{
			var matrix = new ColorMatrix();
			
			// The fifth column adds bright to red, green and blue while alpha is unchanged. With
			// bright 50, a red channel of 100 becomes 150, and results are clamped to 0–255.
			matrix.Set(new float[]
			{ 
				1, 0, 0, 0, bright, 
				0, 1, 0, 0, bright, 
				0, 0, 1, 0, bright, 
				0, 0, 0, 1, 0 
			});
			
			var matrixA = new ColorMatrix();
			matrixA.Set(matrix);
			
			imageView.SetColorFilter(new ColorMatrixColorFilter(matrixA));
		}
	}
}
