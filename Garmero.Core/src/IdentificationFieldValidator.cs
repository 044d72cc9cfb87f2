using System.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// Checks a typed line (linha digitável) as it is typed: every complete block must match its
    /// check digit, and the code must not be longer than its kind allows. A bank slip has 47
    /// digits, its first three blocks (10, 11 and 11 digits) ending in a modulo-10 check digit. A
    /// utility bill (it begins with 8) has 48 digits in four blocks of 12, each ending in a check
    /// digit computed by modulo 10 or 11 as its third digit (6/7 or 8/9) says.
    /// </summary>
    public static class IdentificationFieldValidator
    {
        private const int BANK_SLIP_LENGTH = 47;
        private const int UTILITY_BILL_LENGTH = 48;

        private static readonly int[] BankSlipBlockSizes = { 10, 11, 11 };

        public static ValidationResponse Validate(string identificationField)
        {
            var response = new ValidationResponse();
            var numbers = StringUtils.RemoveAllExceptNumbers(identificationField);

            if (StringUtils.IsUtilityBill(numbers))
            {
                ValidateUtilityBill(numbers, response);
            }
            else
            {
                ValidateBankSlip(numbers, response);
            }

            return response;
        }

        private static void ValidateBankSlip(string numbers, ValidationResponse response)
        {
            if (numbers.Length > BANK_SLIP_LENGTH)
            {
                response.AddError("O código tem dígitos a mais.");
                return;
            }

            var start = 0;

            for (var block = 0; block < BankSlipBlockSizes.Length; block++)
            {
                var size = BankSlipBlockSizes[block];

                if (numbers.Length < start + size)
                {
                    return;
                }

                var digits = numbers.Substring(start, size - 1);

                if (Modulo10(digits) != numbers[start + size - 1] - '0')
                {
                    response.AddError($"O bloco {block + 1} do código é inválido.");
                    return;
                }

                start += size;
            }
        }

        private static void ValidateUtilityBill(string numbers, ValidationResponse response)
        {
            if (numbers.Length > UTILITY_BILL_LENGTH)
            {
                response.AddError("O código tem dígitos a mais.");
                return;
            }

            // The third digit says how the check digits are computed: 6 or 7 modulo 10, 8 or 9
            // modulo 11.
            var useModulo11 = numbers.Length >= 3 && (numbers[2] == '8' || numbers[2] == '9');

            for (var block = 0; block < 4; block++)
            {
                var start = block * 12;

                if (numbers.Length < start + 12)
                {
                    return;
                }

                var digits = numbers.Substring(start, 11);
                var checkDigit = useModulo11 ? Modulo11(digits) : Modulo10(digits);

                if (checkDigit != numbers[start + 11] - '0')
                {
                    response.AddError($"O bloco {block + 1} do código é inválido.");
                    return;
                }
            }
        }

        /// <summary>
        /// Weights 2, 1, 2, 1… from the right; two-digit products count as the sum of their digits.
        /// </summary>
        private static int Modulo10(string digits)
        {
            var sum = digits.Reverse().Select((c, i) =>
            {
                var product = (c - '0') * (i % 2 == 0 ? 2 : 1);
                return product / 10 + product % 10;
            }).Sum();

            return (10 - sum % 10) % 10;
        }

        /// <summary>
        /// Weights 2 to 9 from the right, repeating; a rest of 0 or 1 gives 0.
        /// </summary>
        private static int Modulo11(string digits)
        {
            var sum = digits.Reverse().Select((c, i) => (c - '0') * (2 + i % 8)).Sum();
            var rest = sum % 11;

            return rest < 2 ? 0 : 11 - rest;
        }
    }
}
