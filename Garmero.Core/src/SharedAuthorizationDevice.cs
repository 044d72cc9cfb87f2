/*
 * Exposes the user's authorization device from UserSharedSettings and re-reads it on every access.
 * HasAuthorizationDevice guards the rest: PhoneNumber and Locked dereference the device directly
 * and throw when none is stored, while AuthorizationTypeName alerts and returns "Token" instead.
 */
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;

namespace Garmero.Core {

    public class SharedAuthorizationDevice {
        private static AuthorizationDeviceModel AuthorizationDevice {
            get {
                return UserSharedSettings.AuthorizationDevice;
            }
        }

        public static bool HasAuthorizationDevice {
            get {
                return AuthorizationDevice.IsNotNull();
            }
        }

        public static string PhoneNumber {
            get {
                return AuthorizationDevice.PhoneNumber;
            }
        }

        public static bool Locked {
            get {
                return AuthorizationDevice.Locked;
            }
        }

        public static string AuthorizationTypeName {
            get {
                if (AuthorizationDevice == null) {
                    MobileAlertManager.Alert("AuthorizationDeviceTypeName", "AuthorizationDevice nulo");
                    return "Token";
                }

                return AuthorizationDevice.TypeName;
            }
        }
    }
}
