/*
 * Referral states, seven in all; PENDING is the zero default.
 */
namespace Garmero.Core
{
    public enum ReferralStatus
    {
        PENDING,
        VIEWED,
        REGISTERED,
        PAYMENT_RECEIVED,
        VALIDATED,
        INVALID,
        REMOVED
    }
}
