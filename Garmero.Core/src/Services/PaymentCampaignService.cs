/*
 * Builds the installment choices for a payment campaign and the minimum value each installment
 * must reach. With a known value, the count is capped by how many minimum-value parts fit into it
 * and by the shared maximum. Without a value, every count up to that maximum is offered with no
 * amount. GetMinValue picks the minimum from the shared payment config by billing type and charge
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garmero.Core.Models.PaymentCampaign;

namespace Garmero.Core.Services
{
    public static class PaymentCampaignService
    {
        /// <summary>
        /// Returns a new list on each read, so a caller that changes it does not affect other
        /// callers.
        /// </summary>
        public static List<int> BankSlipDueDateLimitDaysOptions
        {
            get
            {
                return new List<int>() { 1, 2, 5, 10, };
            }

        }

        public static List<(int Installment, decimal? InstallmentValue)> BuildInstallmentOptions(PaymentCampaignDTO paymentCampaign)
        {
            return BuildInstallmentOptions(paymentCampaign.BillingTypeEnum, paymentCampaign.ChargeTypeEnum, paymentCampaign.Value);
        }

        public static List<(int Installment, decimal? InstallmentValue)> BuildInstallmentOptions(BillingTypeEnum billingType, ChargeTypeEnum chargeType, decimal? value)
        {
            var installmentOptions = new List<(int Installment, decimal? InstallmentValue)>();

            if (value.HasValue)
            {
                var minValue = GetMinValue(billingType, chargeType);
                // Example: value 100 with a minimum of 30 gives floor(3.33) = 3 installments,
                // before the shared cap is applied.
                var maxInstallmentCount = (int)Math.Floor(value.Value / minValue);
                if (maxInstallmentCount > SharedPaymentConfig.MaxCampaignInstallmentCount)
                {
                    maxInstallmentCount = SharedPaymentConfig.MaxCampaignInstallmentCount;
                }

                for (var installment = 1; installment <= maxInstallmentCount; installment++)
                {
                    // Each option's amount is the value divided by the installment count and
                    // passed through ScaleDown with 2. For 100 over 3, this is 33.33... before
                    // scaling.
                    installmentOptions.Add((installment, DecimalUtils.ScaleDown(value.Value / installment, 2)));
                }

                // A value below the minimum gives zero installments, so a single option carrying
                // the whole value is added. For example, value 10 with a minimum of 30 yields (1,
                // 10).
                if (!installmentOptions.Any())
                {
                    installmentOptions.Add((1, value));
                }
            }
            else
            {
                var maxSupportedInstallmentCount = SharedPaymentConfig.MaxCampaignInstallmentCount;

                for (var installment = 1; installment <= maxSupportedInstallmentCount; installment++)
                {
                    installmentOptions.Add((installment, null));
                }
            }

            return installmentOptions;
        }

        /// <summary>
        /// Credit card has its own minimums: INSTALLMENT uses the card payment minimum, and any
        /// other charge type falls to the subscription minimum. Every other billing type shares one
        /// general minimum.
        /// </summary>
        public static decimal GetMinValue(BillingTypeEnum billingTypeEnum, ChargeTypeEnum chargeTypeEnum)
        {
            if (billingTypeEnum == BillingTypeEnum.CREDIT_CARD)
            {
                return GetMinCreditCardValue(chargeTypeEnum);
            }

            return SharedPaymentConfig.MinPaymentValue;
        }

        private static decimal GetMinCreditCardValue(ChargeTypeEnum chargeType)
        {
            if (chargeType == ChargeTypeEnum.INSTALLMENT)
            {
                return SharedPaymentConfig.MinCreditCardPaymentValue;
            }

            return SharedPaymentConfig.MinCreditCardSubscriptionValue;
        }
    }
}
