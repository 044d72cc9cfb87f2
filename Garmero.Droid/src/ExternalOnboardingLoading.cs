/*
 * Creates a full-screen loading overlay that shows a message, using white and the app's primary
 * color.
 */
using Android.Content;
using Android.Graphics;

namespace Garmero.Droid
{
	public class ExternalOnboardingLoading
	{
		public static FullScreenCrossLoading Create(Context context, string message) => FullScreenCrossLoading.Create(context, message, Color.White, ColorUtils.PRIMARY);
	}
}
