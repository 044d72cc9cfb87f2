using System;

namespace Garmero.Core
{
    /// <summary>
    /// Checks the interest, fine and discount of a charge, as the forms keep them in a Map
    /// ("interest", "fine"/"fineType", "discount"/"discountType"), before they are sent. The limits
    /// are those the server states: interest up to 10% a month, fine up to 100%, and a discount
    /// below the charge value. They only apply to charges that can be paid by boleto.
    /// </summary>
    public static class InterestFineDiscountValidation
    {
        public const decimal MaxInterestPercentage = 10M;
        public const decimal MaxFinePercentage = 100M;

        /// <summary>
        /// True when any of interest, fine or discount has a value above zero.
        /// </summary>
        public static bool HasAny(Map map)
        {
            if (map == null || map.IsEmpty) return false;

            return GetDecimal(map, "interest") > 0 || GetDecimal(map, "fine") > 0 || GetDecimal(map, "discount") > 0;
        }

        public static bool Validate(Map map, decimal paymentValue, BillingTypeEnum billingType, out string message)
        {
            message = null;

            if (map == null || map.IsEmpty || billingType == BillingTypeEnum.CREDIT_CARD) return true;

            decimal interest = GetDecimal(map, "interest");
            decimal fine = GetDecimal(map, "fine");
            decimal discount = GetDecimal(map, "discount");

            if (interest < 0 || fine < 0 || discount < 0)
            {
                message = "Os valores de juros, multa e desconto não podem ser negativos.";
                return false;
            }

            if (interest > MaxInterestPercentage)
            {
                message = "O valor máximo de juros é de 10% ao mês.";
                return false;
            }

            if (IsPercentage(map, "fineType") ? fine > MaxFinePercentage : (paymentValue > 0 && fine > paymentValue))
            {
                message = "O valor máximo de multa é 100% do valor da cobrança.";
                return false;
            }

            if (IsPercentage(map, "discountType") ? discount >= 100M : (paymentValue > 0 && discount >= paymentValue))
            {
                message = "O desconto deve ser menor que o valor da cobrança.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// A missing type counts as a percentage, the forms' default.
        /// </summary>
        private static bool IsPercentage(Map map, string typeKey)
        {
            var type = map.GetValue(typeKey)?.ToString();

            return string.IsNullOrEmpty(type) || type == "PERCENTAGE";
        }

        private static decimal GetDecimal(Map map, string key)
        {
            var value = map.GetValue(key);

            if (value == null) return 0M;

            if (value is string text) return DecimalUtils.ToDecimal(text);

            try
            {
                return Convert.ToDecimal(value);
            }
            catch (Exception)
            {
                return 0M;
            }
        }
    }
}
