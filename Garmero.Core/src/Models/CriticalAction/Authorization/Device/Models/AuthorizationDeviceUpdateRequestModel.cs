/*
 * Describes a request to change the authorization device, with its creation date, the new device,
 * a rejection reason and whether it can still be cancelled.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Enums;

namespace Garmero.Core.Models.CriticalAction.Authorization.Device.Models
{
    public class AuthorizationDeviceUpdateRequestModel
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public string DateCreated { get; set; }
        public AuthorizationDeviceModel AuthorizationDevice { get; set; }
        public string RejectReason { get; set; }
        public bool CanBeCancelled { get; set; }
        /// <summary>
        /// Parsed from Status on each read; the extension predicates such as IsApproved test this
        /// value.
        /// </summary>
        public AuthorizationDeviceUpdateRequestStatus StatusEnum => EnumUtils.GetEnum<AuthorizationDeviceUpdateRequestStatus>(Status);
    }
}
