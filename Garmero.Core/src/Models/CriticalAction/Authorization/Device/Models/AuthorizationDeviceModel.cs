/*
 * Describes an authorization device with its type, status, lock flag, phone number, secret key,
 * remaining attempts and model name.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Enums;

namespace Garmero.Core.Models.CriticalAction.Authorization.Device.Models
{
    public class AuthorizationDeviceModel
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public bool Locked { get; set; }
        public string PhoneNumber { get; set; }
        public string SecretKey { get; set; }
        public int RemainingAuthorizationAttempts { get; set; }
        public string DeviceModelName { get; set; }
        public StatusEnum StatusEnum => EnumUtils.GetEnum<StatusEnum>(Status);
        /// <summary>
        /// Only MOBILE_APP_TOKEN counts as the app; every other parsed type makes TypeName "Token
        /// SMS".
        /// </summary>
        public bool IsTokenApp => EnumUtils.GetEnum<AuthorizationDeviceType>(Type) == AuthorizationDeviceType.MOBILE_APP_TOKEN;
        public string TypeName => IsTokenApp ? "Token App" : "Token SMS";
    }
}
