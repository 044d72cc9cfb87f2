/*
 * Maps each device update request status to a DomainStatusItem whose colour reflects that status.
 * Bind is called with an enum value and builds a new item per call, while the status delegate goes
 * to the base class.
 */
using System;
using Android.Content;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Enums;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Adapters
{
    /// <summary>
    /// Maps request status to a colour; statuses without a mapping give null.
    /// </summary>
    public class DeviceUpdateRequestDomainStatusAdapter : BaseDomainStatusAdapter<AuthorizationDeviceUpdateRequestStatus>
    {
        /// <summary>
        /// The delegate is passed straight to the base class and nothing is stored here.
        /// </summary>
        public DeviceUpdateRequestDomainStatusAdapter(Func<AuthorizationDeviceUpdateRequestStatus> getStatus) : base(getStatus) { }

        protected override DomainStatusItem Bind(AuthorizationDeviceUpdateRequestStatus enumValue)
        {
            // Each mapped status passes 0 as the first argument, so only the colour differs:
            // awaiting approval gives ATTENTION, approved SUCCESS, rejected WARNING.
            return enumValue switch
            {
                AuthorizationDeviceUpdateRequestStatus.AWAITING_APPROVAL => DomainStatusItem.Create(0, ColorUtils.ATTENTION),
                AuthorizationDeviceUpdateRequestStatus.APPROVED => DomainStatusItem.Create(0, ColorUtils.SUCCESS),
                AuthorizationDeviceUpdateRequestStatus.REJECTED => DomainStatusItem.Create(0, ColorUtils.WARNING),
                _ => null,
            };
        }
    }
}
