/*
 * Accepts only digits, blanks and dashes, strips the mask, checks the length, then runs the Luhn
 * sum from the rightmost digit.
 */
using System.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// 13 to 19 digits (blanks and dashes of the mask are ignored) passing the Luhn check.
    /// </summary>
    public static class CreditCardValidator
    {
        public static bool Validate(string cardNumber)
        {
            // Letters or other signs fail at once, before stripping could hide them.
            if (string.IsNullOrEmpty(cardNumber) || cardNumber.Any(c => !char.IsDigit(c) && c != ' ' && c != '-'))
            {
                return false;
            }

            var numbers = StringUtils.RemoveAllExceptNumbers(cardNumber);
            if (numbers.Length < 13 || numbers.Length > 19)
            {
                return false;
            }

            var sum = 0;
            var doubleIt = false;
            for (var i = numbers.Length - 1; i >= 0; i--)
            {
                var digit = numbers[i] - '0';
                if (doubleIt)
                {
                    // Every second digit counting from the right is doubled, and 9 is taken off
                    // results above 9: a 7 becomes 14, then 5.
                    digit *= 2;
                    if (digit > 9)
                    {
                        digit -= 9;
                    }
                }

                sum += digit;
                doubleIt = !doubleIt;
            }

            return sum % 10 == 0;
        }
    }
}
