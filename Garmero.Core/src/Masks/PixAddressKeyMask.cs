/*
 * Formats phone input as it is typed into a form prefixed with "+55 ", inserting the country-code
 * digits, spaces after the code and after the next two digits, and cutting the result to 16
 * characters. For example "11987654321" becomes "+5511987654321", then "+55 11 987654321".
 */
using System.Linq;

namespace Garmero.Core.Masks
{
    public static class PixAddressKeyMask
    {
        public static string MaskMobilePhone(string mobilePhone, int beforeCount, int afterCount)
        {
            // Both paths return "+55 " for empty input; any other input is formatted by the
            // one-argument overload.
            if (beforeCount > afterCount && string.IsNullOrEmpty(mobilePhone))
                return "+55 ";

            return MaskMobilePhone(mobilePhone);
        }

        public static string MaskMobilePhone(string mobilePhone)
        {
            if (string.IsNullOrEmpty(mobilePhone))
                return "+55 ";

            var listChars = StringUtils.RemoveAllExceptNumbers(mobilePhone).ToCharArray().ToList();

            listChars.Insert(0, '+');

            // Digits not starting with 55 get both digits inserted after '+'; input with no digits
            // gets a first '5' here and the second below.
            if (listChars.Count >= 2 && (listChars[1] != '5' || (listChars.Count >= 3 && listChars[2] != '5')))
                listChars.InsertRange(1, new[] { '5', '5' });
            else if (listChars.Count <= 1)
                listChars.Insert(1, '5');

            if (listChars.Count >= 3 && listChars[2] != '5')
                listChars.Insert(2, '5');
            else if (listChars.Count <= 2)
                listChars.Insert(2, '5');

            if (listChars.Count > 3)
                listChars.Insert(3, ' ');

            if (listChars.Count > 6)
                listChars.Insert(6, ' ');

            // A trailing space in the input is kept at the end of the result.
            if (mobilePhone.EndsWith(" "))
                listChars.Insert(listChars.Count, ' ');

            var maskedPhone = string.Join(string.Empty, listChars);

            // Sixteen characters fit "+55 ", a two-digit area code, a space and nine digits.
            if (maskedPhone.Length > 16)
                return maskedPhone.Substring(0, 16);

            return maskedPhone;
        }
    }
}
