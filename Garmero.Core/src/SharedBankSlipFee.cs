/*
 * Gives read-only access to the bank slip fee from SharedUserConfig and fetches it anew on every
 * property read. Only HasBankSlipFee tolerates a missing fee; the value properties dereference it
 * directly, so callers check HasBankSlipFee first.
 */
using Garmero.Core.Models;

namespace Garmero.Core {

    public class SharedBankSlipFee {
        private static BankSlipFeeModel BankSlipFee {
            get {
                return SharedUserConfig.BankSlipFee;
            }
        }

        public static decimal DiscountValue {
            get {
                return BankSlipFee.DiscountValue;
            }
        }

        public static decimal DiscountValueInvited {
            get {
                return BankSlipFee.DiscountValueInvited;
            }
        }

        /// <summary>
        /// Nullable, so an absent day count passes through as null rather than zero.
        /// </summary>
        public static int? RemainingDays {
            get {
                return BankSlipFee.RemainingDays;
            }
        }

        public static decimal DefaultValue {
            get {
                return BankSlipFee.DefaultValue;
            }
        }

        public static bool HasBankSlipFee {
            get {
                return BankSlipFee.IsNotNull();
            }
        }
    }
}
