/*
 * Four drawable positions for an edit text; START is value 0 and so the default.
 */
namespace Garmero.Droid.Utils.Views.Enums
{
    public enum EditTextDrawablePosition
    {
        START,
        TOP,
        RIGHT,
        BOTTOM
    }
}
