// Stands in for Xamarin.Essentials' Android colour conversion (ColorExtensions.ToSystemColor on
// an Android.Graphics.Color, ToPlatformColor back): the same alpha, red, green and blue.
namespace Xamarin.Essentials
{
    public static class ColorExtensions
    {
        public static System.Drawing.Color ToSystemColor(this Android.Graphics.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static Android.Graphics.Color ToPlatformColor(this System.Drawing.Color color)
        {
            return new Android.Graphics.Color(color.ToArgb());
        }
    }
}
