namespace Garmero.Core
{
    /// <summary>
    /// Tab/action indexes passed along with a side-bar tab when a screen is opened. INVALID (-1)
    /// means "no particular tab": the screen opens on its default one.
    /// </summary>
    public static class SideBarActionId
    {
        public const int INVALID = -1;
    }
}
