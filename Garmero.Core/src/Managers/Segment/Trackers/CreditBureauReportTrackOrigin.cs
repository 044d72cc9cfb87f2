/*
 * Names the screen or state where a credit bureau report event originates.
 */
namespace Garmero.Core.Managers.Segment.Trackers
{
    public enum CreditBureauReportTrackOrigin
    {
        CUSTOMER_ACCOUNT_DETAIL,
        INDEX,
        EMPTY_STATE,
        INFORMATIVE_STATE
    }
}
