/*
 * Adapts CameraX's image-saved callback to two optional delegates, passing on the save result or
 * the capture exception unchanged.
 */
using AndroidX.Camera.Core;
using System;
using static AndroidX.Camera.Core.ImageCapture;

namespace Garmero.Droid.Views.CameraX.Implementations
{
    class ImageSavedCallbackImpl : Java.Lang.Object, IOnImageSavedCallback
    {
        public Action<OutputFileResults> ImageSaved;
        public Action<ImageCaptureException> Error;

        public void OnError(ImageCaptureException p0)
        {
            Error?.Invoke(p0);
        }

        public void OnImageSaved(OutputFileResults p0)
        {
            ImageSaved?.Invoke(p0);
        }
    }
}
