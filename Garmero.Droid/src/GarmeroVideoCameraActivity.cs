using Android.App;
using Android.OS;

namespace Garmero.Droid
{
    /// <summary>
    /// Camera screen that records video. Subclasses supply FilePath through BaseCameraActivity;
    /// the video camera is built in OnCreate on the layout's texture view.
    /// </summary>
    [Activity(Theme = "@style/Garmero.Camera.Theme")]
    public abstract class GarmeroVideoCameraActivity : BaseCameraActivity
    {
        protected GarmeroVideoCamera mGarmeroVideoCamera;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            mGarmeroVideoCamera = new GarmeroVideoCamera(textureView, this, FilePath);
        }
    }
}
