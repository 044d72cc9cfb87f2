/*
 * Provides double counterparts of the decimal helpers, parsing with DefaultCulture.Culture after
 * removing "R$", "%" and spare blanks.
 */
using System;
using System.Dynamic;

namespace Garmero.Core
{
    public static class DoubleUtils
    {
        public static double ToDouble(this string value)
        {
            value = value.Replace("R$", string.Empty);
            value = value.Replace("%", string.Empty);
            value = value.RemoveBlanksUnused();

            // When RemoveAllExceptNumbers leaves an empty string, the value is treated as 0.
            if (string.IsNullOrEmpty(value.RemoveAllExceptNumbers()))
            {
                value = "0";
            }

            return Convert.ToDouble(value, DefaultCulture.Culture);
        }

        public static bool IsZero(this double value)
        {
            return value.Equals(0d);
        }

        public static double CalculateValueFromPercentageWithRoundUp(this double value, double percentage)
        {
            return (percentage / 100 * value).RoundUp(2);
        }

        /// <summary>
        /// Rounds to the nearest value with midpoints away from zero rather than always upward. For
        /// example, 2.5 with 0 places gives 3, and 2.4 gives 2.
        /// </summary>
        public static double RoundUp(this double number, int decimalPlaces)
        {
            return Math.Round(number, decimalPlaces, MidpointRounding.AwayFromZero);
        }

        public static bool HasDecimalPlaces(this double value)
        {
            return Math.Abs(value % 1) > 0;
        }
    }
}
