// Part of the Android stand-in (Mono.Android's resource table): reads the app's embedded
// Resources/<folder>/<file>.xml and its generated Resource class by reflection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Host
{
    /// <summary>The app's resources: names and values from Resource.* and Resources/values/*.xml.</summary>
    public static class AppResources
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        private static readonly object gate = new object();
        private static Assembly appAssembly;
        private static Type resourceType;
        private static Dictionary<string, Dictionary<string, int>> idsByName;
        private static Dictionary<int, (string Kind, string Name)> namesById;
        private static Dictionary<string, string> strings;
        private static Dictionary<string, string> colors;
        private static Dictionary<string, string> dimens;
        private static Dictionary<string, string> values;
        private static Dictionary<string, string[]> arrays;
        private static readonly Dictionary<string, XDocument> documents = new Dictionary<string, XDocument>();

        private static readonly Dictionary<string, string> kindByType = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["string"] = "String", ["drawable"] = "Drawable", ["id"] = "Id", ["layout"] = "Layout", ["color"] = "Color",
            ["dimen"] = "Dimension", ["attr"] = "Attribute", ["style"] = "Style", ["anim"] = "Animation", ["animator"] = "Animator",
            ["menu"] = "Menu", ["array"] = "Array", ["integer"] = "Integer", ["bool"] = "Boolean", ["mipmap"] = "Mipmap",
            ["font"] = "Font", ["xml"] = "Xml", ["raw"] = "Raw", ["interpolator"] = "Interpolator", ["styleable"] = "Styleable",
            ["plurals"] = "Plurals",
        };

        /// <summary>The app's assembly: set by the host, else the one that holds Garmero.Droid.Resource.</summary>
        public static Assembly AppAssembly
        {
            get
            {
                if (appAssembly == null)
                {
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (assembly.GetType("Garmero.Droid.Resource") != null)
                        {
                            appAssembly = assembly;
                            break;
                        }
                    }
                }
                return appAssembly;
            }
            set
            {
                lock (gate)
                {
                    appAssembly = value;
                    resourceType = null;
                    packageName = null;
                    idsByName = null;
                    namesById = null;
                    strings = null;
                    documents.Clear();
                }
            }
        }

        private static string packageName;

        /// <summary>The package named by the embedded AndroidManifest.xml.</summary>
        public static string PackageName
        {
            get
            {
                if (packageName == null)
                {
                    var manifest = Document("AndroidManifest.xml");
                    packageName = (string)manifest?.Root?.Attribute("package") ?? "app";
                }
                return packageName;
            }
        }

        private static void LoadIds()
        {
            lock (gate)
            {
                if (idsByName != null)
                {
                    return;
                }
                var byName = new Dictionary<string, Dictionary<string, int>>();
                var byId = new Dictionary<int, (string, string)>();
                resourceType = AppAssembly?.GetType("Garmero.Droid.Resource");
                if (resourceType != null)
                {
                    foreach (var nested in resourceType.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        var map = new Dictionary<string, int>();
                        foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                        {
                            if (field.FieldType != typeof(int))
                            {
                                continue;
                            }
                            var value = (int)field.GetValue(null);
                            map[field.Name] = value;
                            if (nested.Name != "Styleable" && !byId.ContainsKey(value))
                            {
                                byId[value] = (nested.Name, field.Name);
                            }
                        }
                        byName[nested.Name] = map;
                    }
                }
                namesById = byId;
                idsByName = byName;
            }
        }

        /// <summary>The kind ("Layout", "Id", "String"…) and name of a resource id, or null.</summary>
        public static (string Kind, string Name)? Describe(int id)
        {
            LoadIds();
            if (namesById.TryGetValue(id, out var entry))
            {
                return entry;
            }
            var framework = FrameworkName(id);
            return framework == null ? ((string, string)?)null : framework.Value;
        }

        private static (string, string)? FrameworkName(int id)
        {
            var type = typeof(AppResources).Assembly.GetType("Android.Resource");
            if (type == null)
            {
                return null;
            }
            foreach (var nested in type.GetNestedTypes())
            {
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.FieldType == typeof(int) && (int)field.GetValue(null) == id)
                    {
                        return (nested.Name, field.Name);
                    }
                }
            }
            return null;
        }

        public static string NameOf(string kind, int id)
        {
            var entry = Describe(id);
            return entry.HasValue && (kind == null || entry.Value.Kind == kind) ? entry.Value.Name : null;
        }

        /// <summary>The id of Resource.Kind.name, or 0.</summary>
        public static int IdOf(string kind, string name)
        {
            LoadIds();
            if (kind == null || name == null)
            {
                return 0;
            }
            if (kindByType.TryGetValue(kind, out var mapped))
            {
                kind = mapped;
            }
            return idsByName.TryGetValue(kind, out var map) && map.TryGetValue(name, out var id) ? id : 0;
        }

        public static int[] Styleable(string name)
        {
            LoadIds();
            var nested = resourceType?.GetNestedType("Styleable", BindingFlags.Public | BindingFlags.NonPublic);
            return nested?.GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as int[];
        }

        /// <summary>Resolves a reference such as "@string/x", "@+id/y", "@android:color/z" to an id (0 if unknown).</summary>
        public static int Resolve(string reference)
        {
            if (string.IsNullOrEmpty(reference) || (reference[0] != '@' && reference[0] != '?'))
            {
                return 0;
            }
            var body = reference.Substring(1).TrimStart('+');
            var slash = body.IndexOf('/');
            if (slash < 0)
            {
                return 0;
            }
            var type = body.Substring(0, slash);
            var name = body.Substring(slash + 1).Replace('.', '_');
            // A reference into the framework's own table ("@android:color/white",
            // "@android:string/ok") always resolves to 0 in this stub, unlike Android, which finds
            // the framework resource. A "?attr/x" reference is looked up as the attribute's own
            // id, not as its value in the current theme.
            if (type.StartsWith("android:", StringComparison.Ordinal))
            {
                return 0;
            }
            var colon = type.IndexOf(':');
            if (colon >= 0)
            {
                type = type.Substring(colon + 1);
            }
            return IdOf(type, name);
        }

        private static Stream Open(string name)
        {
            return AppAssembly?.GetManifestResourceStream(name);
        }

        /// <summary>The XML document of an embedded resource, e.g. "Resources/layout/main.xml", or null.</summary>
        public static XDocument Document(string name)
        {
            lock (gate)
            {
                if (documents.TryGetValue(name, out var cached))
                {
                    return cached;
                }
                XDocument document = null;
                using (var stream = Open(name))
                {
                    if (stream != null)
                    {
                        document = XDocument.Load(stream, LoadOptions.None);
                    }
                }
                documents[name] = document;
                return document;
            }
        }

        public static XDocument Layout(int layoutId)
        {
            var name = NameOf("Layout", layoutId);
            return name == null ? null : Document("Resources/layout/" + name + ".xml");
        }

        public static XDocument Menu(int menuId)
        {
            var name = NameOf("Menu", menuId);
            return name == null ? null : Document("Resources/menu/" + name + ".xml");
        }

        private static void LoadValues()
        {
            lock (gate)
            {
                if (strings != null)
                {
                    return;
                }
                var newStrings = new Dictionary<string, string>();
                var newColors = new Dictionary<string, string>();
                var newDimens = new Dictionary<string, string>();
                var newValues = new Dictionary<string, string>();
                var newArrays = new Dictionary<string, string[]>();
                var assembly = AppAssembly;
                var names = assembly == null ? new string[0] : assembly.GetManifestResourceNames();
                foreach (var name in names.Where(n => n.StartsWith("Resources/values/", StringComparison.Ordinal) && n.EndsWith(".xml", StringComparison.Ordinal)))
                {
                    XDocument document;
                    using (var stream = assembly.GetManifestResourceStream(name))
                    {
                        document = XDocument.Load(stream);
                    }
                    foreach (var element in document.Root.Elements())
                    {
                        var key = (string)element.Attribute("name");
                        if (key == null)
                        {
                            continue;
                        }
                        switch (element.Name.LocalName)
                        {
                            case "string":
                                newStrings[key] = Unescape(element.Value);
                                break;
                            case "color":
                                newColors[key] = element.Value.Trim();
                                break;
                            case "dimen":
                                newDimens[key] = element.Value.Trim();
                                break;
                            case "string-array":
                            case "array":
                            case "integer-array":
                                newArrays[key] = element.Elements("item").Select(i => Unescape(i.Value)).ToArray();
                                break;
                            case "item":
                                var type = (string)element.Attribute("type");
                                if (type == "dimen")
                                {
                                    newDimens[key] = element.Value.Trim();
                                }
                                else if (type == "color")
                                {
                                    newColors[key] = element.Value.Trim();
                                }
                                else if (type == "string")
                                {
                                    newStrings[key] = Unescape(element.Value);
                                }
                                else
                                {
                                    newValues[key] = element.Value.Trim();
                                }
                                break;
                            // Plurals keep only the item whose quantity is "other" (else the first
                            // item) and are stored as a plain string. No item is ever picked by
                            // count, unlike Android's getQuantityString, which chooses an item for
                            // the given quantity.
                            case "plurals":
                                var other = element.Elements("item").FirstOrDefault(i => (string)i.Attribute("quantity") == "other") ?? element.Elements("item").FirstOrDefault();
                                if (other != null)
                                {
                                    newStrings[key] = Unescape(other.Value);
                                }
                                break;
                            default:
                                newValues[key] = element.Value.Trim();
                                break;
                        }
                    }
                }
                colors = newColors;
                dimens = newDimens;
                values = newValues;
                arrays = newArrays;
                strings = newStrings;
            }
        }

        private static string Unescape(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2);
            }
            return text.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\@", "@").Replace("\\t", "\t");
        }

        /// <summary>A string resource by id; null if the app has none.</summary>
        public static string String(int id)
        {
            var name = NameOf("String", id);
            // A missing string gives null here, unlike Android's Resources.getString, which throws
            // Resources.NotFoundException.
            return name == null ? null : StringByName(name);
        }

        public static string StringByName(string name)
        {
            LoadValues();
            if (strings.TryGetValue(name, out var text))
            {
                var reference = Resolve(text);
                return reference != 0 && text.StartsWith("@string/", StringComparison.Ordinal) ? String(reference) : text;
            }
            return null;
        }

        public static string[] StringArray(int id)
        {
            LoadValues();
            var name = NameOf("Array", id);
            if (name == null || !arrays.TryGetValue(name, out var items))
            {
                // An unknown array gives null, unlike Android's getStringArray, which throws
                // Resources.NotFoundException.
                return null;
            }
            return items.Select(i => i.StartsWith("@string/", StringComparison.Ordinal) ? String(Resolve(i)) ?? i : i).ToArray();
        }

        /// <summary>A colour resource as ARGB; colours are taken as written (#RGB, #ARGB, #RRGGBB, #AARRGGBB or @color/x).</summary>
        public static int Color(int id)
        {
            LoadValues();
            var name = NameOf("Color", id);
            // An unknown colour gives 0, which is transparent black, unlike Android's getColor,
            // which throws Resources.NotFoundException.
            return name != null && colors.TryGetValue(name, out var text) ? ParseColor(text) : 0;
        }

        public static int ParseColor(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            text = text.Trim();
            if (text.StartsWith("@color/", StringComparison.Ordinal) || text.StartsWith("@android:color/", StringComparison.Ordinal))
            {
                return Color(Resolve(text));
            }
            if (text[0] != '#')
            {
                return 0;
            }
            var hex = text.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
            {
                return 0;
            }
            if (hex.Length == 6)
            {
                value |= 0xFF000000;
            }
            return unchecked((int)value);
        }

        /// <summary>A dimension resource in pixels (dp and sp count 1:1 on the plain screen).</summary>
        public static float Dimension(int id)
        {
            LoadValues();
            var name = NameOf("Dimension", id);
            // An unknown dimension gives 0 rather than Android's Resources.NotFoundException.
            return name != null && dimens.TryGetValue(name, out var text) ? ParseDimension(text) : 0f;
        }

        public static float ParseDimension(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0f;
            }
            text = text.Trim();
            if (text.StartsWith("@dimen/", StringComparison.Ordinal))
            {
                return Dimension(Resolve(text));
            }
            // Only the leading number is kept and the unit is dropped. "12pt" and "2in" give 12
            // and 2, while Android converts pt, in and mm by the screen's density. "1e3dp" stops
            // at the 'e' and gives 1.
            var number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0f;
        }

        /// <summary>
        /// A drawable resource, blank but of the kind its XML names: &lt;shape&gt; gives a
        /// GradientDrawable, &lt;layer-list&gt; a LayerDrawable, a colour a ColorDrawable; anything
        /// else (images, vectors, selectors) a transparent ColorDrawable.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable Drawable(int id)
        {
            var entry = Describe(id);
            if (entry.HasValue && entry.Value.Kind == "Color")
            {
                return new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(Color(id)));
            }
            if (entry.HasValue && (entry.Value.Kind == "Drawable" || entry.Value.Kind == "Mipmap"))
            {
                var root = Document("Resources/" + entry.Value.Kind.ToLowerInvariant() + "/" + entry.Value.Name + ".xml")?.Root;
                switch (root?.Name.LocalName)
                {
                    case "shape":
                        return new Android.Graphics.Drawables.GradientDrawable();
                    case "layer-list":
                        return new Android.Graphics.Drawables.LayerDrawable(root.Elements().Select(e => (Android.Graphics.Drawables.Drawable)new Android.Graphics.Drawables.GradientDrawable()).ToArray());
                }
            }
            return new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);
        }

        /// <summary>A drawable written in a layout attribute: @drawable/x, @color/x or #colour; null if none.</summary>
        public static Android.Graphics.Drawables.Drawable DrawableValue(string value)
        {
            if (string.IsNullOrEmpty(value) || value == "@null")
            {
                return null;
            }
            if (value[0] == '#')
            {
                return new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(ParseColor(value)));
            }
            var id = Resolve(value);
            return id == 0 ? new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent) : Drawable(id);
        }

        public static string Value(int id)
        {
            LoadValues();
            var entry = Describe(id);
            return entry.HasValue && values.TryGetValue(entry.Value.Name, out var text) ? text : null;
        }

        /// <summary>Text of a layout attribute: a literal, or @string/x looked up.</summary>
        public static string Text(string value)
        {
            if (value == null)
            {
                return null;
            }
            if (value.StartsWith("@string/", StringComparison.Ordinal) || value.StartsWith("@android:string/", StringComparison.Ordinal))
            {
                return String(Resolve(value)) ?? string.Empty;
            }
            return value.StartsWith("\\@", StringComparison.Ordinal) ? value.Substring(1) : value;
        }
    }
}
