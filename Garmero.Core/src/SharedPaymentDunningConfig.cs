/*
 * Reads dunning fees and overdue limits from SharedUserConfig.PaymentDunningConfig on every
 * access.
 */
using Garmero.Core.Models.Account.Configuration;
using Garmero.Core.Managers;
using Newtonsoft.Json;
using System;

namespace Garmero.Core {

    public class SharedPaymentDunningConfig {
        private static PaymentDunningConfig PaymentDunningConfig {
            get {
                return SharedUserConfig.PaymentDunningConfig;
            }
        }

        public static decimal FeePercentage {
            get {
                return PaymentDunningConfig.FeePercentage;
            }
        }

        public static int MaxOverdueDays {
            get {
                return PaymentDunningConfig.MaxOverdueDays;
            }
        }

        public static int MaxDunningDays {
            get {
                return PaymentDunningConfig.MaxDunningDays;
            }
        }

        /// <summary>
        /// The only guarded property. Any exception, such as one from a missing config, is alerted
        /// with the whole serialized AccountConfig and falls back to 30 days; the other properties
        /// throw instead.
        /// </summary>
        public static int MinOverdueDays {
            get {
                try {
                    return PaymentDunningConfig.MinOverdueDays;
                } catch (Exception) {
                    MobileAlertManager.Alert("PaymentDunningConfigNulo", JsonConvert.SerializeObject(UserSharedSettings.AccountConfig));

                    return 30;
                }
            }
        }
    }
}
