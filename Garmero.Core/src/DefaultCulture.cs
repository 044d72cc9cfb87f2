/*
 * Gives the Brazilian Portuguese culture for formatting, and falls back to the device culture when
 * the runtime cannot create "pt-BR".
 */
using System.Globalization;

namespace Garmero.Core
{
    public class DefaultCulture
    {
        public static CultureInfo Culture
        {
            get
            {
                try
                {
                    return new CultureInfo("pt-BR");
                }
                catch
                {
                    // A new CultureInfo is created on every read of the property.
                    return CultureInfo.CurrentCulture;
                }
            }
        }
    }
}
