/*
 * Formats typed digits as an HH:MM time, inserting a colon after two digits and cutting the result
 * to five characters.
 */
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public static class DateTimeMaskViewModel
    {
        public static string MaskTime(string time)
        {
            if (string.IsNullOrEmpty(time))
                return time;
            
            time = StringUtils.RemoveAllExceptNumbers(time);
            
            var chars = time.ToCharArray().Select(arg => arg.ToString()).ToList();
            var charsToReturn = new List<string>();

            // Example: "12345" becomes "12:345" after the insert and "12:34" after the
            // five-character cap; "12" gets no colon.
            if (chars.Count > 2)
                chars.Insert(2, ":");

            foreach (var chars1 in chars)
            {
                if (charsToReturn.Count >= 5)
                    break;
                    
                charsToReturn.Add(chars1);
            }

            return string.Join("", charsToReturn);
        }
    }
}
