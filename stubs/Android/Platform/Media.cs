// Stands in for Mono.Android's Android.Media: EXIF orientation read from the JPEG file, an image
// reader that never receives an image, a media recorder that cannot record, a media player that
// keeps its state without playing, no video thumbnails and no DRM scheme.
using System;
using System.Threading.Tasks;

namespace Android.Media
{
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        FlipHorizontal = 2,
        Rotate180 = 3,
        FlipVertical = 4,
        Transpose = 5,
        Rotate90 = 6,
        Transverse = 7,
        Rotate270 = 8
    }

    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        private readonly int? mOrientation;

        public ExifInterface(string filename)
        {
            // A null name throws ArgumentNullException here; Android's ExifInterface throws
            // NullPointerException.
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));
            if (!System.IO.File.Exists(filename))
                throw new Java.IO.FileNotFoundException(filename);
            mOrientation = ReadOrientation(System.IO.File.ReadAllBytes(filename));
        }

        /// <summary>Only the orientation tag is read; other tags answer null, as when absent.</summary>
        public string GetAttribute(string tag)
        {
            return tag == TagOrientation && mOrientation.HasValue ? mOrientation.Value.ToString() : null;
        }

        private static int? ReadOrientation(byte[] d)
        {
            // Only a JPEG that carries EXIF in an APP1 segment gives an orientation, and any other
            // file gives none; Android's ExifInterface also reads formats such as PNG, WebP and
            // HEIF.
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
                return null;
            int i = 2;
            while (i + 4 < d.Length && d[i] == 0xFF)
            {
                int marker = d[i + 1];
                int size = (d[i + 2] << 8) | d[i + 3];
                if (marker == 0xE1 && i + 10 < d.Length && d[i + 4] == 'E' && d[i + 5] == 'x' && d[i + 6] == 'i' && d[i + 7] == 'f')
                    return ReadTiffOrientation(d, i + 10, Math.Min(d.Length, i + 2 + size));
                if (marker == 0xDA)
                    break;
                i += 2 + size;
            }
            return null;
        }

        private static int? ReadTiffOrientation(byte[] d, int start, int end)
        {
            if (start + 8 > end)
                return null;
            bool little = d[start] == 'I';
            int U16(int at) => little ? d[at] | (d[at + 1] << 8) : (d[at] << 8) | d[at + 1];
            int U32(int at) => little ? d[at] | (d[at + 1] << 8) | (d[at + 2] << 16) | (d[at + 3] << 24) : (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
            int ifd = start + U32(start + 4);
            if (ifd + 2 > end)
                return null;
            int count = U16(ifd);
            for (int n = 0; n < count; n++)
            {
                int entry = ifd + 2 + n * 12;
                if (entry + 12 > end)
                    break;
                if (U16(entry) == 0x0112)
                    return U16(entry + 8);
            }
            return null;
        }
    }

    public class Image : Java.Lang.Object
    {
        public abstract class Plane : Java.Lang.Object
        {
            public abstract Java.Nio.ByteBuffer Buffer { get; }
        }

        private readonly Plane[] mPlanes;

        protected Image(Plane[] planes)
        {
            mPlanes = planes ?? new Plane[0];
        }

        public bool IsClosed { get; private set; }

        public Plane[] GetPlanes() => mPlanes;

        public void Close()
        {
            IsClosed = true;
        }
    }

    /// <summary>No camera feeds the reader: no image ever becomes available.</summary>
    public class ImageReader : Java.Lang.Object
    {
        public interface IOnImageAvailableListener : Android.Runtime.IJavaObject
        {
            void OnImageAvailable(ImageReader reader);
        }

        private ImageReader(int width, int height, Android.Graphics.ImageFormatType format, int maxImages)
        {
            Width = width;
            Height = height;
            ImageFormat = format;
            MaxImages = maxImages;
            Surface = new Android.Views.Surface(new Android.Graphics.SurfaceTexture(0));
        }

        public int Width { get; }
        public int Height { get; }
        public Android.Graphics.ImageFormatType ImageFormat { get; }
        public int MaxImages { get; }
        public Android.Views.Surface Surface { get; }
        public IOnImageAvailableListener Listener { get; private set; }

        public static ImageReader NewInstance(int width, int height, Android.Graphics.ImageFormatType format, int maxImages)
        {
            return new ImageReader(width, height, format, maxImages);
        }

        /// <summary>
        /// The handler is ignored and the listener is only stored; with no camera, it is never
        /// called.
        /// </summary>
        public void SetOnImageAvailableListener(IOnImageAvailableListener listener, Android.OS.Handler handler)
        {
            Listener = listener;
        }

        public Image AcquireNextImage() => null;

        public void Close()
        {
            Listener = null;
        }
    }

    /// <summary>Keeps its source and state; nothing is played, so Completion is never raised.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public event EventHandler Completion;

        public MediaPlayer() { }

        public string DataSource { get; private set; }
        public Android.Views.Surface Surface { get; private set; }
        public bool IsPrepared { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool IsReleased { get; private set; }

        public void SetSurface(Android.Views.Surface surface)
        {
            Surface = surface;
        }

        public void SetDataSource(string path)
        {
            DataSource = path;
        }

        public void Prepare()
        {
            if (DataSource == null)
                throw new Java.Lang.IllegalStateException("no data source");
            IsPrepared = true;
        }

        public void Start()
        {
            if (!IsPrepared)
                throw new Java.Lang.IllegalStateException("not prepared");
            // Only a flag is set: nothing plays, and IsPlaying stays true until Release, where
            // Android's MediaPlayer would end playback and raise Completion.
            IsPlaying = true;
        }

        public void Release()
        {
            IsPlaying = false;
            IsPrepared = false;
            IsReleased = true;
            Completion = null;
        }
    }

    public enum AudioSource
    {
        Default = 0,
        Mic = 1,
        Camcorder = 5
    }

    public enum VideoSource
    {
        Default = 0,
        Camera = 1,
        Surface = 2
    }

    public enum OutputFormat
    {
        Default = 0,
        ThreeGpp = 1,
        Mpeg4 = 2
    }

    public enum VideoEncoder
    {
        Default = 0,
        H263 = 1,
        H264 = 2
    }

    public enum AudioEncoder
    {
        Default = 0,
        AmrNb = 1,
        Aac = 3
    }

    /// <summary>Keeps its settings; there is no camera or microphone, so Prepare fails and nothing is recorded.</summary>
    public class MediaRecorder : Java.Lang.Object
    {
        public MediaRecorder()
        {
            Surface = new Android.Views.Surface(new Android.Graphics.SurfaceTexture(0));
        }

        public AudioSource AudioSource { get; private set; }
        public VideoSource VideoSource { get; private set; }
        public OutputFormat OutputFormat { get; private set; }
        public string OutputFile { get; private set; }
        public int VideoEncodingBitRate { get; private set; }
        public int VideoFrameRate { get; private set; }
        public int VideoWidth { get; private set; }
        public int VideoHeight { get; private set; }
        public VideoEncoder VideoEncoder { get; private set; }
        public AudioEncoder AudioEncoder { get; private set; }
        public int OrientationHint { get; private set; }
        public Android.Views.Surface Surface { get; }

        /// <summary>
        /// The setters store their value without checking the order of calls;
        /// android.media.MediaRecorder throws IllegalStateException when a setter is called out of
        /// its documented order.
        /// </summary>
        public void SetAudioSource(AudioSource audioSource) => AudioSource = audioSource;

        public void SetVideoSource(VideoSource videoSource) => VideoSource = videoSource;

        public void SetOutputFormat(OutputFormat outputFormat) => OutputFormat = outputFormat;

        public void SetOutputFile(string path) => OutputFile = path;

        public void SetVideoEncodingBitRate(int bitRate) => VideoEncodingBitRate = bitRate;

        public void SetVideoFrameRate(int rate) => VideoFrameRate = rate;

        public void SetVideoSize(int width, int height)
        {
            VideoWidth = width;
            VideoHeight = height;
        }

        public void SetVideoEncoder(VideoEncoder videoEncoder) => VideoEncoder = videoEncoder;

        public void SetAudioEncoder(AudioEncoder audioEncoder) => AudioEncoder = audioEncoder;

        public void SetOrientationHint(int degrees) => OrientationHint = degrees;

        public void Prepare()
        {
            // Always throws, whatever was set; on a device, Prepare throws IOException only when
            // setup fails.
            throw new Java.IO.IOException("gravação indisponível");
        }

        public void Start()
        {
            throw new Java.Lang.IllegalStateException("gravador não preparado");
        }

        public void Stop()
        {
            throw new Java.Lang.IllegalStateException("gravador não iniciado");
        }

        public void Release()
        {
        }
    }

    public class MediaDrmException : Java.Lang.Exception
    {
        public MediaDrmException(string message) : base(message) { }
    }

    public class UnsupportedSchemeException : MediaDrmException
    {
        public UnsupportedSchemeException(string message) : base(message) { }
    }

    /// <summary>No DRM scheme is supported on the stand-in.</summary>
    public class MediaDrm : Java.Lang.Object
    {
        public MediaDrm(Java.Util.UUID uuid)
        {
            // Every UUID is refused; on a device, the constructor throws only for a scheme the
            // device does not support.
            throw new UnsupportedSchemeException("DRM indisponível");
        }

        public byte[] GetPropertyByteArray(string propertyName) => null;
    }

    public static class ThumbnailUtils
    {
        /// <summary>Videos are not decoded: no thumbnail.</summary>
        public static Task<Android.Graphics.Bitmap> CreateVideoThumbnailAsync(string filePath, Android.Provider.ThumbnailKind kind)
        {
            // Completes with null for any path or kind, where Android gives null only when no
            // thumbnail can be made.
            return Task.FromResult<Android.Graphics.Bitmap>(null);
        }
    }
}
