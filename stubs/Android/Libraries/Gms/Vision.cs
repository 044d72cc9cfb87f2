// Stands in for Google Play services' Mobile Vision (Android.Gms.Vision, .Barcodes). Plain: the
// detector is not operational and detects nothing; a camera source gives no frames.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Gms.Vision
{
    public enum CameraFacing
    {
        Back = 0,
        Front = 1,
    }

    public class Detector : Java.Lang.Object
    {
        public IProcessor Processor { get; private set; }

        /// <summary>
        /// Always false in this stub, unlike Mobile Vision, where a detector reports true once its
        /// native libraries are ready on the device.
        /// </summary>
        public virtual bool IsOperational => false;

        public void SetProcessor(IProcessor processor)
        {
            Processor = processor;
        }

        public virtual void Release()
        {
            Processor?.Release();
            Processor = null;
        }

        public interface IProcessor : IJavaObject
        {
            void ReceiveDetections(Detections detections);

            void Release();
        }

        public class Detections : Java.Lang.Object
        {
            public SparseArray DetectedItems { get; } = new SparseArray();

            public SparseArray GetDetectedItems() => DetectedItems;
        }
    }

    public sealed class CameraSource : Java.Lang.Object
    {
        private CameraSource(Detector detector, bool autoFocusEnabled, CameraFacing facing)
        {
            Detector = detector;
            AutoFocusEnabled = autoFocusEnabled;
            Facing = facing;
        }

        public Detector Detector { get; }

        public bool AutoFocusEnabled { get; }

        public CameraFacing Facing { get; }

        /// <summary>No camera: nothing is shown and no frame reaches the detector.</summary>
        public CameraSource Start(ISurfaceHolder surfaceHolder) => this;

        public void Stop()
        {
        }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly Detector detector;
            private bool autoFocusEnabled;
            private CameraFacing facing;

            public Builder(Context context, Detector detector)
            {
                this.detector = detector;
            }

            public Builder SetAutoFocusEnabled(bool autoFocusEnabled)
            {
                this.autoFocusEnabled = autoFocusEnabled;
                return this;
            }

            public Builder SetFacing(CameraFacing facing)
            {
                this.facing = facing;
                return this;
            }

            public CameraSource Build() => new CameraSource(detector, autoFocusEnabled, facing);
        }
    }
}

namespace Android.Gms.Vision.Barcodes
{
    [System.Flags]
    public enum BarcodeFormat
    {
        Itf = 128,
        QrCode = 256,
    }

    public sealed class Barcode : Java.Lang.Object
    {
        public string RawValue { get; internal set; }

        public BarcodeFormat Format { get; internal set; }

        public ZXing.Result ToZXingResult()
        {
            var format = Format == BarcodeFormat.Itf ? ZXing.BarcodeFormat.ITF : ZXing.BarcodeFormat.QR_CODE;
            return new ZXing.Result(RawValue, null, null, format);
        }
    }

    public sealed class BarcodeDetector : Detector
    {
        private BarcodeDetector(BarcodeFormat formats)
        {
            Formats = formats;
        }

        public BarcodeFormat Formats { get; }

        public sealed class Builder : Java.Lang.Object
        {
            private BarcodeFormat formats;

            public Builder(Context context)
            {
            }

            public Builder SetBarcodeFormats(BarcodeFormat formats)
            {
                this.formats = formats;
                return this;
            }

            public BarcodeDetector Build() => new BarcodeDetector(formats);
        }
    }
}
