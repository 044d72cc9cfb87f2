/*
 * Holds module names and rewrites them in place into underscored upper case.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Garmero.Core
{
    public class ModuleModel
    {
        public List<string> Modules { get; set; }

        public void Format()
        {
            try
            {
                // Applies the same conversion as LoginRegisterModel.FormattedModules but
                // overwrites Modules. Run it once per list, because a second pass turns PIX into
                // _P_I_X. A null list or entry empties Modules.
                Modules = Modules
                    .Select(arg => arg = Regex.Replace(arg, "(?<!_)([A-Z])", "_$1").ToUpper())
                    .ToList();
            }
            catch
            {
                Modules = new List<string>();
            }
        }
    }
}
