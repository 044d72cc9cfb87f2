/*
 * Four colour and border styles; WHITE is value 0 and so the default.
 */
namespace Garmero.Droid
{
    public enum CrossButtonStyle
    {
        WHITE,
        TRANSPARENT_WITH_WHITE_BORDER,
        BLUE,
        TRANSPARENT_WITH_BLUE_BORDER
    }
}
