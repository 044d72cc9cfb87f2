/*
 * Groups billing types for checks. The plain Is checks let UNDEFINED match both boleto and credit
 * card, while the IsOnly checks exclude it.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public static class BillingTypeMethods
    {
        public static List<BillingTypeEnum> GetUndefinedBillingTypes()
        {
            // Builds a new list on each call, so a caller's changes do not affect later calls.
            return new List<BillingTypeEnum> { BillingTypeEnum.BOLETO, BillingTypeEnum.CREDIT_CARD };
        }

        public static bool IsBoleto(this BillingTypeEnum billingTypeEnum)
        {
            return billingTypeEnum == BillingTypeEnum.BOLETO || billingTypeEnum == BillingTypeEnum.UNDEFINED;
        }

        public static bool IsCreditCard(this BillingTypeEnum billingTypeEnum)
        {
            // MUNDIPAGG_CIELO counts as credit card here. For example, UNDEFINED returns true here
            // and from IsBoleto, but false from IsOnlyCreditCard and IsOnlyBoleto.
            return billingTypeEnum == BillingTypeEnum.CREDIT_CARD || billingTypeEnum == BillingTypeEnum.UNDEFINED
                || billingTypeEnum == BillingTypeEnum.MUNDIPAGG_CIELO;
        }

        public static bool IsOnlyCreditCard(this BillingTypeEnum billingTypeEnum)
        {
            return billingTypeEnum == BillingTypeEnum.CREDIT_CARD || billingTypeEnum == BillingTypeEnum.MUNDIPAGG_CIELO;
        }

        public static bool IsOnlyBoleto(this BillingTypeEnum billingTypeEnum)
        {
            return billingTypeEnum == BillingTypeEnum.BOLETO;
        
        }

        public static bool IsCard(this BillingTypeEnum billingTypeEnum)
        {
            // Unlike IsCreditCard, this also matches DEBIT_CARD and does not match UNDEFINED.
            return billingTypeEnum == BillingTypeEnum.CREDIT_CARD || billingTypeEnum == BillingTypeEnum.DEBIT_CARD
                   || billingTypeEnum == BillingTypeEnum.MUNDIPAGG_CIELO;
        }

        public static bool IsUndefined(this BillingTypeEnum billingTypeEnum)
        {
            return billingTypeEnum == BillingTypeEnum.UNDEFINED;
        }
    }
}
