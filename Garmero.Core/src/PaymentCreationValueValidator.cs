namespace Garmero.Core
{
    /// <summary>
    /// Checks a charge value against the account's limits for its billing type, with the message
    /// to show when it is out of range. Limits the server left at zero are not applied.
    /// </summary>
    public static class PaymentCreationValueValidator
    {
        public static bool IsValid(decimal value, BillingTypeEnum billingType, out string message)
        {
            message = null;

            decimal minValue = billingType == BillingTypeEnum.CREDIT_CARD
                ? SharedPaymentConfig.MinCreditCardPaymentValue
                : SharedPaymentConfig.MinPaymentValue;

            if (value <= 0 || (minValue > 0 && value < minValue))
            {
                message = "O valor mínimo da cobrança é " + ValueFormat.FormatWithCurrencySymbol(minValue) + ".";
                return false;
            }

            decimal maxValue = SharedPaymentConfig.MaxPaymentValue;

            if (maxValue > 0 && value > maxValue)
            {
                message = "O valor máximo da cobrança é " + ValueFormat.FormatWithCurrencySymbol(maxValue) + ".";
                return false;
            }

            return true;
        }
    }
}
