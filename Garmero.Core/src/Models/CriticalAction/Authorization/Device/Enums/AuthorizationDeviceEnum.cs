/*
 * Declares two enums, one for the kind of authorization device and one for the state of a device
 * update request, each defaulting to its first member.
 */
using Newtonsoft.Json;

namespace Garmero.Core.Models.CriticalAction.Authorization.Device.Enums {

    public enum AuthorizationDeviceType {
        NONE,
        SMS_TOKEN,
        MOBILE_APP_TOKEN,
        SELFIE_SMS
    }

    public enum AuthorizationDeviceUpdateRequestStatus {
        AWAITING_APPROVAL,
        APPROVED,
        REJECTED,
        CANCELLED
    }
}
