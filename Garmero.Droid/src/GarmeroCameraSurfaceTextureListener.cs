/*
 * Connects a TextureView's surface lifecycle to a camera: the camera opens at the surface's size
 * once the surface is available, and the transform is redone when that size changes.
 */
using Android.Graphics;
using Android.Views;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Garmero.Droid
{
    public class GarmeroCameraSurfaceTextureListener : Object, TextureView.ISurfaceTextureListener
    {
        private readonly BaseGarmeroCamera garmeroCamera;

        public GarmeroCameraSurfaceTextureListener(BaseGarmeroCamera garmeroCamera)
        {
            this.garmeroCamera = garmeroCamera;
        }

        public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
        {
            garmeroCamera.OpenCamera(width, height);
        }

        /// <summary>
        /// Returning true lets the TextureView release the surface; this callback does not stop the
        /// camera.
        /// </summary>
        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
        {
            return true;
        }

        public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
        {
            garmeroCamera.ConfigureTransform(width, height);
        }

        public void OnSurfaceTextureUpdated(SurfaceTexture surface)
        {
        }
    }
}
