namespace Garmero.Droid.Components.SnackBar
{
    /// <summary>
    /// Display duration options for GarmeroSnackbar.
    /// </summary>
    public enum GarmeroSnackbarLength
    {
        SHORT = 0,
        LONG = 1,
        INDEFINITE = 2
    }
}
