/*
 * Pairs the active device with a pending one and carries a message, an authorized flag, whether
 * attempts were exceeded and how many remain.
 */
namespace Garmero.Core.Models.CriticalAction.Authorization.Device.Models
{
    public class AuthorizationDeviceModels
    {
        public AuthorizationDeviceModel ActiveDevice { get; set; }
        public AuthorizationDeviceModel PendingDevice { get; set; }
        public string Message { get; set; }
        public bool Authorized { get; set; }
        public bool MaxAttemptsExceeded { get; set; }
        public int RemainingAuthorizationAttempts { get; set; }
    }
}
