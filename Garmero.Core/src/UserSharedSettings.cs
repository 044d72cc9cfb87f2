/*
 * Exposes each per-user setting as a static property whose getter and setter go through the
 * private Get and Set helpers. Those helpers pass the current user's identifier to SharedSettings,
 * so every property read and write lands in the settings of whoever is logged in at that moment.
 * The identifier is looked up from AppSharedSettings.CurrentUser on each call, and with no current
 * user it is null and is handed on as null. Execute-period entries use keys built by appending a
 * caller's key to EXECUTE_PERIOD and hold tick counts. Clear and SetUserApiKey act on that same
 * current user.
 */
using System;
using System.Collections.Generic;
using Garmero.Core.Models.AccountConfiguration.Information.BankSlip;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;

namespace Garmero.Core {
    /// <summary>
    /// Per-user settings, kept in the current user's "USER" preferences file (keys in
    /// UserSharedSettingsKeys). Each value is stored as JSON through SharedSettings.
    /// </summary>
    public static class UserSharedSettings {

        /// <summary>
        /// Reference-type settings such as this one get default(T), null, as their fallback from
        /// Get&lt;T&gt; when nothing is stored.
        /// </summary>
        public static AccountConfigModel AccountConfig {
            get {
                return Get<AccountConfigModel>(UserSharedSettingsKeys.ACCOUNT_CONFIG);
            }
            set {
                Set(UserSharedSettingsKeys.ACCOUNT_CONFIG, value);
            }
        }

        public static AuthorizationDeviceModel AuthorizationDevice {
            get {
                return Get<AuthorizationDeviceModel>(UserSharedSettingsKeys.AUTHORIZATION_DEVICE);
            }
            set {
                Set(UserSharedSettingsKeys.AUTHORIZATION_DEVICE, value);
            }
        }

        public static CommercialInfoDTO CommercialInfo {
            get {
                // Stored under the CUSTOMER key, not a key named after the property, so searching
                // for a COMMERCIAL_INFO key finds nothing.
                return Get<CommercialInfoDTO>(UserSharedSettingsKeys.CUSTOMER);
            }
            set {
                Set(UserSharedSettingsKeys.CUSTOMER, value);
            }
        }

        public static List<string> Modules {
            get {
                return Get<List<string>>(UserSharedSettingsKeys.MODULES);
            }
            set {
                Set(UserSharedSettingsKeys.MODULES, value);
            }
        }

        public static List<AbTestModel> AbTests {
            get {
                return Get<List<AbTestModel>>(UserSharedSettingsKeys.AB_TESTS);
            }
            set {
                Set(UserSharedSettingsKeys.AB_TESTS, value);
            }
        }

        public static InterestConfigModel InterestConfig {
            get {
                return Get<InterestConfigModel>(UserSharedSettingsKeys.INTEREST_CONFIG);
            }
            set {
                Set(UserSharedSettingsKeys.INTEREST_CONFIG, value);
            }
        }

        /// <summary>
        /// Plain bool settings like this one fall back to false, the default(bool) that
        /// Get&lt;T&gt; passes, until they are first set.
        /// </summary>
        public static bool IsExternalOnboardingCompleted {
            get {
                return Get<bool>(UserSharedSettingsKeys.IS_EXTERNAL_ONBOARDING_COMPLETED);
            }
            set {
                Set(UserSharedSettingsKeys.IS_EXTERNAL_ONBOARDING_COMPLETED, value);
            }
        }

        public static string LastFirebaseTokenSaved {
            get {
                return Get<string>(UserSharedSettingsKeys.LAST_FIREBASE_TOKEN_SAVED);
            }
            set {
                Set(UserSharedSettingsKeys.LAST_FIREBASE_TOKEN_SAVED, value);
            }
        }

        public static bool ShouldAskAcquisitionChannel {
            get {
                return Get<bool>(UserSharedSettingsKeys.SHOULD_ASK_ACQUISITION_CHANNEL);
            }
            set {
                Set(UserSharedSettingsKeys.SHOULD_ASK_ACQUISITION_CHANNEL, value);
            }
        }

        /// <summary>
        /// Server time minus device time, in milliseconds; null when they agree.
        /// </summary>
        public static double? TimeDifferenceBetweenDeviceAndGarmero {
            get {
                // The nullable type keeps the "null when they agree" meaning: default(double?) is
                // null, so a value never stored also reads as null.
                return Get<double?>(UserSharedSettingsKeys.TIME_DIFFERENCE_BETWEEN_DEVICE_AND_GARMERO);
            }
            set {
                Set(UserSharedSettingsKeys.TIME_DIFFERENCE_BETWEEN_DEVICE_AND_GARMERO, value);
            }
        }

        /// <summary>
        /// Reads as true until a value has been stored, like CanShowCriticalActionHelper and
        /// HomeBalanceVisible.
        /// </summary>
        public static bool CanShowInternalOnboarding {
            get {
                // The two-argument Get supplies true as the fallback instead of default(bool).
                return Get(UserSharedSettingsKeys.CAN_SHOW_INTERNAL_ONBOARDING, true);
            }
            set {
                Set(UserSharedSettingsKeys.CAN_SHOW_INTERNAL_ONBOARDING, value);
            }
        }

        public static bool CanShowCriticalActionHelper {
            get {
                return Get(UserSharedSettingsKeys.CAN_SHOW_CRITICAL_ACTION_HELPER, true);
            }
            set {
                Set(UserSharedSettingsKeys.CAN_SHOW_CRITICAL_ACTION_HELPER, value);
            }
        }

        public static bool HomeBalanceVisible {
            get {
                return Get(UserSharedSettingsKeys.HOME_BALANCE_VISIBLE, true);
            }
            set {
                Set(UserSharedSettingsKeys.HOME_BALANCE_VISIBLE, value);
            }
        }

        public static bool AuthenticationWithFingerprintEnabled {
            get {
                return Get<bool>(UserSharedSettingsKeys.AUTHENTICATION_WITH_FINGERPRINT_ENABLED);
            }
            set {
                Set(UserSharedSettingsKeys.AUTHENTICATION_WITH_FINGERPRINT_ENABLED, value);
            }
        }

        public static bool CanRequestActivation {
            get {
                return Get<bool>(UserSharedSettingsKeys.CAN_REQUEST_ACTIVATION);
            }
            set {
                Set(UserSharedSettingsKeys.CAN_REQUEST_ACTIVATION, value);
            }
        }

        public static bool SawPixAddressKeysCarrousel {
            get {
                return Get<bool>(UserSharedSettingsKeys.SAW_PIX_ADDRESS_KEYS_CARROUSEL);
            }
            set {
                Set(UserSharedSettingsKeys.SAW_PIX_ADDRESS_KEYS_CARROUSEL, value);
            }
        }

        public static bool ShouldForcePixAddressKeysCarrousel {
            get {
                return Get<bool>(UserSharedSettingsKeys.SHOULD_FORCE_PIX_ADDRESS_KEYS_CARROUSEL);
            }
            set {
                Set(UserSharedSettingsKeys.SHOULD_FORCE_PIX_ADDRESS_KEYS_CARROUSEL, value);
            }
        }

        public static bool SawPixIntroductionCarrousel {
            get {
                return Get<bool>(UserSharedSettingsKeys.SAW_PIX_INTRODUCTION_CARROUSEL);
            }
            set {
                Set(UserSharedSettingsKeys.SAW_PIX_INTRODUCTION_CARROUSEL, value);
            }
        }

        public static bool ShouldForcePixIntroductionCarrousel {
            get {
                return Get<bool>(UserSharedSettingsKeys.SHOULD_FORCE_PIX_INTRODUCTION_CARROUSEL);
            }
            set {
                Set(UserSharedSettingsKeys.SHOULD_FORCE_PIX_INTRODUCTION_CARROUSEL, value);
            }
        }

        public static bool DeviceIdAlreadySaved {
            get {
                return Get<bool>(UserSharedSettingsKeys.DEVICE_ID_ALREADY_SAVED);
            }
            set {
                Set(UserSharedSettingsKeys.DEVICE_ID_ALREADY_SAVED, value);
            }
        }

        public static bool AppAlreadyRated {
            get {
                return Get<bool>(UserSharedSettingsKeys.APP_ALREADY_RATED);
            }
            set {
                Set(UserSharedSettingsKeys.APP_ALREADY_RATED, value);
            }
        }

        public static bool AlreadyDisplayedPixSpecialTimeMessage {
            get {
                // The property name and its key differ: the key says
                // PIX_SPECIAL_TRANSFER_TIME_MESSAGE.
                return Get<bool>(UserSharedSettingsKeys.ALREADY_DISPLAYED_PIX_SPECIAL_TRANSFER_TIME_MESSAGE);
            }
            set {
                Set(UserSharedSettingsKeys.ALREADY_DISPLAYED_PIX_SPECIAL_TRANSFER_TIME_MESSAGE, value);
            }
        }

        public static string GeneralApprovalStatusWhenInternalOnboardingWasClosed {
            get {
                return Get<string>(UserSharedSettingsKeys.GENERAL_APPROVAL_STATUS_WHEN_INTERNAL_ONBOARDING_WAS_CLOSED);
            }
            set {
                Set(UserSharedSettingsKeys.GENERAL_APPROVAL_STATUS_WHEN_INTERNAL_ONBOARDING_WAS_CLOSED, value);
            }
        }

        public static DateTime? LastLoginDate {
            get {
                // As DateTime? the fallback is null, so no stored login date reads as null rather
                // than DateTime.MinValue.
                return Get<DateTime?>(UserSharedSettingsKeys.LAST_LOGIN_DATE);
            }
            set {
                Set(UserSharedSettingsKeys.LAST_LOGIN_DATE, value);
            }
        }

        public static bool HasExecutePeriod(string key) {
            // True once a tick count has been stored under EXECUTE_PERIOD plus this key for the
            // current user, as SetExecuteDateToNow does.
            return Get<long?>(UserSharedSettingsKeys.EXECUTE_PERIOD + key).HasValue;
        }

        /// <summary>
        /// Same rule as AppSharedSettings.CanExecuteAfterPeriod, per user: never run gives true.
        /// </summary>
        public static bool CanExecuteAfterPeriod(string key, TimeSpan interval) {
            // The key is EXECUTE_PERIOD followed by the caller's key, the same form
            // HasExecutePeriod and SetExecuteDateToNow build; each distinct key text is a separate
            // timer.
            var date = Get<long?>(UserSharedSettingsKeys.EXECUTE_PERIOD + key);

            if (date == null)
                return true;

            // The stored ticks and DateTime.Now.Ticks become TimeSpans so they can be subtracted.
            // With a value stored 2 hours ago and an interval of TimeSpan.FromHours(1), elapsed is
            // 2h, which is at least 1h, so the result is true. If the device clock is now earlier
            // than the stored time, elapsed is negative and the result stays false until the
            // interval has passed.
            var elapsedTime = TimeSpan.FromTicks(DateTime.Now.Ticks) - TimeSpan.FromTicks(date.Value);

            // The comparison is inclusive, so an elapsed time exactly equal to the interval
            // already gives true.
            return elapsedTime >= interval;
        }

        public static void SetExecuteDateToNow(string key) {
            // Stores the Ticks of DateFormat.GetDateWithTime() as a long, which
            // CanExecuteAfterPeriod reads back as long? and compares against DateTime.Now.Ticks.
            Set(UserSharedSettingsKeys.EXECUTE_PERIOD + key, DateFormat.GetDateWithTime().Ticks);
        }

        /// <summary>
        /// Stores a new api key in the current user (the server issues one on a password change).
        /// </summary>
        public static void SetUserApiKey(string apiKey) {
            // Takes the whole current-user object from AppSharedSettings, changes its ApiKey, then
            // assigns it back so the CurrentUser setter receives the updated key.
            var currentUser = AppSharedSettings.CurrentUser;

            // With no current user the new key is dropped without any error.
            if (currentUser == null)
                return;

            currentUser.ApiKey = apiKey;
            AppSharedSettings.CurrentUser = currentUser;
        }

        /// <summary>
        /// Clears the current user's settings; nothing when no user is stored.
        /// </summary>
        public static void Clear() {
            // The identifier is read before clearing; with no current user the call is skipped, so
            // ClearUserSettings is never given a null identifier.
            var userId = UserId;

            if (userId != null)
                SharedSettings.ClearUserSettings(userId);
        }

        private static string UserId {
            get {
                // Looked up again on every access, so each setting follows the user who is current
                // at call time; null when AppSharedSettings.CurrentUser is null.
                return AppSharedSettings.CurrentUser?.GetIdentifier();
            }
        }

        private static T Get<T>(string key) {
            // default(T) is the fallback: false for bool, null for classes and nullable types.
            return SharedSettings.GetUserSetting<T>(key, UserId, default(T));
        }

        private static T Get<T>(string key, T defaultValue) {
            // Used by settings whose unset value has to differ from default(T), such as the flags
            // that read as true until set.
            return SharedSettings.GetUserSetting(key, UserId, defaultValue);
        }

        private static void Set(string key, object value) {
            // The value goes in as object under the given key and the current UserId, so callers
            // can pass any of the property types above.
            SharedSettings.SetUserSetting(key, value, UserId);
        }
    }
}
