// Stands in for Mono.Android's Android.Content.Res: Resources backed by the app's embedded
// Resources/values/*.xml and Resource class (Android.Host.AppResources); TypedArray reads the
// attributes a layout element was written with; ColorStateList keeps its colour.
using System;
using System.Globalization;
using Android.Host;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        /// <summary>
        /// Only %f reads its spec, for the precision; flags and widths are skipped, so %05d of 42
        /// gives 42 here where Java gives 00042. A conversion past the last argument prints zero
        /// for %d and %f and empty text otherwise, where Java throws.
        /// </summary>
        public static Resources System { get; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public Configuration Configuration { get; } = new Configuration();

        public string GetString(int id)
        {
            var text = AppResources.String(id);
            if (text == null)
            {
                throw new NotFoundException("String resource ID #0x" + id.ToString("x", CultureInfo.InvariantCulture));
            }
            return text;
        }

        public string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            return Format(GetString(id), formatArgs);
        }

        /// <summary>Formats Java style: %s, %d, %1$s, %.2f, %%.</summary>
        internal static string Format(string format, object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return format.Replace("%%", "%");
            }
            var result = new global::System.Text.StringBuilder();
            var next = 0;
            for (var i = 0; i < format.Length; i++)
            {
                var c = format[i];
                if (c != '%' || i + 1 >= format.Length)
                {
                    result.Append(c);
                    continue;
                }
                if (format[i + 1] == '%')
                {
                    result.Append('%');
                    i++;
                    continue;
                }
                var j = i + 1;
                var index = -1;
                var start = j;
                while (j < format.Length && char.IsDigit(format[j]))
                {
                    j++;
                }
                if (j < format.Length && format[j] == '$' && j > start)
                {
                    index = int.Parse(format.Substring(start, j - start), CultureInfo.InvariantCulture) - 1;
                    j++;
                }
                else
                {
                    j = start;
                }
                var specStart = j;
                while (j < format.Length && ("-+ 0,#.".IndexOf(format[j]) >= 0 || char.IsDigit(format[j])))
                {
                    j++;
                }
                if (j >= format.Length)
                {
                    result.Append(format, i, format.Length - i);
                    break;
                }
                var spec = format.Substring(specStart, j - specStart);
                var conversion = format[j];
                var arg = index >= 0 ? (index < args.Length ? args[index] : null) : (next < args.Length ? args[next++] : null);
                var value = Unwrap(arg);
                switch (conversion)
                {
                    case 'd':
                        result.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                        break;
                    case 'f':
                        var dot = spec.IndexOf('.');
                        var digits = dot >= 0 ? int.Parse(spec.Substring(dot + 1), CultureInfo.InvariantCulture) : 6;
                        result.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("F" + digits, CultureInfo.InvariantCulture));
                        break;
                    default:
                        result.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                        break;
                }
                i = j;
            }
            return result.ToString();
        }

        private static object Unwrap(object value)
        {
            switch (value)
            {
                case Java.Lang.Integer integer:
                    return integer.IntValue();
                case Java.Lang.Long number:
                    return number.LongValue();
                case Java.Lang.Double number:
                    return number.DoubleValue();
                case Java.Lang.Boolean flag:
                    return flag.BooleanValue();
                default:
                    return value?.ToString();
            }
        }

        public string GetText(int id)
        {
            return GetString(id);
        }

        public Java.Lang.ICharSequence GetTextFormatted(int id)
        {
            return new Java.Lang.String(GetString(id));
        }

        public string GetQuantityString(int id, int quantity)
        {
            // The quantity is ignored and the resource is read as a plain string, where Android
            // picks the plural form for the quantity.
            return GetString(id);
        }

        public string GetQuantityString(int id, int quantity, params Java.Lang.Object[] formatArgs)
        {
            return GetString(id, formatArgs);
        }

        public string[] GetStringArray(int id)
        {
            // A missing array gives an empty array here, where Android throws NotFoundException.
            return AppResources.StringArray(id) ?? new string[0];
        }

        public Android.Graphics.Color GetColor(int id)
        {
            return new Android.Graphics.Color(AppResources.Color(id));
        }

        public Android.Graphics.Color GetColor(int id, Theme theme)
        {
            return GetColor(id);
        }

        public ColorStateList GetColorStateList(int id)
        {
            return ColorStateList.ValueOf(GetColor(id));
        }

        public ColorStateList GetColorStateList(int id, Theme theme)
        {
            return GetColorStateList(id);
        }

        public float GetDimension(int id)
        {
            return AppResources.Dimension(id);
        }

        public int GetDimensionPixelSize(int id)
        {
            // Math.Round sends halves to even, so 2.5 gives 2 here where Android gives 3, and a
            // small nonzero size can give 0 where Android gives at least 1.
            return (int)global::System.Math.Round(AppResources.Dimension(id));
        }

        public int GetDimensionPixelOffset(int id)
        {
            return (int)AppResources.Dimension(id);
        }

        public int GetInteger(int id)
        {
            // A missing or unparsable value gives 0 here, where Android throws NotFoundException
            // for a missing one.
            return int.TryParse(AppResources.Value(id), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        public bool GetBoolean(int id)
        {
            // A missing value gives false here, where Android throws NotFoundException.
            return AppResources.Value(id) == "true";
        }

        /// <summary>Drawables are blank.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            return GetDrawable(id, null);
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme)
        {
            return AppResources.Drawable(id);
        }

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var slash = name?.IndexOf('/') ?? -1;
            if (slash >= 0)
            {
                var type = name.Substring(0, slash).TrimStart('@');
                defType = type.Substring(type.IndexOf(':') + 1);
                name = name.Substring(slash + 1);
            }
            return AppResources.IdOf(defType, name);
        }

        public string GetResourceName(int id)
        {
            var entry = AppResources.Describe(id);
            if (!entry.HasValue)
            {
                throw new NotFoundException("Unable to find resource ID #0x" + id.ToString("x", CultureInfo.InvariantCulture));
            }
            return AppResources.PackageName + ":" + entry.Value.Kind.ToLowerInvariant() + "/" + entry.Value.Name;
        }

        public string GetResourceEntryName(int id)
        {
            var entry = AppResources.Describe(id);
            if (!entry.HasValue)
            {
                throw new NotFoundException("Unable to find resource ID #0x" + id.ToString("x", CultureInfo.InvariantCulture));
            }
            return entry.Value.Name;
        }

        public Theme NewTheme()
        {
            return new Theme();
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException()
            {
            }

            public NotFoundException(string message)
                : base(message)
            {
            }
        }

        public class Theme : Java.Lang.Object
        {
            public int AppliedStyle { get; private set; }

            public void ApplyStyle(int resId, bool force)
            {
                // Only the id is kept; no style values reach ResolveAttribute or
                // ObtainStyledAttributes.
                AppliedStyle = resId;
            }

            public bool ResolveAttribute(int resid, Android.Util.TypedValue outValue, bool resolveRefs)
            {
                // Always false here, with outValue untouched, where Android resolves the theme
                // attribute.
                return false;
            }

            public TypedArray ObtainStyledAttributes(int[] attrs)
            {
                return new TypedArray(null, null, attrs);
            }

            public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
            {
                return new TypedArray(null, set, attrs);
            }
        }
    }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// Fixed values reported through Resources.Configuration, where Android reports the
        /// device's own.
        /// </summary>
        public float FontScale { get; set; } = 1f;

        public int ScreenWidthDp { get; set; } = 1080;

        public int ScreenHeightDp { get; set; } = 1920;

        public int DensityDpi { get; set; } = 160;
    }

    public class ColorStateList : Java.Lang.Object
    {
        private readonly int color;

        public ColorStateList(int[][] states, int[] colors)
        {
            // Only the last colour is kept and the state sets are dropped, so GetColorForState
            // gives that colour whatever the state and ignores defaultColor.
            color = colors != null && colors.Length > 0 ? colors[colors.Length - 1] : 0;
        }

        private ColorStateList(int color)
        {
            this.color = color;
        }

        public int DefaultColor => color;

        public static ColorStateList ValueOf(Android.Graphics.Color color)
        {
            return new ColorStateList(color.ToArgb());
        }

        public static ColorStateList ValueOf(int color)
        {
            return new ColorStateList(color);
        }

        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            return color;
        }
    }

    /// <summary>
    /// Attribute values of a styleable group, read from the layout element's attributes: entry i is
    /// the attribute named by Resource.Attribute (or Android.Resource.Attribute) whose id is attrs[i].
    /// </summary>
    public class TypedArray : Java.Lang.Object
    {
        private readonly Context context;
        private readonly Android.Util.IAttributeSet set;
        private readonly int[] attrs;

        internal TypedArray(Context context, Android.Util.IAttributeSet set, int[] attrs)
        {
            this.context = context;
            this.set = set;
            this.attrs = attrs ?? new int[0];
        }

        public int Length() => attrs.Length;

        public int IndexCount => attrs.Length;

        private string Raw(int index)
        {
            if (set == null || index < 0 || index >= attrs.Length)
            {
                return null;
            }
            var name = AppResources.NameOf(null, attrs[index]);
            if (name == null)
            {
                return null;
            }
            var underscore = name.IndexOf("android_", StringComparison.Ordinal) == 0 ? name.Substring(8) : name;
            return set.GetAttributeValue(underscore);
        }

        public bool HasValue(int index) => Raw(index) != null;

        public string GetString(int index)
        {
            var raw = Raw(index);
            return raw == null ? null : AppResources.Text(raw);
        }

        public string GetText(int index) => GetString(index);

        public Java.Lang.ICharSequence GetTextFormatted(int index)
        {
            var text = GetString(index);
            return text == null ? null : new Java.Lang.String(text);
        }

        public bool GetBoolean(int index, bool defValue)
        {
            var raw = Raw(index);
            return raw == null ? defValue : raw == "true";
        }

        public int GetInt(int index, int defValue)
        {
            var raw = Raw(index);
            if (raw == null)
            {
                return defValue;
            }
            if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
            {
                return value;
            }
            var resolved = AppResources.Resolve(raw);
            if (resolved != 0)
            {
                return int.TryParse(AppResources.Value(resolved), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defValue;
            }
            return Enumeration(index, raw) ?? defValue;
        }

        /// <summary>
        /// Always null, so an enum or flag name such as vertical falls back to defValue, where
        /// Android returns the value attrs.xml declares for it.
        /// </summary>
        private int? Enumeration(int index, string raw)
        {
            // enum/flag attributes: the value names of attrs.xml are not known here, the position is
            return null;
        }

        public int GetInteger(int index, int defValue) => GetInt(index, defValue);

        public float GetFloat(int index, float defValue)
        {
            var raw = Raw(index);
            return raw != null && float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defValue;
        }

        public Android.Graphics.Color GetColor(int index, int defValue)
        {
            var raw = Raw(index);
            return new Android.Graphics.Color(raw == null ? defValue : AppResources.ParseColor(raw));
        }

        public ColorStateList GetColorStateList(int index)
        {
            var raw = Raw(index);
            return raw == null ? null : ColorStateList.ValueOf(AppResources.ParseColor(raw));
        }

        public float GetDimension(int index, float defValue)
        {
            var raw = Raw(index);
            return raw == null ? defValue : AppResources.ParseDimension(raw);
        }

        public int GetDimensionPixelSize(int index, int defValue)
        {
            var raw = Raw(index);
            return raw == null ? defValue : (int)global::System.Math.Round(AppResources.ParseDimension(raw));
        }

        /// <summary>
        /// Rounds like GetDimensionPixelSize, where Android truncates the offset.
        /// </summary>
        public int GetDimensionPixelOffset(int index, int defValue) => GetDimensionPixelSize(index, defValue);

        public int GetLayoutDimension(int index, int defValue)
        {
            var raw = Raw(index);
            if (raw == "match_parent" || raw == "fill_parent")
            {
                return -1;
            }
            if (raw == "wrap_content")
            {
                return -2;
            }
            return raw == null ? defValue : (int)AppResources.ParseDimension(raw);
        }

        public int GetResourceId(int index, int defValue)
        {
            var raw = Raw(index);
            if (raw == null)
            {
                return defValue;
            }
            var id = AppResources.Resolve(raw);
            return id == 0 ? defValue : id;
        }

        /// <summary>Drawables are blank (of the kind the resource names) when the attribute is set, else null.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int index)
        {
            return AppResources.DrawableValue(Raw(index));
        }

        /// <summary>
        /// Empty here, so a second call does not throw as it does on Android.
        /// </summary>
        public void Recycle()
        {
        }
    }
}
