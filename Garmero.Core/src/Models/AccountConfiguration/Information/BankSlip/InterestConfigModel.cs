/*
 * Holds a boleto's fine, interest and discount settings and validates them before a charge is
 * accepted. GetMap writes an instance into a Map under the same keys that Validate reads back, so
 * the two must stay in step. Validate checks interest first, then the fine limits, then that the
 * discount does not take the payment below SharedPaymentConfig.MinPaymentValue, returning the
 * first failure as a Portuguese message.
 */
using System;
using System.Collections.Generic;

namespace Garmero.Core.Models.AccountConfiguration.Information.BankSlip
{
    public class InterestConfigModel
    {
        public string @object { get; set; }
        public decimal Fine { get; set; }
        public string FineType { get; set; }
        public decimal Interest { get; set; }
        public decimal Discount { get; set; }
        public string DiscountType { get; set; }

        /// <summary>
        /// Parsed from the DiscountType string on every read; setting it rewrites that string, and
        /// FineTypeEnum works the same way with FineType.
        /// </summary>
        public TypeEnum DiscountTypeEnum
        {
            get => EnumUtils.GetEnum<TypeEnum>(DiscountType);
            set => DiscountType = value.ToString();
        }

        public TypeEnum FineTypeEnum
        {
            get => EnumUtils.GetEnum<TypeEnum>(FineType);
            set => FineType = value.ToString();
        }

        public Map GetMap()
        {
            var map = new Map();

            map.Add("fine", Fine);
            map.Add("fineType", FineType);
            map.Add("discount", Discount);
            map.Add("discountType", DiscountType);
            map.Add("interest", Interest);

            return map;
        }

        public static (bool result, string message) Validate(Map map, decimal paymentValue, object billingType)
        {
            // Missing keys fall back to zero for amounts and to PERCENTAGE for both fine and
            // discount types.
            var fine = map.GetValue<decimal>("fine", Convert.ToDecimal(0));
            var discountValue = map.GetValue<decimal>("discount", Convert.ToDecimal(0));
            var fineType = EnumUtils.GetEnum<TypeEnum>(map.GetValue("fineType", TypeEnum.PERCENTAGE));
            var discountType = EnumUtils.GetEnum<TypeEnum>(map.GetValue("discountType", TypeEnum.PERCENTAGE));

            // Interest is checked before anything else, so an interest above 10 hides any fine or
            // discount error.
            var interestValidation = ValidateInterestValue(map);
            if (!interestValidation.result)
            {
                return interestValidation;
            }
            var minValue = SharedPaymentConfig.MinPaymentValue;
            var billingList = new List<BillingTypeEnum>();
            
            if (billingType is List<BillingTypeEnum>)
            {
                billingList.AddRange((List<BillingTypeEnum>)billingType);
            }
            else
            {
                billingList.Add(EnumUtils.GetEnum<BillingTypeEnum>(billingType));
            }
            
            // A FIXED fine may not exceed the payment value itself, and a PERCENTAGE fine may not
            // exceed 100.
            if (fine > paymentValue && fineType == TypeEnum.FIXED)
            {
                return (false, "O valor máximo de multa é de " + paymentValue.FormatWithCurrencySymbol(false) + ".");
            }

            if (fine > 100 && fineType == TypeEnum.PERCENTAGE)
            {
                return (false, "O valor máximo de multa é de 100%.");
            }

            // Compared as exact decimal values: with a minimum of 5, only a payment value of 5.00 matches.
            if (minValue == paymentValue)
            {
                return (false, "Essa cobrança não pode ter desconto porque o seu valor é igual ao valor mínimo para essa cobrança (" + minValue.FormatWithCurrencySymbol(false) + ").");
            }

            // FIXED discounts are amounts; PERCENTAGE ones are converted, e.g. 10 percent of 200
            // gives 20.
            var discountAmount = discountType == TypeEnum.FIXED ? discountValue : paymentValue * discountValue / 100;
            // Passes when the discounted value still reaches the minimum; landing exactly on the
            // minimum passes.
            if (paymentValue - discountAmount >= minValue) return (true, null);
            
            // Example with a minimum of 5 and a payment of 100: a FIXED discount of 96 leaves 4,
            // so the message names 95 as the maximum.
            var discountMaxValue = paymentValue - minValue;

            if (discountType == TypeEnum.FIXED)
            {
                return (false,
                    "O valor máximo de desconto para esta cobrança é de " + discountMaxValue.FormatWithCurrencySymbol(false) +
                    ".");
            }

            // The same limit as a percentage: 100 - (5 / 100 * 100) = 95, formatted with two
            // decimals.
            discountMaxValue = 100 - (minValue / paymentValue * 100);
            return (false,
                "O valor máximo de desconto para esta cobrança é de " + discountMaxValue.FormatPercentage(2) + ".");
        }

        /// <summary>
        /// Reads interest from the map, defaulting to zero, and applies the decimal overload's
        /// limit.
        /// </summary>
        public static (bool result, string message) ValidateInterestValue(Map map)
        {
            var interest = map.GetValue<decimal>("interest", Convert.ToDecimal(0));

            return ValidateInterestValue(interest);
        }

        public static (bool result, string message) ValidateInterestValue(decimal interest)
        {
            // 10 itself passes; no lower bound is checked, so negative values pass as well.
            if (interest <= 10) return (true, null);

            return (false, "O valor máximo de juros é de 10%.");
        }
    }
}
