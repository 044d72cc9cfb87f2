/*
 * Formatting extensions that turn decimals, or strings parsed with ToDecimal, into currency and
 * percentage text through DecimalUtils and DefaultCulture.Culture.
 */
namespace Garmero.Core
{
    public static class ValueFormat
    {
        /// <summary>
        /// Removes the culture's currency symbol and spare blanks from the currency text, keeping
        /// the sign and the number's separators.
        /// </summary>
        public static string FormatWithoutCurrencySymbol(this decimal value, bool isNegative = false)
        {
            return value.FormatWithCurrencySymbol(isNegative).Replace(DefaultCulture.Culture.NumberFormat.CurrencySymbol, string.Empty).RemoveBlanksUnused();
        }

        /// <summary>
        /// isNegative only prepends "-". The sign of the value itself is handled by the currency
        /// format. showCents false gives no decimal places.
        /// </summary>
        public static string FormatWithCurrencySymbol(this decimal value, bool isNegative = false, bool showCents = true)
        {
            string formatted = DecimalUtils.ToCurrencyString(value, showCents ? 2 : 0);

            if (isNegative)
            {
                return $"-{formatted}";
            }

            return formatted;
        }

        /// <summary>
        /// Parses the string with ToDecimal first, so currency and percent marks in the input are
        /// dropped before formatting.
        /// </summary>
        public static string FormatWithCurrencySymbol(this string value, bool isNegative = false)
        {
            var attributeNumber = value.ToDecimal();
            return attributeNumber.FormatWithCurrencySymbol(isNegative);
        }

        /// <summary>
        /// Uses two decimal places only when a fraction is present, so 15 is shown with none and
        /// 12.5 with two.
        /// </summary>
        public static string FormatPercentageWithoutDot(this decimal value)
        {
            var decimalPlaces = value.HasDecimalPlaces() ? 2 : 0;
            return DecimalUtils.ToPercentageString(value, decimalPlaces);
        }

        public static string FormatPercentage(this string value, int decimalPlaces = 2)
        {
            return value.ToDecimal().FormatPercentage(decimalPlaces);
        }

        public static string FormatPercentage(this decimal value, int decimalPlaces = 2)
        {
            return DecimalUtils.ToPercentageString(value, decimalPlaces);
        }
    }
}
