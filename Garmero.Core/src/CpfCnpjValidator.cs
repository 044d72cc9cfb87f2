namespace Garmero.Core
{
    /// <summary>
    /// A document that is a valid CPF (11 digits) or a valid CNPJ (14 digits); the mask is
    /// ignored.
    /// </summary>
    public static class CpfCnpjValidator
    {
        public static bool Validate(string cpfCnpj)
        {
            var numbers = StringUtils.RemoveAllExceptNumbers(cpfCnpj);

            if (numbers.Length == 11)
            {
                return CpfValidator.Validate(numbers);
            }

            return numbers.Length == 14 && CnpjValidator.Validate(numbers);
        }
    }
}
