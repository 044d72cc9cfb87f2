/*
 * Origins of a card promotion box event: HOME, DASHBOARD or DEBT, numbered 0 to 2.
 */
namespace Garmero.Core.Managers.Segment.Trackers
{
    public enum GarmeroCardPromotionBoxTrackerOrigin
    {
        HOME,
        DASHBOARD,
        DEBT
    }
}
