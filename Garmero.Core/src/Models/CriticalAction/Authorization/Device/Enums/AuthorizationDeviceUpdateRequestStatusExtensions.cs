/*
 * Adds one predicate per update-request status so callers can test a parsed status by name. Each
 * compares against a single member, so for any status at most one of the four is true, and a
 * status outside these four makes all of them false.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;

namespace Garmero.Core.Models.CriticalAction.Authorization.Device.Enums
{
    public static class AuthorizationDeviceUpdateRequestStatusExtensions
    {
        public static bool IsCancelled(this AuthorizationDeviceUpdateRequestStatus status)
        {
            return status == AuthorizationDeviceUpdateRequestStatus.CANCELLED;
        }

        public static bool IsRejected(this AuthorizationDeviceUpdateRequestStatus status)
        {
            return status == AuthorizationDeviceUpdateRequestStatus.REJECTED;
        }

        public static bool IsAwaitingApproval(this AuthorizationDeviceUpdateRequestStatus status)
        {
            return status == AuthorizationDeviceUpdateRequestStatus.AWAITING_APPROVAL;
        }

        public static bool IsApproved(this AuthorizationDeviceUpdateRequestStatus status)
        {
            return status == AuthorizationDeviceUpdateRequestStatus.APPROVED;
        }
    }
}
