// Stands in for Mono.Android's Android.Util: the attribute set a layout hands to a view, display
// metrics of a plain screen, logging to the console.
using System;
using System.Collections.Generic;

namespace Android.Util
{
    /// <summary>The attributes of one layout element, by name ("android:text", "app:x", or just "text").</summary>
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }

        string GetAttributeName(int index);

        string GetAttributeValue(int index);

        string GetAttributeValue(string namespaceUri, string name);

        int GetAttributeResourceValue(string namespaceUri, string name, int defaultValue);

        bool GetAttributeBooleanValue(string namespaceUri, string name, bool defaultValue);

        int GetAttributeIntValue(string namespaceUri, string name, int defaultValue);

        string GetAttributeValue(string name);
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    /// <summary>A plain 1080x1920 screen at density 1 (dp = px).</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1f;

        public float ScaledDensity { get; set; } = 1f;

        public int DensityDpi { get; set; } = 160;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;

        public float Xdpi { get; set; } = 160f;

        public float Ydpi { get; set; } = 160f;

        public void SetTo(DisplayMetrics other)
        {
            Density = other.Density;
            ScaledDensity = other.ScaledDensity;
            DensityDpi = other.DensityDpi;
            WidthPixels = other.WidthPixels;
            HeightPixels = other.HeightPixels;
        }
    }

    public class TypedValue : Java.Lang.Object
    {
        public int Data { get; set; }

        public int ResourceId { get; set; }

        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                case ComplexUnitType.Sp:
                    return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt:
                    return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In:
                    return value * metrics.Xdpi;
                case ComplexUnitType.Mm:
                    return value * metrics.Xdpi / 25.4f;
                default:
                    return value;
            }
        }
    }

    public sealed class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    public class SparseArray : Java.Lang.Object
    {
        private readonly SortedList<int, Java.Lang.Object> items = new SortedList<int, Java.Lang.Object>();

        public int Size() => items.Count;

        public Java.Lang.Object ValueAt(int index) => items.Values[index];

        public int KeyAt(int index) => items.Keys[index];

        public Java.Lang.Object Get(int key) => items.TryGetValue(key, out var value) ? value : null;

        public void Put(int key, Java.Lang.Object value) => items[key] = value;

        public void Append(int key, Java.Lang.Object value) => items[key] = value;
    }

    public enum Base64Flags
    {
        Default = 0,
        NoPadding = 1,
        NoWrap = 2,
        Crlf = 4,
        UrlSafe = 8,
    }

    public static class Base64
    {
        public static byte[] Decode(string str, Base64Flags flags)
        {
            var text = (str ?? string.Empty).Trim().Replace("\n", string.Empty).Replace("\r", string.Empty);
            if ((flags & Base64Flags.UrlSafe) != 0)
            {
                text = text.Replace('-', '+').Replace('_', '/');
            }
            while (text.Length % 4 != 0)
            {
                text += "=";
            }
            // Malformed text throws FormatException here, where Android throws
            // IllegalArgumentException.
            return Convert.FromBase64String(text);
        }

        public static string EncodeToString(byte[] input, Base64Flags flags)
        {
            // Never wraps lines, so Default gives the same text as NoWrap; Android's Default
            // breaks every 76 characters and ends with a newline.
            var text = Convert.ToBase64String(input);
            if ((flags & Base64Flags.UrlSafe) != 0)
            {
                text = text.Replace('+', '-').Replace('/', '_');
            }
            if ((flags & Base64Flags.NoPadding) != 0)
            {
                text = text.TrimEnd('=');
            }
            return text;
        }
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        public static int Warn(string tag, string msg) => Write("W", tag, msg);

        public static int Error(string tag, string msg) => Write("E", tag, msg);

        public static int Verbose(string tag, string msg) => Write("V", tag, msg);

        private static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            // Always 0, where Android returns the number of bytes written.
            return 0;
        }
    }
}
