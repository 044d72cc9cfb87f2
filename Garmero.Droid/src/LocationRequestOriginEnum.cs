/*
 * Two origins for a location request: charge now and credit card payment.
 */
namespace Garmero.Droid
{
    public enum LocationRequestOriginEnum
    {
        CHARGE_NOW,
        CREDIT_CARD_PAYMENT
    }
}
