/*
 * Picture or Video; Picture is value 0 and so the default.
 */
namespace Garmero.Droid.Views.CameraX
{
    public enum CameraMode
    {
        Picture,
        Video,
    }
}
