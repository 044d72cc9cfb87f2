/*
 * Base screen that, in OnCreate, creates a GarmeroPictureCamera over the inherited texture view
 * with FilePath as its path source, and acts as that camera's listener. Subclasses override the
 * empty OnPreviewReady and OnCameraCreated hooks.
 */
using Android.App;
using Android.Hardware.Camera2;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Garmero.Camera.Theme")]
    public abstract class GarmeroPictureCameraActivity : BaseCameraActivity, IGarmeroPictureCameraListener
    {
        public GarmeroPictureCamera GarmeroCamera { get; set; }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The constructor calls OnCameraCreated back, so overrides run before GarmeroCamera is
            // assigned.
            GarmeroCamera = new GarmeroPictureCamera(textureView, this, FilePath);
        }

        public virtual void OnPreviewReady()
        {
        }

        public virtual void OnCameraCreated(BaseGarmeroCamera baseGarmeroCamera)
        {
        }
    }
}
