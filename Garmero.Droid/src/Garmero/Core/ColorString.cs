/*
 * Defines the string keys for the app's named colours, such as primary, attention or black_87, as
 * constants shared across the code.
 */
namespace Garmero.Core
{
    /// <summary>
    /// All members are static readonly, so the keys are read from the type and no instance is
    /// needed.
    /// </summary>
    public class ColorString
    {
        public ColorString()
        {
        }

        /// <summary>
        /// Each value is the lowercase snake_case form of its field name.
        /// </summary>
        public static readonly string PRIMARY = "primary";
        public static readonly string PRIMARY_LIGHT = "primary_light";
        public static readonly string PRIMARY_DARK = "primary_dark";
        public static readonly string SECONDARY = "secondary";
        public static readonly string ATTENTION = "attention";
        public static readonly string SUCCESS = "success";
        public static readonly string WARNING = "warning";
        public static readonly string LINK = "link";
        public static readonly string WHITE = "white";
        public static readonly string BLACK_12 = "black_12";
        public static readonly string BLACK_54 = "black_54";
        public static readonly string BLACK_87 = "black_87";
        public static readonly string EXT_WARNING = "ext_warning";
    }
}
