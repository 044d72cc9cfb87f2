/*
 * Persists key/value settings through Xamarin.Essentials Preferences in two kinds of named store:
 * one "APP" store and one store per user, named "USER" plus that user's id. Setters serialize
 * values to JSON strings. Getters read the string back and deserialize it as the requested type,
 * returning the caller's default when the key is absent or reading fails. Key listing and dumps go
 * through ServiceLocator.UserSettings rather than Preferences.
 */
using Garmero.Core.Managers;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace Garmero.Core {

    public static class SharedSettings {
        private const string APP_SHARED = "APP";
        private const string USER_SHARED = "USER";

        public static T GetAppSetting<T>(string key, T defaultValue) {
            return Get(key, APP_SHARED, defaultValue);
        }

        public static void SetAppSetting(string key, object value) {
            Set(key, value, APP_SHARED);
        }

        /// <summary>
        /// Clears only the app store; per-user stores are cleared separately with
        /// ClearUserSettings.
        /// </summary>
        public static void ClearAppSettings() {
            Preferences.Clear(APP_SHARED);
        }

        /// <summary>
        /// Example: appUserId "42" selects the store named "USER42", so each user's keys stay apart
        /// from other users' keys.
        /// </summary>
        public static T GetUserSetting<T>(string key, string appUserId, T defaultValue) {
            return Get(key, USER_SHARED + appUserId, defaultValue);
        }

        public static void SetUserSetting(string key, object value, string appUserId) {
            Set(key, value, USER_SHARED + appUserId);
        }

        public static void ClearUserSettings(string appUserId) {
            Preferences.Clear(USER_SHARED + appUserId);
        }

        /// <summary>
        /// When serialization yields null, the value's ToString result is stored instead, and a
        /// null value stores null.
        /// </summary>
        public static void Set(string key, object value, string sharedName) {
            var serializedObject = JsonUtils.TrySerializeObject(value);

            if (serializedObject.IsNotNull()) {
                Preferences.Set(key, serializedObject, sharedName);
            } else {
                Preferences.Set(key, value?.ToString(), sharedName);
            }
        }

        /// <summary>
        /// Any exception, including one from the Preferences call, is alerted with the key, the
        /// store and the default, and then the default is returned.
        /// </summary>
        public static T Get<T>(string key, string sharedName, T defaultValue) {
            try {
                var savedString = Preferences.Get(key, null, sharedName);

                if (savedString.IsNull())
                    return defaultValue;

                return JsonUtils.TryDeserializeObject<T>(savedString);
            } catch (Exception ex) {
                MobileAlertManager.Alert(ex, "SharedSettings.Get<T>()", MobileAlertManager.ValidateParameters(key, sharedName, defaultValue));
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns null rather than an empty list when listing fails, so callers that iterate the
        /// result must handle null.
        /// </summary>
        public static List<string> GetAppAllKeys() {
            try {
                return ServiceLocator.UserSettings.GetAllKeys(APP_SHARED);
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Builds a text dump of the app store and then of the current user's store. If any step
        /// throws, the error message is appended to whatever text was built so far.
        /// </summary>
        public static string DumpAllSettings() {
            string dumped = string.Empty;

            try {
                dumped += "AppSettings:\n\n";
                dumped += ServiceLocator.UserSettings.DumpSettings(APP_SHARED);

                dumped += "\n\nUserSettings:\n\n";
                if(AppSharedSettings.CurrentUser.IsNotNull()) {
                    dumped += ServiceLocator.UserSettings.DumpSettings(USER_SHARED + AppSharedSettings.CurrentUser.GetIdentifier());
                } else {
                    dumped += "CurrentUser null";
                }
            } catch (Exception ex) {
                dumped += "\n\nError: " + ex.Message;
            }


            return dumped;
        }
    }
}
