/*
 * Two promotion kinds for a drawer: REFERRAL (0) and ANTICIPATION (1).
 */
namespace Garmero.Core.Managers.Segment.Trackers
{
    public enum DrawerPromotionType
    {
        REFERRAL,
        ANTICIPATION
    }
}
