/*
 * Formats a Brazilian phone number as (DD) followed by the local number, choosing the hyphen
 * position from the digit count. It can also hide the middle digits for display. Non-digits are
 * stripped before the mask is built.
 */
using System;
using System.Linq;
using Garmero.Core.Managers;

namespace Garmero.Core
{
    public class PhoneMaskViewModel
    {
        public static string Mask(string phone, int beforeCount, int afterCount)
        {
            // Skips masking only when beforeCount exceeds afterCount and the text is shorter than
            // eight characters; otherwise the full mask applies.
            if (beforeCount > afterCount && phone.Length < 8)
                return phone;
            
            return Mask(phone);
        }

        public static string Mask(string phone)
        {
            if (string.IsNullOrEmpty(phone))
                return phone;
            
            phone = StringUtils.RemoveAllExceptNumbers(phone);

            var listogramList = phone.ToCharArray().Select(arg => arg.ToString()).ToList();

            if (listogramList.Count > 0)
                listogramList.Insert(0, "(");

            if (listogramList.Count > 3)
                listogramList.Insert(3, ")");

            if (listogramList.Count > 4)
                listogramList.Insert(4, " ");

            // Counts include the three characters already inserted: 11 digits "11987654321" reach
            // 14 and give "(11) 98765-4321", while 10 digits reach 13 and give "(11) 3456-7890".
            if (listogramList.Count > 13)
                listogramList.Insert(10, "-");
            else if (listogramList.Count > 9)
                listogramList.Insert(9, "-");

            return string.Join("", listogramList);
        }

        public static string MaskAndHideFirstNumbers(string phone)
        {
            var phoneMasked = Mask(phone);

            try
            {
                // Keeps the "(DD)" prefix and the last four digits, e.g. "(11) XXXXX-4321"; a
                // masked value that is null or shorter than four characters makes Substring throw,
                // which is reported and yields null.
                var firstPart = phoneMasked.Substring(0, 4);
                var lastPart = phoneMasked.Substring(phoneMasked.Length -4, 4);

                return $"{firstPart} XXXXX-{lastPart}";
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, nameof(PhoneMaskViewModel) + ".MaskAndHideFirstNumbers()");
                return null;
            }
        }
    }
}
