// Stands in for AndroidX CameraX (AndroidX.Camera.Core/Lifecycle/View) and the Guava
// ListenableFuture its provider answers with. Plain: there is no camera. The provider is handed
// over, binding to a lifecycle gives no frames, and TakePicture reports an error through the
// callback the app passes.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Google.Common.Util.Concurrent;
using Java.Lang;
using Java.Util.Concurrent;

namespace AndroidX.Camera.Core
{
    public static class AspectRatio
    {
        public const int Ratio43 = 0;
        public const int Ratio169 = 1;
    }

    public abstract class UseCase : Java.Lang.Object
    {
    }

    public sealed class CameraSelector : Java.Lang.Object
    {
        private CameraSelector(int lensFacing)
        {
            LensFacing = lensFacing;
        }

        public int LensFacing { get; }

        public sealed class Builder : Java.Lang.Object
        {
            private int lensFacing;

            public Builder RequireLensFacing(int lensFacing)
            {
                this.lensFacing = lensFacing;
                return this;
            }

            public CameraSelector Build() => new CameraSelector(lensFacing);
        }
    }

    public sealed class Preview : UseCase
    {
        public int TargetAspectRatio { get; private set; }

        public int TargetRotation { get; set; }

        public ISurfaceProvider SurfaceProvider { get; private set; }

        /// <summary>The provider is kept; no frame ever reaches it.</summary>
        public void SetSurfaceProvider(ISurfaceProvider surfaceProvider)
        {
            SurfaceProvider = surfaceProvider;
        }

        public interface ISurfaceProvider : IJavaObject
        {
        }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly Preview preview = new Preview();

            public Builder SetTargetAspectRatio(int aspectRatio)
            {
                preview.TargetAspectRatio = aspectRatio;
                return this;
            }

            public Builder SetTargetRotation(int rotation)
            {
                preview.TargetRotation = rotation;
                return this;
            }

            public Preview Build() => preview;
        }
    }

    public sealed class ImageCapture : UseCase
    {
        public const int CaptureModeMinimizeLatency = 1;

        public int CaptureMode { get; private set; }

        public int TargetAspectRatio { get; private set; }

        public int TargetRotation { get; set; }

        /// <summary>No camera: the callback gets an error on the executor the app passed.</summary>
        public void TakePicture(OutputFileOptions outputFileOptions, IExecutor executor, IOnImageSavedCallback imageSavedCallback)
        {
            executor.Execute(new Runnable(() => imageSavedCallback.OnError(
                new ImageCaptureException(ImageCaptureException.ErrorCameraClosed, "Câmera indisponível."))));
        }

        public interface IOnImageSavedCallback : IJavaObject
        {
            void OnError(ImageCaptureException exception);

            void OnImageSaved(OutputFileResults outputFileResults);
        }

        public sealed class Metadata : Java.Lang.Object
        {
            public bool ReversedHorizontal { get; set; }
        }

        public sealed class OutputFileResults : Java.Lang.Object
        {
        }

        public sealed class OutputFileOptions : Java.Lang.Object
        {
            private OutputFileOptions(Java.IO.File file, Metadata metadata)
            {
                File = file;
                Metadata = metadata;
            }

            public Java.IO.File File { get; }

            public Metadata Metadata { get; }

            public sealed class Builder : Java.Lang.Object
            {
                private readonly Java.IO.File file;
                private Metadata metadata;

                public Builder(Java.IO.File file)
                {
                    this.file = file;
                }

                public Builder SetMetadata(Metadata metadata)
                {
                    this.metadata = metadata;
                    return this;
                }

                public OutputFileOptions Build() => new OutputFileOptions(file, metadata);
            }
        }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly ImageCapture imageCapture = new ImageCapture();

            public Builder SetCaptureMode(int captureMode)
            {
                imageCapture.CaptureMode = captureMode;
                return this;
            }

            public Builder SetTargetAspectRatio(int aspectRatio)
            {
                imageCapture.TargetAspectRatio = aspectRatio;
                return this;
            }

            public Builder SetTargetRotation(int rotation)
            {
                imageCapture.TargetRotation = rotation;
                return this;
            }

            public ImageCapture Build() => imageCapture;
        }
    }

    public class ImageCaptureException : Java.Lang.Exception
    {
        internal const int ErrorCameraClosed = 3;

        public ImageCaptureException(int imageCaptureError, string message)
            : base(message)
        {
            ImageCaptureError = imageCaptureError;
        }

        public int ImageCaptureError { get; }
    }
}

namespace AndroidX.Camera.Lifecycle
{
    using AndroidX.Camera.Core;
    using AndroidX.Lifecycle;

    public sealed class ProcessCameraProvider : Java.Lang.Object
    {
        private static readonly ProcessCameraProvider instance = new ProcessCameraProvider();

        private ProcessCameraProvider()
        {
        }

        public static IListenableFuture GetInstance(Context context) => new DoneFuture(instance);

        /// <summary>The use cases are accepted; with no camera they get no frames.</summary>
        public void BindToLifecycle(ILifecycleOwner lifecycleOwner, CameraSelector cameraSelector, params UseCase[] useCases)
        {
        }

        public void UnbindAll()
        {
        }
    }
}

namespace AndroidX.Camera.View
{
    using AndroidX.Camera.Core;

    [Register("androidx/camera/view/PreviewView")]
    public class PreviewView : Android.Widget.FrameLayout
    {
        public PreviewView(Context context)
            : base(context)
        {
        }

        public PreviewView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public Preview.ISurfaceProvider SurfaceProvider { get; } = new NoSurface();

        private sealed class NoSurface : Java.Lang.Object, Preview.ISurfaceProvider
        {
        }
    }
}

namespace Google.Common.Util.Concurrent
{
    public interface IListenableFuture : IJavaObject
    {
        void AddListener(IRunnable listener, IExecutor executor);

        Java.Lang.Object Get();
    }

    /// <summary>A future that is already done: its listeners run on the executor given.</summary>
    internal sealed class DoneFuture : Java.Lang.Object, IListenableFuture
    {
        private readonly Java.Lang.Object value;

        public DoneFuture(Java.Lang.Object value)
        {
            this.value = value;
        }

        public void AddListener(IRunnable listener, IExecutor executor)
        {
            executor.Execute(listener);
        }

        public Java.Lang.Object Get() => value;
    }
}
