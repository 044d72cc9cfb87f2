// Stands in for Mono.Android's Android.Graphics.Drawables.Shapes, Android.Preferences and
// Android.Text.Util: the app only names these namespaces in usings, so each holds one plain type.
namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
    }
}

namespace Android.Text.Util
{
    public static class Linkify
    {
    }
}
