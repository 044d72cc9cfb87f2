/*
 * Formats a postal code by removing non-digits and inserting a hyphen before the sixth digit, so
 * "01310100" becomes "01310-100".
 */
using System.Linq;

namespace Garmero.Core
{
    public class PostalCodeMaskViewModel
    {
        public static int[] defaultMaskSpace = new int[] { 5 };

        /// <summary>
        /// The counts are ignored; only null or empty input is returned without calling Mask.
        /// </summary>
        public static string Mask(string postalCode, int beforeCount, int afterCount)
        {
            if (string.IsNullOrEmpty(postalCode))
                return postalCode;
            
            return Mask(postalCode);
        }

        public static string Mask(string number)
        {
            if (string.IsNullOrEmpty(number))
                return number;
            
            number = StringUtils.RemoveAllExceptNumbers(number);

            var chars = number.ToCharArray().ToList();

            for (var i = 0; i < chars.Count; i++)
            {
                if (defaultMaskSpace.Contains(i))
                {
                    if (chars[i] != '-')
                        chars.Insert(i, '-');
                }
            }

            return string.Join("", chars);
        }
    }
}
