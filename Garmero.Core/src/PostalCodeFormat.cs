/*
 * Inserts a hyphen after the fifth character of a postal code that is longer than five characters
 * and has no hyphen yet.
 */
using System;
using System.Collections.Generic;

namespace Garmero.Core
{
    public class PostalCodeFormat
    {
        #region methods.

        public static string Format(string postalCode)
        {
            string result;

            if (string.IsNullOrEmpty(postalCode))
            {
                return postalCode;
            }

            // For example, "12345678" becomes "12345-678" and "123456" becomes "12345-6". Codes of
            // five characters or fewer, or already containing a hyphen, are returned unchanged.
            if (postalCode.Length > 5 &&
                !postalCode.Contains("-"))
            {
                var arraychar = postalCode.ToCharArray();
                var Final = new List<char>();
                postalCode = "";
                foreach (var c_valor in arraychar)
                {
                    Final.Add(c_valor);
                    postalCode += c_valor;
                    if (Final.Count == 5)
                        postalCode += "-";
                }
            }

            result = postalCode;
            return result;
        }

        #endregion
    }
}
