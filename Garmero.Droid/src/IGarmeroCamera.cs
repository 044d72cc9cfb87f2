/*
 * Camera callbacks for open, with its BaseGarmeroCamera, for close, and for a confirmed file.
 */
namespace Garmero.Droid
{
    public interface IGarmeroCamera
    {
        void OnCameraOpen(BaseGarmeroCamera garmeroCamera);
        void OnCameraClose();
        void OnFileConfirmed(JavaFile javaFile);
    }
}
