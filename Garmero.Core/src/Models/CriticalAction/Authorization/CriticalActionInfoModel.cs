/*
 * Summarizes critical actions with the authorization device and counts of pending or awaiting and
 * expired actions.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;

namespace Garmero.Core.Models.CriticalAction.Authorization
{
    public class CriticalActionInfoModel
    {
        public AuthorizationDeviceModel AuthorizationDevice { get; set; }
        public int PendingOrAwaitingAuthorizationActionsCount { get; set; }
        public int ExpiredAuthorizationActionsCount { get; set; }
        /// <summary>
        /// True if either count is above zero.
        /// </summary>
        public bool HasCriticalActions => PendingOrAwaitingAuthorizationActionsCount > 0 || ExpiredAuthorizationActionsCount > 0;
    }
}
