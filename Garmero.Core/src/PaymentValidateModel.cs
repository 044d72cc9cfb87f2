/*
 * Carries a single flag saying whether credit card risk validation can be skipped.
 */
namespace Garmero.Core
{
    public class PaymentValidateModel
    {
        public bool CreditCardRiskValidationNotRequired { get; set; }
    }
}
