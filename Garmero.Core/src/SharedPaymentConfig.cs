/*
 * Gathers payment limits. Most are read from UserSharedSettings.AccountConfig on every access,
 * while the minimum installment count, the maximum card installment count and the minimum cash
 * amount are fixed in code.
 */
namespace Garmero.Core {

    public class SharedPaymentConfig {
        public static decimal MaxPaymentValue {
            get {
                return UserSharedSettings.AccountConfig.MaxPaymentValue;
            }
        }

        public static decimal MinPaymentValue {
            get {
                return UserSharedSettings.AccountConfig.MinPaymentValue;
            }
        }

        public static int MaxInstallmentCount {
            get {
                return UserSharedSettings.AccountConfig.MaxInstallmentCount;
            }
        }

        /// <summary>
        /// Maps to the config's CampaignMaxInstallmentCount field.
        /// </summary>
        public static int MaxCampaignInstallmentCount {
            get {
                return UserSharedSettings.AccountConfig.CampaignMaxInstallmentCount;
            }
        }

        public static decimal MaxPaymentValueWithoutBankRegistration {
            get {
                return UserSharedSettings.AccountConfig.MaxPaymentValueWithoutBankRegistration;
            }
        }

        public static decimal MinCreditCardPaymentValue {
            get {
                return UserSharedSettings.AccountConfig.MinCreditCardPaymentValue;
            }
        }

        public static decimal MinCreditCardSubscriptionValue {
            get {
                return UserSharedSettings.AccountConfig.MinCreditCardSubscriptionValue;
            }
        }

        /// <summary>
        /// Fixed at 2, independent of the account config.
        /// </summary>
        public static int MinInstallmentCount {
            get {
                return 2;
            }
        }

        /// <summary>
        /// Fixed at 12, separate from the configured MaxInstallmentCount.
        /// </summary>
        public static int MaxCreditCardInstallmentCount {
            get {
                return 12;
            }
        }

        /// <summary>
        /// Fixed at one unit, as a decimal literal.
        /// </summary>
        public static decimal MinPaymentReceivedInCash {
            get {
                return 1M;
            }
        }
    }
}
