namespace Garmero.Core
{
    /// <summary>
    /// A Brazilian mobile number: two-digit area code (11 to 99) and nine digits starting with 9.
    /// </summary>
    public static class MobilePhoneValidator
    {
        private const string BRAZIL_CODE = "55";

        public static bool Validate(string mobilePhone)
        {
            var numbers = StringUtils.RemoveAllExceptNumbers(mobilePhone);

            return numbers.Length == 11 && numbers[0] != '0' && numbers[1] != '0' && numbers[2] == '9';
        }

        /// <summary>
        /// Drops the country code 55 (with or without "+") from a full number; other numbers come
        /// back as they were.
        /// </summary>
        public static string RemoveBrazilAreaCode(string phone)
        {
            if (string.IsNullOrEmpty(phone))
            {
                return phone;
            }

            var numbers = StringUtils.RemoveAllExceptNumbers(phone);
            if ((numbers.Length == 12 || numbers.Length == 13) && numbers.StartsWith(BRAZIL_CODE))
            {
                return numbers.Substring(BRAZIL_CODE.Length);
            }

            return phone;
        }
    }
}
