/*
 * Reports which modules the user's account has by converting the stored module names to Module
 * values on every call.
 */
namespace Garmero.Core {
    using Managers;
    using System.Collections.Generic;
    using System.Linq;

    public static class SharedModules {
        /// <summary>
        /// A missing list gives an empty one. Any exception during conversion is alerted, recorded
        /// with Crashlytics and also gives an empty list, so the Has checks return false instead of
        /// throwing.
        /// </summary>
        private static List<Module> Modules {
            get {
                try {
                    return UserSharedSettings.Modules?.Select(EnumUtils.GetEnum<Module>).ToList() ?? new List<Module>();
                } catch (System.Exception ex) {
                    MobileAlertManager.Alert(ex, "Modules NULL");
                    CrashlyticsUtils.RecordException(ex);

                    return new List<Module>();
                }
            }
        }

        public static bool HasAdmin() {
            return Modules.Contains(Module.ADMIN);
        }

        public static bool HasFinancial() {
            return Modules.Contains(Module.FINANCIAL);
        }

        public static bool HasInvoice() {
            return Modules.Contains(Module.INVOICE);
        }
    }
}
