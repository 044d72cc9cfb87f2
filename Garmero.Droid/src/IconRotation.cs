namespace Garmero.Droid
{
    /// <summary>
    /// How an option icon added to a card header is turned; Normal leaves it as drawn.
    /// </summary>
    public enum IconRotation
    {
        Normal
    }
}
