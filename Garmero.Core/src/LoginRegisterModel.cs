/*
 * Holds ids, API key, admin and first-login flags, module names, A/B tests and MFA info for a
 * login or registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Garmero.Core
{
    public class LoginRegisterModel
    {
        public string CustomerId { get; set; }
        public string UserId { get; set; }
        public string UserEmail { get; set; }
        public string ApiKey { get; set; }
        public bool IsSysAdmin { get; set; }
        public bool FacebookFirstLogin { get; set; }
        public bool GoogleFirstLogin { get; set; }
        public List<string> Modules { get; set; }
        public List<AbTestModel> AbTests { get; set; } 
        public MfaInfoModel MfaInfo { get; set; }

        public List<string> FormattedModules
        {
            get
            {
                // The list is recomputed on each read and Modules is left untouched. A null list
                // or a null entry throws inside the try, and the result becomes an empty list.
                try
                {
                    // Inserts an underscore before each capital letter not already preceded by
                    // one, then uppercases the result. For example, paymentLink becomes
                    // PAYMENT_LINK, and a leading capital also gets an underscore, so Pix becomes
                    // _PIX.
                    var list = Modules
                        .Select(arg => Regex.Replace(arg, "(?<!_)([A-Z])", "_$1").ToUpper())
                        .ToList();

                    return list;
                }
                catch
                {
                    return new List<string>();
                }
            }
        }
    }
}
