/*
 * Internal display events (added, changed, removed) that are visible only inside this assembly.
 */
namespace Garmero.Droid.Views.CameraX.Implementations
{
    internal enum DisplayChangedEvent
    {
        Added,
        Changed,
        Removed,
    }
}
