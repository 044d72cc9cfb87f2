namespace Garmero.Droid
{
    /// <summary>
    /// Visual styles for GarmeroButton.
    /// </summary>
    public enum GarmeroButtonStyle
    {
        PINK,
        BLUE,
        WHITE,
        TRANSPARENT,
        TRANSPARENT_WITH_BLUE_BORDER,
        TRANSPARENT_WITH_WHITE_BORDER
    }
}
