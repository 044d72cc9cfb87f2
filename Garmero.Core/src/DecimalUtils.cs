/*
 * Provides decimal parsing, currency and percentage formatting, and rounding at a given number of
 * decimal places. ToDecimal strips currency and percent marks before converting with
 * DefaultCulture.Culture. Both string formatters set CurrencyDecimalDigits on
 * DefaultCulture.Culture.NumberFormat and then use the "C" pattern.
 */
using System;
using System.Dynamic;

namespace Garmero.Core
{
    public static class DecimalUtils
    {
        public static decimal ToDecimal(this string value)
        {
            // Removes "R$", then any remaining "R" or "$", then "%" and spaces. The remainder is
            // converted with DefaultCulture.Culture, so that culture's decimal and group
            // separators apply.
            value = value.Replace("R$", string.Empty);
            value = value.Replace("R", string.Empty);
            value = value.Replace("$", string.Empty);
            value = value.Replace("%", string.Empty);
            value = value.Replace(" ", string.Empty);
            value = value.RemoveBlanksUnused();

            // When RemoveAllExceptNumbers leaves an empty string, the value is treated as 0
            // instead of being passed to Convert.
            if (string.IsNullOrEmpty(value.RemoveAllExceptNumbers()))
            {
                value = "0";
            }

            return Convert.ToDecimal(value, DefaultCulture.Culture);
        }

        public static string ToCurrencyString(decimal value, int decimalPlaces = 2)
        {
            var numberFormatInfo = DefaultCulture.Culture.NumberFormat;
            numberFormatInfo.CurrencyDecimalDigits = decimalPlaces;

            return value.ToString("C", numberFormatInfo);
        }

        /// <summary>
        /// Formats with the currency pattern, strips the currency symbol and appends the percent
        /// symbol, so the value is not multiplied by 100. For example, 12.5 is shown as 12.5
        /// percent, not 1250.
        /// </summary>
        public static string ToPercentageString(decimal value, int decimalPlaces = 2)
        {
            var numberFormatInfo = DefaultCulture.Culture.NumberFormat;
            numberFormatInfo.CurrencyDecimalDigits = decimalPlaces;

            return value.ToString("C", numberFormatInfo).Replace(numberFormatInfo.CurrencySymbol, string.Empty).RemoveBlanksUnused() + numberFormatInfo.PercentSymbol;
        }

        public static bool IsZero(this decimal value)
        {
            return value == decimal.Zero;
        }

        /// <summary>
        /// For example, 15 percent of 200 is 30; any fraction beyond two places is rounded up with
        /// ScaleUp.
        /// </summary>
        public static decimal CalculateValueFromPercentageWithRoundUp(this decimal value, decimal percentage)
        {
            return (percentage / 100 * value).ScaleUp(2);
        }

        /// <summary>
        /// Rounds toward positive infinity at decimalPlaces. For example, 12.341 with 2 places
        /// becomes 1234.1, the ceiling is 1235, and the result is 12.35; -12.349 becomes -12.34.
        /// </summary>
        public static decimal ScaleUp(this decimal number, int decimalPlaces)
        {
            var scale = Convert.ToInt32(Math.Pow(10, decimalPlaces));
            return Math.Ceiling(number * scale) / scale;
        }

        /// <summary>
        /// Rounds toward negative infinity, so 12.349 with 2 places gives 12.34.
        /// </summary>
        public static decimal ScaleDown(this decimal number, int decimalPlaces)
        {
            var scale = Convert.ToInt32(Math.Pow(10, decimalPlaces));
            return Math.Floor(number * scale) / scale;
        }

        /// <summary>
        /// True when a fractional part remains. The absolute value makes negatives such as -3.25,
        /// whose remainder is -0.25, count too.
        /// </summary>
        public static bool HasDecimalPlaces(this decimal value)
        {
            return Math.Abs(value % 1) > 0;
        }
    }
}
