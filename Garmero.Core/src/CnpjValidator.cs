/*
 * Checks a CNPJ by stripping every non-digit, then recomputing both modulo-11 check digits and
 * comparing them with the last two digits.
 */
using System.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// A CNPJ has 14 digits, the last two being check digits; the mask is ignored.
    /// </summary>
    public static class CnpjValidator
    {
        /// <summary>
        /// Weights for the first 12 digits; SecondWeights adds a leading 6 so it spans 13 digits,
        /// the first check digit included.
        /// </summary>
        private static readonly int[] FirstWeights = { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
        private static readonly int[] SecondWeights = { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

        public static bool Validate(string cnpj)
        {
            var numbers = StringUtils.RemoveAllExceptNumbers(cnpj);

            // Refuses all zeros, whose sums are 0 and would yield matching check digits of 0.
            if (numbers.Length != 14 || numbers.Distinct().Count() == 1)
            {
                return false;
            }

            return CheckDigit(numbers, FirstWeights) == numbers[12] - '0' && CheckDigit(numbers, SecondWeights) == numbers[13] - '0';
        }

        private static int CheckDigit(string numbers, int[] weights)
        {
            var sum = 0;
            for (var i = 0; i < weights.Length; i++)
            {
                sum += (numbers[i] - '0') * weights[i];
            }

            var rest = sum % 11;
            // A rest of 0 or 1 gives 0, else 11 minus the rest: a sum of 58 leaves 3 and gives 8.
            return rest < 2 ? 0 : 11 - rest;
        }
    }
}
