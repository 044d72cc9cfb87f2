/*
 * Picture camera controls: take a preview, confirm or cancel it, and close the camera.
 */
namespace Garmero.Droid
{
    public interface IGarmeroPictureCamera
    {
        void TakePreview();
        void ConfirmPicture();
        void CancelPreview();

        void CloseCamera();
    }
}
