/*
 * Exposes single values of the signed-in account's config as static properties, each reading the
 * config stored in UserSharedSettings through the private AccountConfig getter. Nothing is cached
 * here, so a newly stored config is seen on the next read, and every read repeats the settings
 * lookup and the login check. SharedBankSlipFee builds on BankSlipFee, so its members share this
 * logged-in, no-config behaviour. Callers that may run while logged in but before a config is
 * stored should test HasConfig before reading the other properties.
 */
using Garmero.Core.Models.Account.Configuration;
using Garmero.Core.Models;

namespace Garmero.Core {

    /// <summary>
    /// Flags and sub-configs from the stored account config, read again on every access.
    /// </summary>
    public class SharedUserConfig {
        /// <summary>
        /// Every public property goes through this getter, so a caller reading several values makes
        /// a separate lookup for each, and values can come from different stored configs if one is
        /// saved between the reads.
        /// </summary>
        private static AccountConfigModel AccountConfig {
            get {
                var accountConfig = UserSharedSettings.AccountConfig;

                // When logged out with nothing stored, an empty model stands in, so the getters
                // below return defaults instead of throwing. A logged-in user with no stored
                // config gets null, and the getters throw.
                if (accountConfig.IsNull() && !SharedCurrentUser.Logged)
                    return new AccountConfigModel();

                return accountConfig;
            }
        }

        /// <summary>
        /// With the logged-out fallback, this and the other value properties return the empty
        /// model's values instead of any user's settings.
        /// </summary>
        public static bool HasConfirmedTransfer {
            get {
                return AccountConfig.HasConfirmedTransfer;
            }
        }

        public static bool PredefinedInvoiceOptions {
            get {
                return AccountConfig.PredefinedInvoiceOptions;
            }
        }

        public static bool CannotUseReferral {
            get {
                return AccountConfig.CannotUseReferral;
            }
        }

        public static bool CanAnticipateBoleto {
            get {
                return AccountConfig.CanAnticipateBoleto;
            }
        }

        public static bool MultipleBankAccountsEnabled {
            get {
                return AccountConfig.MultipleBankAccountsEnabled;
            }
        }

        public static bool BillPaymentEnabled {
            get {
                return AccountConfig.BillPaymentEnabled;
            }
        }

        public static bool CanBeRegisteredOnIntercom {
            get {
                return AccountConfig.CanBeRegisteredOnIntercom;
            }
        }

        public static decimal PhoneCallNotificationFee {
            get {
                return AccountConfig.PhoneCallNotificationFee;
            }
        }

        public static bool HasImmediateCheckout {
            get {
                return AccountConfig.HasImmediateCheckout;
            }
        }

        public static string ReferralInvitationUrl {
            get {
                return AccountConfig.ReferralInvitationUrl;
            }
        }

        public static PaymentDunningConfig PaymentDunningConfig {
            get {
                return AccountConfig.PaymentDunningConfig;
            }
        }

        public static decimal AccountCancellationMaxBalance {
            get {
                return AccountConfig.AccountCancellationMaxBalance;
            }
        }

        public static RegisterStatusModel CustomerRegisterStatus {
            get {
                return AccountConfig.CustomerRegisterStatus;
            }
        }

        /// <summary>
        /// Returns the sub-model from the config as it is and does not check it for null;
        /// SharedBankSlipFee.HasBankSlipFee checks this value before its fee getters are used.
        /// </summary>
        public static BankSlipFeeModel BankSlipFee {
            get {
                return AccountConfig.BankSlipFee;
            }
        }

        public static AccountManagerModel AccountManager {
            get {
                return AccountConfig.AccountManager;
            }
        }

        public static CustomerFeatureModel CustomerFeature {
            get {
                return AccountConfig.CustomerFeature;
            }
        }

        public static bool HasCriticalActionConfig {
            get {
                return AccountConfig.HasCriticalActionConfig;
            }
        }

        public static AnticipationPromotionInfo AnticipationPromotionInfo {
            get {
                return AccountConfig.AnticipationPromotionInfo;
            }
        }

        /// <summary>
        /// True while logged out even with nothing stored, because of the empty-model fallback
        /// above. Only a logged-in user without a config gets false.
        /// </summary>
        public static bool HasConfig {
            get {
                // A true result while logged out does not mean a config is stored, since it may be
                // the empty fallback model.
                return AccountConfig.IsNotNull();
            }
        }
    }
}
