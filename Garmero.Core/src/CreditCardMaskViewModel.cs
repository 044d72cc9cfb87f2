/*
 * Inserts spaces into a card number for display. It uses the AMEX grouping when
 * CreditCardModel.ExtractBrand reports that brand and the default grouping otherwise. Existing
 * spaces are removed first, and then spaces go in at fixed indexes of the growing character list.
 */
using System.Linq;

namespace Garmero.Core
{
    public class CreditCardMaskViewModel
    {
        /// <summary>
        /// The indexes count the spaces already inserted: 16 digits "1234567812345678" become "1234
        /// 5678 1234 5678"; indexes 19 and 24 are reached only by longer numbers.
        /// </summary>
        public static int[] defaultMaskSpace = new int[] { 4, 9, 14, 19, 24};
        /// <summary>
        /// Gives AMEX groups of 4, 6 and 5: "378282246310005" becomes "3782 822463 10005".
        /// </summary>
        public static int[] AMEXMaskSpace = new int[] { 4, 11, 17 };

        public static string Mask(string number)
        {
            if (string.IsNullOrEmpty(number))
                return number;

            if (CreditCardModel.ExtractBrand(number) == CreditCardBrandEnum.AMEX)
                return MaskNumber(number, AMEXMaskSpace);
            
            return MaskNumber(number, defaultMaskSpace);
        }

        private static string MaskNumber(string number, int[] maskSpace)
        {
            number = number.Replace(" ", "");
            var chars = number.ToCharArray().ToList();
            var newNumber = "";

            // The loop reads chars.Count on each pass, so the list grows as spaces are inserted
            // and later indexes see the shifted positions.
            for (int i = 0; i < chars.Count; i++)
            {
                if (maskSpace.Contains(i))
                {
                    if (chars[i] != ' ')
                        chars.Insert(i, ' ');
                }
            }

            foreach (var @char in chars)
            {
                newNumber += @char;
            }

            return newNumber;
        }
    }
}
