/*
 * Reads fields of AppSharedSettings.CurrentUser, which is reloaded from settings on each access.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;

namespace Garmero.Core {
    public static class SharedCurrentUser {

        private static CurrentUserModel CurrentUser {
            get {
                return AppSharedSettings.CurrentUser;
            }
        }

        public static string Email {
            get {
                return CurrentUser.Email;
            }
        }

        public static string ApiKey {
            get {
                return CurrentUser.ApiKey;
            }
        }

        public static string CustomerId {
            get {
                return CurrentUser.CustomerId;
            }
        }

        public static bool IsSysAdmin {
            get {
                return CurrentUser.IsSysAdmin;
            }
        }

        public static bool Logged {
            get {
                // Null-safe, unlike the other properties, which throw when no user is stored. It
                // returns false when there is no user or the key is null, and the ApiKey getter
                // also maps an empty stored key to null.
                return CurrentUser?.ApiKey != null;
            }
        }
    }
}
