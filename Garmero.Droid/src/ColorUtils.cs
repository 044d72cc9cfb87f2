/*
 * Resolves Android colours from resource names, status and enum keys, and hex strings, and offers
 * small hex and alpha helpers. Lookups by name read the colour resource's text and parse it as
 * hex, returning black on any failure instead of throwing. The theme fields are filled in
 * declaration order through GetColor(string).
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Text.RegularExpressions;

namespace Garmero.Droid
{
    /// <summary>
    /// Theme colours resolved by resource name. The static fields are read once at class load, so
    /// GarmeroAndroid.Context must already be set.
    /// </summary>
    public static class ColorUtils
    {
        public static Color PRIMARY = GetColor(Core.ColorString.PRIMARY);
        public static Color PRIMARY_LIGHT = GetColor(Core.ColorString.PRIMARY_LIGHT);
        public static Color PRIMARY_DARK = GetColor(Core.ColorString.PRIMARY_DARK);
        public static Color SECONDARY = GetColor(Core.ColorString.SECONDARY);
        public static Color ATTENTION = GetColor(Core.ColorString.ATTENTION);
        public static Color SUCCESS = GetColor(Core.ColorString.SUCCESS);
        public static Color WARNING = GetColor(Core.ColorString.WARNING);
        public static Color LINK = GetColor(Core.ColorString.LINK);
        public static Color WHITE = GetColor(Core.ColorString.WHITE);
        public static Color BLACK_12 = GetColor(Core.ColorString.BLACK_12);
        public static Color BLACK_54 = GetColor(Core.ColorString.BLACK_54);
        public static Color BLACK_87 = GetColor(Core.ColorString.BLACK_87);
        public static Color EXT_WARNING = GetColor(Core.ColorString.EXT_WARNING);

        /// <summary>
        /// The name is lowercased to match resource naming, so PRIMARY finds color/primary.
        /// GetIdentifier gives 0 for an unknown name, the lookup that follows then throws, and the
        /// catch yields black.
        /// </summary>
        public static Android.Graphics.Color GetColor(string colorName)
        {
            try
            {
                var ctx = GarmeroAndroid.Context;

                var id = ctx.Resources.GetIdentifier(colorName.ToLower(), "color", ctx.PackageName);
                return Android.Graphics.Color.ParseColor(ctx.Resources.GetString(id));
            }
            catch (Exception ex)
            {
                return Android.Graphics.Color.Black;
            }
        }

        public static Color GetColor(int resId)
        {
            return new Color(AndroidX.Core.Content.ContextCompat.GetColor(GarmeroAndroid.Context, resId));
        }

        /// <summary>
        /// Joins source and the enum name with exactly one dot, so both Card and Card. give
        /// Card.Active for the value Active.
        /// </summary>
        public static Android.Graphics.Color GetColorFromData(string source, Enum data)
        {
            source = source.EndsWith(".") ? source : source + ".";

            return GetColorFromData(source + data.ToString());
        }

        public static Android.Graphics.Color GetColorFromData(string data)
        {
            try
            {
                var ctx = GarmeroAndroid.Context;

                // The value from DesignValues is used as a colour resource name. A null result
                // means no entry and gives black.
                var colorHex = DesignValues.GetColorHex(data);

                if (colorHex != null)
                {
                    var id = ctx.Resources.GetIdentifier(colorHex, "color", ctx.PackageName);
                    return Android.Graphics.Color.ParseColor(ctx.Resources.GetString(id));
                }
                return Android.Graphics.Color.Black;
            }
            catch (Exception ex)
            {
                return Android.Graphics.Color.Black;
            }
        }

        public static Android.Graphics.Color GetColorFromStatus(Core.StatusEnum status)
        {
            try
            {
                var ctx = GarmeroAndroid.Context;

                // Status keys take the form Default.<status name>, looked up the same way as in
                // GetColorFromData.
                var colorHex = DesignValues.GetColorHex("Default." + status.ToString());

                if (colorHex != null)
                {
                    var id = ctx.Resources.GetIdentifier(colorHex, "color", ctx.PackageName);
                    return Android.Graphics.Color.ParseColor(ctx.Resources.GetString(id));
                }
                return Android.Graphics.Color.Black;
            }
            catch (Exception ex)
            {
                return Android.Graphics.Color.Black;
            }
        }

        public static string GetHex(this Color color)
        {
            // ToHexString gives AARRGGBB for an opaque colour. Removing the first two characters
            // drops alpha, so 0xFF336699 becomes #336699.
            return "#" + Java.Lang.Integer.ToHexString(color).Remove(0, 2).ToUpper();
        }

        public static Android.Graphics.Color ParseColor(string color)
        {
            // Android's parser takes six- or eight-digit forms, so only the short white and black
            // forms are expanded here. Other three-digit strings reach the parser unchanged.
            if (color == "#FFF")
                color = "#FFFFFF";
            else if (color == "#000")
                color = "#000000";

            return Android.Graphics.Color.ParseColor(color);
        }

        public static bool TryParseColor(string colorHex, out Color color)
        {
            try
            {
                color = ParseColor(colorHex);
                return true;
            }
            catch { }

            // On failure the out value is BLACK_54 rather than a default colour, so callers can
            // use it directly.
            color = ColorUtils.BLACK_54;
            return false;
        }

        public static bool ValidateHex(string color)
        {
            // Anchored, so the whole string must be # plus 3 or 6 hex digits. #FFF and #1a2B3c
            // pass; #12345 fails.
            return Regex.IsMatch(color, "^#(?:[0-9a-fA-F]{3}){1,2}$");
        }

        public static bool HasHexColor(this string text)
        {
            // Unanchored, so a colour anywhere in the text counts, e.g. "cor #12ab34 aqui"
            // matches.
            var regex = new Regex("#(([0-9a-fA-F]{2}){3}|([0-9a-fA-F]){3})");
            Match match = regex.Match(text);
            return match.Success;
        }

        public static Color AddTransparency(this Color color, int transparancy)
        {
            // Replaces alpha (0–255) and keeps RGB, so 128 gives a half-transparent colour.
            return Color.Argb(transparancy, color.R, color.G, color.B);
        }
    }
}
