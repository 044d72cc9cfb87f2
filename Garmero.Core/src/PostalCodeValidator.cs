namespace Garmero.Core
{
    /// <summary>
    /// A Brazilian postal code (CEP) has 8 digits; the mask is ignored.
    /// </summary>
    public static class PostalCodeValidator
    {
        public static bool Validate(string postalCode)
        {
            var numbers = StringUtils.RemoveAllExceptNumbers(postalCode);

            return numbers.Length == 8 && numbers != "00000000";
        }
    }
}
