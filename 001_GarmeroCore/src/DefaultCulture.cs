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
                    CultureInfo info = new CultureInfo("pt-BR");

                    return info;
                }
                catch
                {
                    return CultureInfo.CurrentCulture;
                }
            }
        }
    }
}
