/*
 * Kinds of referral invite; MANUAL is 0 and the default.
 */
namespace Garmero.Core
{
    public enum ReferralInviteType
    {
        MANUAL,
        PHONE_CONTACTS,
        GARMERO_CONTACTS,
        SEND
    }
}
