/*
 * Checks a CPF by stripping non-digits and recomputing its two modulo-11 check digits against the
 * last two.
 */
using System.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// A CPF has 11 digits, the last two being check digits; the mask is ignored.
    /// </summary>
    public static class CpfValidator
    {
        public static bool Validate(string cpf)
        {
            var numbers = StringUtils.RemoveAllExceptNumbers(cpf);

            if (numbers.Length != 11 || numbers.Distinct().Count() == 1)
            {
                return false;
            }

            return CheckDigit(numbers, 9) == numbers[9] - '0' && CheckDigit(numbers, 10) == numbers[10] - '0';
        }

        private static int CheckDigit(string numbers, int length)
        {
            var sum = 0;
            for (var i = 0; i < length; i++)
            {
                // Weights fall from length+1 down to 2: 10 to 2 over nine digits for the first
                // check digit, 11 to 2 over ten for the second.
                sum += (numbers[i] - '0') * (length + 1 - i);
            }

            var rest = sum % 11;
            return rest < 2 ? 0 : 11 - rest;
        }
    }
}
