/*
 * Reads custom view attributes from a TypedArray into typed values. -1 marks a missing attribute
 * and is turned into null or a caller default. When an attribute holds a resource reference,
 * strings and drawables are resolved through AndroidString and DrawableUtils.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Garmero.Core;

namespace Garmero.Droid;

public static class TypedArrayUtils
{
    public static T GetEnum<T>(this TypedArray typedArray, int attrId, T defaultValue)
    {
        // Enum attributes are read as ints: the default goes through Cast to int, and the result
        // is cast back to T.
        return typedArray.GetInt(attrId, defaultValue.Cast<int>()).Cast<T>();
    }

    public static string GetString(this TypedArray typedArray, int attrId, string defaultValue)
    {
        // A resource reference wins and is resolved with AndroidString.Get. Otherwise the literal
        // text is used, or the default when the attribute is absent.
        var resId = typedArray.GetResourceId(attrId, -1);
        if (resId != -1)
            defaultValue = AndroidString.Get(resId);
        else
            defaultValue = typedArray.GetText(attrId) ?? defaultValue;

        return defaultValue;
    }

    public static string GetString(this TypedArray typedArray, int attrId, int defaultValue)
    {
        // The default is given as a string resource id and is resolved before the lookup, even
        // when the attribute is present.
        return typedArray.GetString(attrId, AndroidString.Get(defaultValue));
    }

    public static Drawable? GetDrawable(this TypedArray typedArray, int attrId)
    {
        var resId = typedArray.GetResourceId(attrId, -1);

        return resId != -1 ? DrawableUtils.GetDrawable(resId) : null;
    }

    public static Drawable? GetDrawable(this TypedArray typedArray, int drwAttrId, int colorAttrId)
    {
        var resId = typedArray.GetResourceId(drwAttrId, -1);
        if (resId == -1)
            return null;

        // Opaque black is used as the default color value when the attribute is absent.
        var color = typedArray.GetColor(colorAttrId, Color.Black.ToArgb());
        return DrawableUtils.GetDrawable(resId, color);
    }

    public static Drawable? GetDrawableCompat(this TypedArray typedArray, int drwAttrId, Color? color = null)
    {
        var resId = typedArray.GetResourceId(drwAttrId, -1);
        return resId == -1 ? null : DrawableUtils.GetDrawableCompat(resId, color);
    }

    public static int GetStyle(this TypedArray typedArray, int attrId)
    {
        // Returns -1 rather than null when no style is set.
        return typedArray.GetResourceId(attrId, -1);
    }

    public static int? GetResourceId(this TypedArray typedArray, int attrId)
    {
        var value = typedArray.GetResourceId(attrId, -1);
        // -1 marks a missing reference and becomes null.
        return value == -1 ? null : value;
    }

    public static int? GetInteger(this TypedArray typedArray, int attrId)
    {
        // An integer attribute explicitly set to -1 is reported as null, the same as a missing
        // one.
        var value = typedArray.GetInteger(attrId, -1);
        return value == -1 ? null : value;
    }

    public static bool? GetBoolean(this TypedArray typedArray, int attrId)
    {
        // Only text that bool.TryParse accepts, true or false in any letter case, gives a value.
        // Absent or other text gives null.
        if (bool.TryParse(typedArray.GetText(attrId), out var result))
            return result;

        return null;
    }

    public static Color? GetColor(this TypedArray typedArray, int attrId)
    {
        // As an int, -1 is the ARGB value of opaque white, so a white color attribute reads as
        // absent here.
        var color = (int)typedArray.GetColor(attrId, -1);
        return color == -1 ? null : new Color(color);
    }

    public static Color GetColor(this TypedArray typedArray, int attrId, Color defaultValue)
    {
        var color = (int)typedArray.GetColor(attrId, -1);
        // Same -1 check as above, returning defaultValue instead of null.
        return color == -1 ? defaultValue : new Color(color);
    }

    public static float? GetFloat(this TypedArray typedArray, int attrId, float? defaultValue = null)
    {
        var value = typedArray.GetFloat(attrId, -1);
        return value != -1 ? value : defaultValue;
    }
}
