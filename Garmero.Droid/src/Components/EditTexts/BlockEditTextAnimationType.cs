/*
 * Animation choices for a block edit text; NONE is value 0 and so the default.
 */
namespace Garmero.Droid.Components.EditTexts
{
    public enum BlockEditTextAnimationType
    {
        NONE,
        POP_IN,
        FROM_BOTTOM
    }
}
