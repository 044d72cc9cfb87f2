/*
 * Turns typed text into a currency string by keeping only its digits and treating the last two as
 * cents: "1234" becomes 12.34 before ValueFormat adds the symbol.
 */
namespace Garmero.Core
{
    public static class CurrencyMask
    {
        public static string Apply(string value, bool isNegative = false)
        {
            var doubleValue = DecimalUtils.ToDecimal(StringUtils.RemoveAllExceptNumbers(value)) / 100;

            return ValueFormat.FormatWithCurrencySymbol(doubleValue, isNegative);
        }
    }
}
