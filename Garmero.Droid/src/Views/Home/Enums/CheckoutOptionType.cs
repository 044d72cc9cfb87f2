/*
 * Four checkout options; PIX is value 0 and so the default.
 */
namespace Garmero.Droid.Views.Home.Enums
{
    public enum CheckoutOptionType
    {
        PIX,
        TRANSFER,
        BILL,
        GARMERO_CARD
    }
}
