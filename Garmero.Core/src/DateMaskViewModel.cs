/*
 * Formats typed digits as a day/month/year date while the user types, inserting slashes after the
 * second and fourth digits.
 */
using System.Linq;

namespace Garmero.Core
{
    public static class DateMaskViewModel
    {
        public static string Mask(string date)
        {
            return Mask(date, 0, 1);
        }
        
        /// <summary>
        /// Returns the input unchanged when beforeCount exceeds afterCount; otherwise "25122024"
        /// becomes "25/12/2024" and "251" becomes "25/1".
        /// </summary>
        public static string Mask(string date, int beforeCount, int afterCount)
        {
            if (beforeCount > afterCount || string.IsNullOrEmpty(date))
                return date;
            //versão especial para que o formulario não trave ao excluir a última barra.
            date = StringUtils.RemoveAllExceptNumbers(date);
            
            var chars = date.ToCharArray().Select(arg => arg.ToString()).ToList();

            if (chars.Count > 2)
                chars.Insert(2, "/");

            if (chars.Count > 5)
                chars.Insert(5, "/");

            return string.Join("", chars);
        }

    }
}
