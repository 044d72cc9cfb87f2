// Stands in for Mono.Android's Android.Graphics: colours, geometry, paints and bitmaps that keep
// their size and pixels. Nothing is drawn on screen; decoding reads the size from PNG/JPEG headers.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        private readonly int mArgb;

        public Color(int argb)
        {
            mArgb = argb;
        }

        public byte A => (byte)((mArgb >> 24) & 0xFF);
        public byte R => (byte)((mArgb >> 16) & 0xFF);
        public byte G => (byte)((mArgb >> 8) & 0xFF);
        public byte B => (byte)(mArgb & 0xFF);

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Transparent => new Color(0);

        public int ToArgb() => mArgb;

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(((alpha & 0xFF) << 24) | ((red & 0xFF) << 16) | ((green & 0xFF) << 8) | (blue & 0xFF));
        }


        /// <summary>Reads #RRGGBB or #AARRGGBB; anything else is rejected, as on Android.</summary>
        public static Color ParseColor(string colorString)
        {
            // Colour names such as "red" throw here, though Android's parseColor also accepts a
            // set of names; bad hex digits throw FormatException rather than ArgumentException.
            if (string.IsNullOrEmpty(colorString) || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color");
            var value = Convert.ToUInt32(colorString.Substring(1), 16);
            if (colorString.Length == 7)
                value |= 0xFF000000;
            return new Color(unchecked((int)value));
        }

        public static implicit operator int(Color color) => color.mArgb;

        public static bool operator ==(Color left, Color right) => left.mArgb == right.mArgb;

        public static bool operator !=(Color left, Color right) => left.mArgb != right.mArgb;

        public bool Equals(Color other) => mArgb == other.mArgb;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => mArgb;

        public override string ToString() => "#" + mArgb.ToString("X8");
    }

    public enum Format
    {
        Unknown = 0,
        Translucent = -3,
        Transparent = -2,
        Opaque = -1
    }

    public enum ImageFormatType
    {
        Unknown = 0,
        Jpeg = 256
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8,
        StrikeThruText = 16
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    public class Typeface : Java.Lang.Object
    {
        public Typeface(string familyName, TypefaceStyle style)
        {
            FamilyName = familyName;
            Style = style;
        }

        public string FamilyName { get; }
        public TypefaceStyle Style { get; }

        public static Typeface Default { get; } = new Typeface(null, TypefaceStyle.Normal);
        public static Typeface DefaultBold { get; } = new Typeface(null, TypefaceStyle.Bold);

        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.FamilyName, style);

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);
    }

    public class Point : Java.Lang.Object
    {
        public Point() { }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }

        public void Set(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public Rect() { }

        public Rect(int left, int top, int right, int bottom)
        {
            Set(left, top, right, bottom);
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public bool IsEmpty => Left >= Right || Top >= Bottom;

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public void Offset(int dx, int dy)
        {
            Left += dx;
            Right += dx;
            Top += dy;
            Bottom += dy;
        }

        public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
    }

    public class RectF : Java.Lang.Object
    {
        public RectF() { }

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        public float CenterX() => (Left + Right) / 2f;

        public float CenterY() => (Top + Bottom) / 2f;

        public void Offset(float dx, float dy)
        {
            Left += dx;
            Right += dx;
            Top += dy;
            Bottom += dy;
        }
    }

    /// <summary>A 3x3 affine matrix kept as scale, rotation and the rectangles mapped.</summary>
    public class Matrix : Java.Lang.Object
    {
        public enum ScaleToFit
        {
            Fill = 0,
            Start = 1,
            Center = 2,
            End = 3
        }

        public float ScaleX { get; private set; } = 1f;
        public float ScaleY { get; private set; } = 1f;
        public float Rotation { get; private set; }

        public void SetScale(float sx, float sy)
        {
            ScaleX = sx;
            ScaleY = sy;
            Rotation = 0;
        }

        public void SetRotate(float degrees)
        {
            Rotation = degrees;
            ScaleX = 1f;
            ScaleY = 1f;
        }

        public bool PostScale(float sx, float sy)
        {
            ScaleX *= sx;
            ScaleY *= sy;
            return true;
        }

        /// <summary>
        /// The pivot is ignored; Android scales about (px, py), which also translates.
        /// </summary>
        public bool PostScale(float sx, float sy, float px, float py) => PostScale(sx, sy);

        public bool PostRotate(float degrees)
        {
            Rotation += degrees;
            return true;
        }

        /// <summary>
        /// The pivot is ignored, so no translation is kept, unlike Android.
        /// </summary>
        public bool PostRotate(float degrees, float px, float py) => PostRotate(degrees);

        /// <summary>
        /// The fit mode is ignored: each axis scales on its own, as with Fill, and no offset is
        /// kept, while Android's Center, Start and End scale both axes by the smaller ratio.
        /// Example: 100x50 into 200x200 gives 2 and 4 here, but 2 and 2 on Android.
        /// </summary>
        public bool SetRectToRect(RectF src, RectF dst, ScaleToFit stf)
        {
            var srcWidth = src == null ? 0 : src.Right - src.Left;
            var srcHeight = src == null ? 0 : src.Bottom - src.Top;
            if (dst == null || srcWidth == 0 || srcHeight == 0)
                return false;
            ScaleX = (dst.Right - dst.Left) / srcWidth;
            ScaleY = (dst.Bottom - dst.Top) / srcHeight;
            Rotation = 0;
            return true;
        }
    }

    public class ColorMatrix : Java.Lang.Object
    {
        public float[] Array { get; private set; } = { 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0 };

        public void Set(float[] src)
        {
            Array = (float[])src.Clone();
        }

        public void Set(ColorMatrix src)
        {
            Array = (float[])src.Array.Clone();
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public class ColorMatrixColorFilter : ColorFilter
    {
        public ColorMatrixColorFilter(ColorMatrix matrix)
        {
            Matrix = matrix;
        }

        public ColorMatrix Matrix { get; }
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(int color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        public int Color { get; }
        public PorterDuff.Mode Mode { get; }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            Clear = 0,
            Src = 1,
            Dst = 2,
            SrcOver = 3,
            DstOver = 4,
            SrcIn = 5,
            DstIn = 6,
            SrcOut = 7,
            DstOut = 8,
            SrcAtop = 9,
            DstAtop = 10,
            Xor = 11,
            Multiply = 13,
            Screen = 14
        }
    }

    public enum BlendMode
    {
        Clear = 0,
        Src = 1,
        Dst = 2,
        SrcOver = 3,
        DstOver = 4,
        SrcIn = 5,
        DstIn = 6,
        SrcOut = 7,
        DstOut = 8,
        SrcAtop = 9,
        DstAtop = 10,
        Xor = 11,
        Modulate = 13,
        Multiply = 24
    }

    public class BlendModeColorFilter : ColorFilter
    {
        public BlendModeColorFilter(int color, BlendMode mode)
        {
            Color = color;
            Mode = mode;
        }

        public int Color { get; }
        public BlendMode Mode { get; }
    }

    public class MaskFilter : Java.Lang.Object
    {
    }

    public class BlurMaskFilter : MaskFilter
    {
        public enum Blur
        {
            Normal = 0,
            Solid = 1,
            Outer = 2,
            Inner = 3
        }

        public BlurMaskFilter(float radius, Blur style)
        {
            Radius = radius;
            Style = style;
        }

        public float Radius { get; }
        public Blur Style { get; }
    }

    /// <summary>Keeps colour, size and filters. Text is measured at about half an em per character.</summary>
    public class Paint : Java.Lang.Object
    {
        public PaintFlags Flags { get; set; }
        public Color Color { get; set; } = Color.Black;
        public float TextSize { get; set; } = 14f;
        public Typeface Typeface { get; set; }
        public MaskFilter MaskFilter { get; private set; }

        public MaskFilter SetMaskFilter(MaskFilter maskfilter)
        {
            MaskFilter = maskfilter;
            return maskfilter;
        }

        public float MeasureText(string text) => MeasureText(text, 0, text?.Length ?? 0);

        public float MeasureText(string text, int start, int end) => Math.Max(0, end - start) * TextSize * 0.5f;

        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            bounds.Set(0, (int)-Math.Ceiling(TextSize), (int)Math.Ceiling(MeasureText(text, start, end)), 0);
        }
    }

    public class Canvas : Java.Lang.Object
    {
        /// <summary>
        /// No check is made here; Android throws IllegalStateException for an immutable bitmap,
        /// such as a decoded one.
        /// </summary>
        public Canvas(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public int Width => Bitmap?.Width ?? 0;
        public int Height => Bitmap?.Height ?? 0;

        /// <summary>Fills the bitmap with the colour, as it is the one thing a canvas does here.</summary>
        public void DrawColor(Color color)
        {
            // Pixels are replaced without blending; Android's drawColor uses SrcOver, so a
            // translucent colour there keeps part of what was drawn.
            Bitmap?.EraseColor(color);
        }

    }

    public class SurfaceTexture : Java.Lang.Object
    {
        public SurfaceTexture(int texName)
        {
        }

        public int DefaultBufferWidth { get; private set; }
        public int DefaultBufferHeight { get; private set; }

        public void SetDefaultBufferSize(int width, int height)
        {
            DefaultBufferWidth = width;
            DefaultBufferHeight = height;
        }
    }

    /// <summary>
    /// Keeps width, height, config and pixels (allocated when first read or written). A bitmap
    /// decoded from PNG/JPEG bytes also keeps those bytes, and Compress writes them back unchanged;
    /// a bitmap made in memory cannot be encoded here, so Compress answers false.
    /// </summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        public sealed class Config : Java.Lang.Object
        {
            private readonly string mName;

            private Config(string name)
            {
                mName = name;
            }

            public static Config Rgb565 { get; } = new Config("RGB_565");
            public static Config Argb8888 { get; } = new Config("ARGB_8888");

            public override string ToString() => mName;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            private readonly string mName;

            private CompressFormat(string name)
            {
                mName = name;
            }

            public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG");

            public override string ToString() => mName;
        }

        private int[] mPixels;
        private byte[] mEncoded;

        internal Bitmap(int width, int height, Config config, byte[] encoded = null)
        {
            Width = width;
            Height = height;
            mConfig = config ?? Config.Argb8888;
            mEncoded = encoded;
            IsMutable = encoded == null;
        }

        private readonly Config mConfig;

        public int Width { get; }
        public int Height { get; }
        public bool IsMutable { get; private set; }
        public bool IsRecycled { get; private set; }

        private int[] Pixels => mPixels ??= new int[Math.Max(0, Width) * Math.Max(0, Height)];

        public Config GetConfig() => mConfig;

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
                throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            return new Bitmap(width, height, config);
        }

        public static Bitmap CreateBitmap(int[] colors, int width, int height, Config config)
        {
            var bitmap = CreateBitmap(width, height, config);
            // A short array leaves the rest transparent; Android throws
            // ArrayIndexOutOfBoundsException when it holds fewer than width times height values.
            Array.Copy(colors, bitmap.Pixels, Math.Min(colors.Length, bitmap.Pixels.Length));
            bitmap.IsMutable = false;
            return bitmap;
        }

        /// <summary>Crops; a matrix that turns by 90 or 270 degrees swaps the sides. Pixels are not moved.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // x, y and the source's pixels are unused, so a region outside the source is not
            // rejected as it is on Android, and the result has no encoded bytes for Compress.
            // Example: 400x300 turned 90 degrees at scale 0.5 gives 150x200.
            var quarterTurn = m != null && Math.Abs(m.Rotation % 180) == 90;
            var scaleX = Math.Abs(m?.ScaleX ?? 1f);
            var scaleY = Math.Abs(m?.ScaleY ?? 1f);
            int newWidth = (int)Math.Round((quarterTurn ? height : width) * (quarterTurn ? scaleY : scaleX));
            int newHeight = (int)Math.Round((quarterTurn ? width : height) * (quarterTurn ? scaleX : scaleY));
            return new Bitmap(Math.Max(1, newWidth), Math.Max(1, newHeight), source.GetConfig());
        }

        public Bitmap Copy(Config config, bool isMutable)
        {
            var copy = new Bitmap(Width, Height, config, mEncoded) { IsMutable = isMutable };
            if (mPixels != null)
                copy.mPixels = (int[])mPixels.Clone();
            return copy;
        }

        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
                Array.Copy(Pixels, (y + row) * Width + x, pixels, offset + row * stride, width);
        }

        /// <summary>
        /// No mutability check is made, unlike Android's setPixels, which throws
        /// IllegalStateException on an immutable bitmap; the encoded bytes are dropped.
        /// </summary>
        internal void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
                Array.Copy(pixels, offset + row * stride, Pixels, (y + row) * Width + x, width);
            mEncoded = null;
        }

        internal void EraseColor(int color)
        {
            // No mutability check is made here either, whereas Android's eraseColor throws
            // IllegalStateException.
            Array.Fill(Pixels, color);
            mEncoded = null;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored: the decoded bytes go out as they came, so a PNG
            // compressed as Jpeg stays PNG.
            if (mEncoded == null || stream == null || IsRecycled)
                return false;
            stream.Write(mEncoded, 0, mEncoded.Length);
            stream.Flush();
            return true;
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            return Task.FromResult(Compress(format, quality, stream));
        }

        public void Recycle()
        {
            // Android throws on reading a recycled bitmap; here the next read of Pixels allocates
            // a fresh zeroed array.
            IsRecycled = true;
            mPixels = null;
            mEncoded = null;
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        /// <summary>Reads the size from a PNG or JPEG header; null for anything else, as for bytes Android cannot decode.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            // GIF, BMP, WebP and other bytes Android decodes give null here; on failure OutWidth
            // and OutHeight keep their old values, where Android sets them to -1.
            if (data == null || !TryReadSize(data, offset, length, out var width, out var height))
                return null;
            // The sample divides as given, rounding up, while Android first rounds InSampleSize
            // down to a power of two. Example: 1000x750 at 3 gives 334x250 here.
            var sample = opts == null || opts.InSampleSize < 1 ? 1 : opts.InSampleSize;
            width = (width + sample - 1) / sample;
            height = (height + sample - 1) / sample;
            if (opts != null)
            {
                opts.OutWidth = width;
                opts.OutHeight = height;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            // Only the size is read: pixels stay zero, so GetPixels gives transparent black rather
            // than the image.
            return new Bitmap(width, height, Bitmap.Config.Argb8888, bytes);
        }

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (stream == null)
                return null;
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            var bytes = memory.ToArray();
            return DecodeByteArray(bytes, 0, bytes.Length, opts);
        }

        public static Task<Bitmap> DecodeStreamAsync(Stream stream, Rect outPadding, Options opts) => Task.FromResult(DecodeStream(stream, outPadding, opts));

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (pathName == null || !System.IO.File.Exists(pathName))
                return null;
            var bytes = System.IO.File.ReadAllBytes(pathName);
            return DecodeByteArray(bytes, 0, bytes.Length, opts);
        }

        public static Task<Bitmap> DecodeFileAsync(string pathName) => Task.FromResult(DecodeFile(pathName, null));

        /// <summary>Resource images are blank on the stand-in: a 1x1 bitmap.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => new Bitmap(1, 1, Bitmap.Config.Argb8888);

        public static Task<Bitmap> DecodeResourceAsync(Android.Content.Res.Resources res, int id) => Task.FromResult(DecodeResource(res, id));

        private static bool TryReadSize(byte[] d, int offset, int length, out int width, out int height)
        {
            width = height = 0;
            int end = offset + length;
            // PNG: signature, then the IHDR chunk with big-endian width and height.
            if (length >= 24 && d[offset] == 0x89 && d[offset + 1] == (byte)'P' && d[offset + 2] == (byte)'N' && d[offset + 3] == (byte)'G')
            {
                width = (d[offset + 16] << 24) | (d[offset + 17] << 16) | (d[offset + 18] << 8) | d[offset + 19];
                height = (d[offset + 20] << 24) | (d[offset + 21] << 16) | (d[offset + 22] << 8) | d[offset + 23];
                return width > 0 && height > 0;
            }
            // JPEG: walk the segments to the first start-of-frame marker.
            if (length >= 4 && d[offset] == 0xFF && d[offset + 1] == 0xD8)
            {
                int i = offset + 2;
                while (i + 9 < end)
                {
                    if (d[i] != 0xFF)
                        return false;
                    int marker = d[i + 1];
                    int size = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        return width > 0 && height > 0;
                    }
                    i += 2 + size;
                }
            }
            return false;
        }
    }
}
