/*
 * Outcome of a remote file operation; ERROR is 0, so an unset status reads as an error.
 */
namespace Garmero.Core
{
    public enum RemoteFileStatusEnum
    {
        ERROR,
        STARTED,
        SUCCESS
    }
}
