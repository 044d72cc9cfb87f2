// Stands in for Xamarin.Essentials' Android colour conversion (ColorExtensions.ToSystemColor on
// an Android.Graphics.Color): the same alpha, red, green and blue as a System.Drawing.Color.
namespace Xamarin.Essentials
{
    public static class ColorExtensions
    {
        public static System.Drawing.Color ToSystemColor(this Android.Graphics.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
