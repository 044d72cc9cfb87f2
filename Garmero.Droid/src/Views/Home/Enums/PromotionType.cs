/*
 * Three promotion kinds; REFERRAL is value 0 and so the default.
 */
namespace Garmero.Droid.Views.Home.Enums
{
    public enum PromotionType
    {
        REFERRAL,
        GARMERO_CARD,
        ANTICIPATION
    }
}
