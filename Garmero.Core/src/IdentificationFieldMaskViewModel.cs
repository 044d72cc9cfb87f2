/*
 * Formats a numeric payment code for display by inserting separators at fixed positions of the
 * growing digit list. StringUtils.IsUtilityBill chooses between two layouts: utility codes get
 * dots at 12, 25, 38 and 54, and other codes get dots at 5, 11, 17, 24, 30, 37 and 39. With
 * withSpace set, some dots become spaces or line breaks so the code can wrap over two lines.
 */
using System.Linq;

namespace Garmero.Core
{
    public class IdentificationFieldMaskViewModel
    {
        /// <summary>
        /// With 47 digits this yields groups of 5, 5, 5, 6, 5, 6, 1 and 14 digits; withSpace turns
        /// the separators at 11, 37 and 39 into spaces and the one at 24 into a line break.
        /// </summary>
        private static int[] defaultMaskSpace = new int[] { 5, 11, 17, 24, 30, 37, 39 };
        /// <summary>
        /// With 48 digits this yields four groups of 12 joined by dots; index 54 is reached only by
        /// longer input, and withSpace turns the separator at 25 into a line break.
        /// </summary>
        private static int[] utilityMaskSpace = new int[] { 12, 25, 38, 54 }; 

        public static string Mask(string number)
        {
            return Mask(number, false);
        }

        public static string Mask(string number, bool withSpace)
        {
            number = StringUtils.RemoveAllExceptNumbers(number);
            
            var chars = number.ToCharArray().ToList();
            var newNumber = "";

            if (StringUtils.IsUtilityBill(number))
            {
                for (int i = 0; i < chars.Count; i++)
                {
                    if (utilityMaskSpace.Contains(i))
                    {
                        if (chars[i] != '.')
                        {
                            chars.Insert(i, '.');
                            if (withSpace && i == utilityMaskSpace[1])
                            {
                                chars[i] = '\n';
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < chars.Count; i++)
                {
                    if (defaultMaskSpace.Contains(i) && chars[i] != '.')
                    {
                        chars.Insert(i, '.');

                        // Index 24 is first set to a space here and then overwritten with a line
                        // break below.
                        if (withSpace)
                        {
                            if (i == defaultMaskSpace[1] || i == defaultMaskSpace[3] || i == defaultMaskSpace[5] || i == defaultMaskSpace[6])
                            {
                                chars[i] = ' ';
                            }
                        }

                        if (withSpace && i == defaultMaskSpace[3])
                        {
                            chars[i] = '\n';
                        }
                    }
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
