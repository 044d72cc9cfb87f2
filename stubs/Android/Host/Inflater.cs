// Part of the Android stand-in (Mono.Android's LayoutInflater and XML attribute sets): builds the
// views of the app's embedded Resources/layout/NAME.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Host
{
    /// <summary>The attributes of one layout (or menu) element. Names match by local name, with or without prefix, ignoring case.</summary>
    public sealed class AttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly List<XAttribute> attributes;

        public AttributeSet(XElement element)
        {
            Element = element;
            attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
        }

        public XElement Element { get; }

        public int AttributeCount => attributes.Count;

        public string GetAttributeName(int index) => attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => attributes[index].Value;

        public string GetAttributeValue(string name)
        {
            if (name == null)
            {
                return null;
            }
            var colon = name.IndexOf(':');
            if (colon >= 0)
            {
                name = name.Substring(colon + 1);
            }
            XAttribute found = null;
            foreach (var attribute in attributes)
            {
                if (string.Equals(attribute.Name.LocalName, name, StringComparison.OrdinalIgnoreCase))
                {
                    if (attribute.Name.LocalName == name && (found == null || attribute.Name.Namespace == AppResources.AndroidNs))
                    {
                        found = attribute;
                    }
                    else if (found == null)
                    {
                        found = attribute;
                    }
                }
            }
            return found?.Value;
        }

        /// <summary>
        /// The namespace argument is ignored here, so an attribute matches by name alone; Android's
        /// attribute sets match the namespace as well.
        /// </summary>
        public string GetAttributeValue(string namespaceUri, string name) => GetAttributeValue(name);

        public int GetAttributeResourceValue(string namespaceUri, string name, int defaultValue)
        {
            var id = AppResources.Resolve(GetAttributeValue(name));
            return id == 0 ? defaultValue : id;
        }

        public bool GetAttributeBooleanValue(string namespaceUri, string name, bool defaultValue)
        {
            var value = GetAttributeValue(name);
            return value == null ? defaultValue : value == "true";
        }

        public int GetAttributeIntValue(string namespaceUri, string name, int defaultValue)
        {
            return int.TryParse(GetAttributeValue(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }
    }

    /// <summary>Builds views from the app's layout XML.</summary>
    public static class Inflater
    {
        /// <summary>The id of an activity's content frame (android.R.id.content).</summary>
        public const int ContentId = 0x01020002;

        private static readonly object gate = new object();
        private static Dictionary<string, Type> typesByName;

        public static int LayoutSize(string value)
        {
            switch (value)
            {
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
                default:
                    return (int)AppResources.ParseDimension(value);
            }
        }

        public static View Inflate(Context context, int layoutId, ViewGroup root, bool attachToRoot)
        {
            var document = AppResources.Layout(layoutId);
            if (document?.Root == null)
            {
                var name = AppResources.NameOf("Layout", layoutId) ?? "0x" + layoutId.ToString("x", CultureInfo.InvariantCulture);
                throw new Android.Content.Res.Resources.NotFoundException("Layout resource not found: " + name);
            }
            var element = document.Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                BuildChildren(context, element, root);
                return root;
            }
            var view = Build(context, element, root);
            if (view == null)
            {
                throw new InflateException("Layout has no view: " + AppResources.NameOf("Layout", layoutId));
            }
            if (root != null && attachToRoot)
            {
                // As Android's inflater: the (view, params) overload, which views may override.
                root.AddView(view, view.LayoutParameters);
                return root;
            }
            return view;
        }

        private static void BuildChildren(Context context, XElement element, ViewGroup parent)
        {
            foreach (var child in element.Elements())
            {
                var name = child.Name.LocalName;
                // Android's inflater applies these elements to the parent, requesting focus on it
                // or setting a keyed tag on it; in this stub they are dropped with no effect.
                if (name == "requestFocus" || name == "tag")
                {
                    continue;
                }
                if (name == "include")
                {
                    Include(context, child, parent);
                    continue;
                }
                var view = Build(context, child, parent);
                if (view != null)
                {
                    if (parent == null)
                    {
                        continue;
                    }
                    parent.AddView(view, view.LayoutParameters);
                }
            }
        }

        private static void Include(Context context, XElement element, ViewGroup parent)
        {
            var attrs = new AttributeSet(element);
            var layoutId = AppResources.Resolve(attrs.GetAttributeValue("layout"));
            var document = AppResources.Layout(layoutId);
            if (document?.Root == null)
            {
                throw new InflateException("You must specify a valid layout reference: " + attrs.GetAttributeValue("layout"));
            }
            if (document.Root.Name.LocalName == "merge")
            {
                BuildChildren(context, document.Root, parent);
                return;
            }
            // Only id and visibility are taken from the include element here; Android also applies
            // the include element's layout_width and layout_height, when both are given, as the
            // included view's layout params.
            var view = Build(context, document.Root, parent);
            var id = attrs.GetAttributeValue("id");
            if (id != null)
            {
                view.Id = AppResources.Resolve(id);
            }
            switch (attrs.GetAttributeValue("visibility"))
            {
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
                case "visible":
                    view.Visibility = ViewStates.Visible;
                    break;
            }
            parent?.AddView(view);
        }

        private static View Build(Context context, XElement element, ViewGroup parent)
        {
            var attrs = new AttributeSet(element);
            var tag = element.Name.LocalName;
            if (tag == "view")
            {
                tag = attrs.GetAttributeValue("class") ?? "View";
            }
            if (tag == "fragment" || tag == "androidx.fragment.app.FragmentContainerView")
            {
                return BuildFragmentHost(context, attrs);
            }
            var type = FindViewType(tag);
            if (type == null)
            {
                throw new InflateException("Binary XML: Error inflating class " + tag);
            }
            View view;
            try
            {
                view = Create(type, context, attrs);
            }
            catch (TargetInvocationException ex)
            {
                throw new InflateException("Binary XML: Error inflating class " + tag + ": " + ex.InnerException?.Message, ex.InnerException);
            }
            var id = attrs.GetAttributeValue("id");
            if (id != null && view.Id == View.NoId)
            {
                view.Id = AppResources.Resolve(id);
            }
            if (parent != null)
            {
                view.LayoutParameters = parent.GenerateLayoutParams(attrs);
            }
            else if (view.LayoutParameters == null)
            {
                // With no parent, the view gets margin params built from its own layout
                // attributes; Android's inflater leaves a view inflated without a root parent with
                // no layout params.
                view.LayoutParameters = new ViewGroup.MarginLayoutParams(context, attrs);
            }
            if (view is ViewGroup group)
            {
                BuildChildren(context, element, group);
            }
            view.DispatchFinishInflate();
            return view;
        }

        private static View BuildFragmentHost(Context context, AttributeSet attrs)
        {
            // Both tags become a FrameLayout that hosts the fragment; AndroidX returns the
            // fragment's own view for a fragment tag and builds a real FragmentContainerView for
            // the other tag.
            var host = new Android.Widget.FrameLayout(context, attrs);
            var id = attrs.GetAttributeValue("id");
            if (id != null)
            {
                host.Id = AppResources.Resolve(id);
            }
            var className = attrs.GetAttributeValue("name") ?? attrs.GetAttributeValue("class");
            if (className != null && context is AndroidX.Fragment.App.FragmentActivity activity)
            {
                var type = FindType(className);
                // A class name that is not found, or that is not a Fragment, is skipped silently
                // here, where AndroidX throws when it cannot instantiate the fragment.
                if (type != null && Activator.CreateInstance(type) is AndroidX.Fragment.App.Fragment fragment)
                {
                    activity.SupportFragmentManager.AddInflated(fragment, host);
                }
            }
            return host;
        }

        private static View Create(Type type, Context context, IAttributeSet attrs)
        {
            var withAttrs = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            if (withAttrs != null)
            {
                return (View)withAttrs.Invoke(new object[] { context, attrs });
            }
            // Falling back to the three-argument and then the Context-only constructor goes beyond
            // Android, which looks up only the (Context, IAttributeSet) constructor and fails
            // inflation otherwise.
            var withStyle = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet), typeof(int) }, null);
            if (withStyle != null)
            {
                return (View)withStyle.Invoke(new object[] { context, attrs, 0 });
            }
            var plain = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null);
            if (plain != null)
            {
                return (View)plain.Invoke(new object[] { context });
            }
            throw new InflateException("No (Context, IAttributeSet) constructor on " + type.FullName);
        }

        /// <summary>A view type by layout tag: simple names in Android.Widget/Views/Webkit, else a full (Java or .NET) name.</summary>
        public static Type FindViewType(string tag)
        {
            if (tag.IndexOf('.') < 0)
            {
                var assembly = typeof(View).Assembly;
                foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
                {
                    var type = assembly.GetType(ns + tag);
                    if (type != null && typeof(View).IsAssignableFrom(type))
                    {
                        return type;
                    }
                }
                return null;
            }
            var found = FindType(tag);
            return found != null && typeof(View).IsAssignableFrom(found) ? found : null;
        }

        public static Type FindType(string name)
        {
            lock (gate)
            {
                if (typesByName == null)
                {
                    typesByName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                    var simple = new Dictionary<string, List<Type>>(StringComparer.OrdinalIgnoreCase);
                    var assemblies = new List<Assembly> { typeof(View).Assembly };
                    if (AppResources.AppAssembly != null)
                    {
                        assemblies.Add(AppResources.AppAssembly);
                    }
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (!assemblies.Contains(assembly) && assembly.GetReferencedAssemblies().Any(a => a.Name == "Mono.Android"))
                        {
                            assemblies.Add(assembly);
                        }
                    }
                    foreach (var assembly in assemblies)
                    {
                        Type[] types;
                        try
                        {
                            types = assembly.GetTypes();
                        }
                        catch (ReflectionTypeLoadException ex)
                        {
                            types = ex.Types.Where(t => t != null).ToArray();
                        }
                        foreach (var type in types)
                        {
                            if (type.FullName == null)
                            {
                                continue;
                            }
                            typesByName[type.FullName.Replace('+', '.')] = type;
                            if (typeof(View).IsAssignableFrom(type) || typeof(AndroidX.Fragment.App.Fragment).IsAssignableFrom(type))
                            {
                                if (!simple.TryGetValue(type.Name, out var list))
                                {
                                    simple[type.Name] = list = new List<Type>();
                                }
                                list.Add(type);
                            }
                        }
                    }
                    foreach (var pair in simple)
                    {
                        if (pair.Value.Count == 1 && !typesByName.ContainsKey("*" + pair.Key))
                        {
                            typesByName["*" + pair.Key] = pair.Value[0];
                        }
                    }
                }
                // Unlike Android, which loads a class by its exact name, this lookup ignores case.
                // If the full name is unknown, it falls back to a View or Fragment type whose
                // simple name is unique among the scanned assemblies.
                var key = name.Replace('$', '.');
                if (typesByName.TryGetValue(key, out var found))
                {
                    return found;
                }
                if (key.StartsWith("com.google.android.material.", StringComparison.Ordinal) && typesByName.TryGetValue(key.Substring(4), out found))
                {
                    return found;
                }
                var dot = key.LastIndexOf('.');
                return typesByName.TryGetValue("*" + key.Substring(dot + 1), out found) ? found : null;
            }
        }
    }
}
