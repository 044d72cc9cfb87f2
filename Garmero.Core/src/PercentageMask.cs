/*
 * Turns typed text into a percentage string by keeping only digits and dividing by 100, so "1550"
 * becomes 15.50, formatted with decimalPlaces digits (two by default).
 */
namespace Garmero.Core
{
    public static class PercentageMask
    {
        public static string Apply(string value, int decimalPlaces = 2)
        {
            var doubleValue = DecimalUtils.ToDecimal(StringUtils.RemoveAllExceptNumbers(value)) / 100;

            return ValueFormat.FormatPercentage(doubleValue, decimalPlaces);
        }
    }
}
