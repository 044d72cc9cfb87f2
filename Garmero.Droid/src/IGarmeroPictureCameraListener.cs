/*
 * Extends the camera callbacks with notices that the preview is ready and the camera was created.
 */
namespace Garmero.Droid
{
    public interface IGarmeroPictureCameraListener : IGarmeroCamera
    {
        void OnPreviewReady();
        void OnCameraCreated(BaseGarmeroCamera baseGarmeroCamera);
    }
}
