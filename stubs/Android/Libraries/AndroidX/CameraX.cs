// Stands in for AndroidX CameraX (AndroidX.Camera.Core/Lifecycle/View) and the Guava
// ListenableFuture its provider answers with. Plain: the camera shows no frames. The provider is
// handed over, binding to a lifecycle gives no frames, and TakePicture takes a blank placeholder
// picture (an 8x8 grey JPEG without EXIF orientation) into the file the app names, then reports it
// saved through the callback the app passes.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Google.Common.Util.Concurrent;
using Java.Lang;
using Java.Util.Concurrent;

namespace AndroidX.Camera.Core
{
    /// <summary>
    /// Builders hand back the object they fill, and the provider is one shared instance behind an
    /// already-done future whose listeners run at once on the executor given. TakePicture writes a
    /// fixed byte array from within the executor's task.
    /// </summary>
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

            /// <summary>
            /// Returns the same Preview on every call, so setters used after Build change previews
            /// already built, where CameraX's Build makes a new one.
            /// </summary>
            public Preview Build() => preview;
        }
    }

    public sealed class ImageCapture : UseCase
    {
        public const int CaptureModeMinimizeLatency = 1;

        public int CaptureMode { get; private set; }

        public int TargetAspectRatio { get; private set; }

        public int TargetRotation { get; set; }

        /// <summary>
        /// The smallest baseline JPEG: SOI, one quantization table, an 8x8 single-component frame,
        /// one-symbol DC and AC Huffman tables, and one block whose DC difference is 0 followed by
        /// end-of-block (a flat grey picture), then EOI.
        /// </summary>
        private static readonly byte[] BlankJpeg = BuildBlankJpeg();

        /// <summary>
        /// Takes the blank placeholder picture into the OutputFileOptions' file, then reports it saved
        /// on the executor the app passed; a file that can't be written is reported as an error.
        /// </summary>
        public void TakePicture(OutputFileOptions outputFileOptions, IExecutor executor, IOnImageSavedCallback imageSavedCallback)
        {
            executor.Execute(new Runnable(() =>
            {
                try
                {
                    // Metadata, ReversedHorizontal included, is ignored: the saved file is never
                    // mirrored, where CameraX flips the saved image when that flag is set.
                    System.IO.File.WriteAllBytes(outputFileOptions.File.Path, BlankJpeg);
                }
                catch (System.Exception exception)
                {
                    imageSavedCallback.OnError(new ImageCaptureException(ImageCaptureException.ErrorFileIo, exception.Message));
                    return;
                }
                imageSavedCallback.OnImageSaved(new OutputFileResults());
            }));
        }

        private static byte[] BuildBlankJpeg()
        {
            var jpeg = new System.Collections.Generic.List<byte> { 0xFF, 0xD8 };
            jpeg.AddRange(new byte[] { 0xFF, 0xDB, 0x00, 0x43, 0x00 });
            for (int i = 0; i < 64; i++)
                jpeg.Add(1);
            jpeg.AddRange(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x08, 0x00, 0x08, 0x01, 0x01, 0x11, 0x00 });
            foreach (byte tableClass in new byte[] { 0x00, 0x10 })
            {
                jpeg.AddRange(new byte[] { 0xFF, 0xC4, 0x00, 0x14, tableClass, 0x01 });
                jpeg.AddRange(new byte[15]);
                jpeg.Add(0x00);
            }
            jpeg.AddRange(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 });
            jpeg.AddRange(new byte[] { 0x3F, 0xFF, 0xD9 });
            return jpeg.ToArray();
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

            /// <summary>
            /// Like Preview's builder, returns one shared ImageCapture, not a fresh one per Build.
            /// </summary>
            public ImageCapture Build() => imageCapture;
        }
    }

    public class ImageCaptureException : Java.Lang.Exception
    {
        internal const int ErrorFileIo = 1;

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
