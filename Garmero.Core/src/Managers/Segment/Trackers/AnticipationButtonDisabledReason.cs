/*
 * Three reasons an anticipation button can be disabled, numbered 0 to 2.
 */
namespace Garmero.Core.Managers.Segment.Trackers
{
    public enum AnticipationButtonDisabledReason
    {
        WITHOUT_PAYMENTS_TO_ANTICIPATE,
        ACCOUNT_NOT_FULLY_APPROVED,
        WITHOUT_LIMIT_TO_ANTICIPATE
    }
}
