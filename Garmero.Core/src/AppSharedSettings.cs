/*
 * Stores app-wide state in the "APP" preferences store rather than a per-user one: the current
 * user, onboarding progress, flags, timestamps and cached lists. Every property and helper reads
 * and writes through the private Get and Set pair, which hand a string key to SharedSettings,
 * where values are kept as JSON strings. Most keys are fixed strings, but some are built at call
 * time. The customer config is prefixed with the current user's CustomerId, and onboarding
 * back-links, execution timestamps and permission flags append a caller-supplied step, key or
 * permission. Nothing is cached, so each access reloads and deserializes the stored value.
 */
using Garmero.Core.Managers;
using System;
using System.Collections.Generic;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Newtonsoft.Json;

namespace Garmero.Core {
    public class AppSharedSettings {

        private static List<CurrentUserModel> AuthenticatedUsers {
            get {
                return Get<List<CurrentUserModel>>("authenticatedUsers");
            }
            set {
                Set("authenticatedUsers", value);
            }
        }

        public static CurrentUserModel CurrentUser {
            get {
                return Get<CurrentUserModel>("currentUser");
            }
            set {
                Set("currentUser", value);
            }
        }

        /// <summary>
        /// Reads false until a value has been stored, because the one-argument Get falls back to
        /// default(bool).
        /// </summary>
        public static bool ConnectedOnSandbox {
            get {
                return Get<bool>("connectedOnSandbox");
            }
            set {
                Set("connectedOnSandbox", value);
            }
        }

        /// <summary>
        /// Unlike ConnectedOnSandbox, an absent key reads as true here, so auto-login stays on
        /// until it is explicitly set to false.
        /// </summary>
        public static bool AutoLoginEnabled {
            get {
                return Get("autoLoginEnabled", true);
            }
            set {
                Set("autoLoginEnabled", value);
            }
        }

        public static MobileAlertModel PendingAlert {
            get {
                return Get<MobileAlertModel>("pendingAlert");
            }
            set {
                Set("pendingAlert", value);
            }
        }

        public static string UserActionTracking {
            get {
                return Get("userActionTracking", string.Empty);
            }
            set {
                Set("userActionTracking", value);
            }
        }

        public static string DistinctId {
            get {
                var distinctId = Get<string>("distinctId");

                // The id is generated lazily. The first read finds nothing stored, saves a new
                // GUID through the setter and then reads the property again, so the returned value
                // is the one just persisted; later reads return that same GUID.
                if (distinctId.IsNull()) {
                    DistinctId = Guid.NewGuid().ToString();
                    return DistinctId;
                }

                return distinctId;
            }
            set {
                Set("distinctId", value);
            }
        }

        public static string FirebaseToken {
            get {
                return Get<string>("firebaseToken");
            }
            set {
                Set("firebaseToken", value);
            }
        }

        public static List<BankModel> Banks {
            get {
                return Get<List<BankModel>>("banks");
            }
            set {
                Set("banks", value);
            }
        }

        public static bool CanShowExternalOnboarding {
            get {
                return Get("canShowExternalOnboarding", true);
            }
            set {
                Set("canShowExternalOnboarding", value);
            }
        }

        public static bool CanShowExternalOnboardingIntruduction {
            get {
                return Get("canShowExternalOnboardingIntruduction", true);
            }
            set {
                Set("canShowExternalOnboardingIntruduction", value);
            }
        }

        /// <summary>
        /// The key is the current customer's id followed by "customerConfig", e.g. CustomerId "123"
        /// gives "123customerConfig", so each customer on the device keeps its own config.
        /// CurrentUser must be set first, since both accessors dereference it. An absent key yields
        /// a fresh empty model, and because every read deserializes a new instance, changes to the
        /// returned object persist only once it is assigned back.
        /// </summary>
        public static AppCustomerConfigModel AppCustomerConfig {
            get {
                return Get(CurrentUser.CustomerId + "customerConfig", new AppCustomerConfigModel());
            }
            set {
                Set(CurrentUser.CustomerId + "customerConfig", value);
            }
        }

        /// <summary>
        /// Previous steps are stored as back-links keyed by the step they lead from. The key is
        /// "externalOnboardingStep" plus the step's string form, and a null step adds nothing,
        /// leaving the bare prefix.
        /// </summary>
        public static ExternalOnboadingStepId? GetExternalOnboardingPreviousStep(ExternalOnboadingStepId? currentStep) {
            return Get<ExternalOnboadingStepId?>("externalOnboardingStep" + currentStep);
        }

        public static void SaveExternalOnboardingPreviousStep(ExternalOnboadingStepId? currentStepId, ExternalOnboadingStepId? previousStepId) {
            Set("externalOnboardingStep" + currentStepId, previousStepId);
        }

        /// <summary>
        /// Clears every stored back-link by matching the shared prefix across all app keys. The
        /// current-step key starts with "externalOnboardingCurrent", not with this prefix, so it is
        /// left untouched and has to be cleared separately.
        /// </summary>
        public static void RemoveExternalOnboardingStepHistory() {
            foreach (var key in SharedSettings.GetAppAllKeys()) {
                if (key.StartsWith("externalOnboardingStep"))
                    Set(key, null);
            }
        }

        public static ExternalOnboadingStepId? ExternalOnboardingCurrentStep {
            get {
                return Get<ExternalOnboadingStepId?>("externalOnboardingCurrentStep");
            }
            set {
                Set("externalOnboardingCurrentStep", value);
            }
        }

        public static ExternalOnboardingDataModel ExternalOnboardingData {
            get {
                return Get<ExternalOnboardingDataModel>("externalOnboardingData");
            }
            set {
                Set("externalOnboardingData", value);
            }
        }

        /// <summary>
        /// True once SetExecuteDateToNow has stored a tick count under "executePeriod" plus this
        /// key.
        /// </summary>
        public static bool HasExecutePeriod(string key) {
            return Get<long?>("executePeriod" + key).HasValue;
        }

        /// <summary>
        /// Returns true when no timestamp was ever stored. Otherwise it subtracts the stored ticks
        /// from DateTime.Now's ticks and compares the result with interval. Example: a timestamp
        /// stored at 10:00 with a one-hour interval gives 30 minutes at 10:30 and returns false,
        /// while a check at 11:00 returns true.
        /// </summary>
        public static bool CanExecuteAfterPeriod(string key, TimeSpan interval) {
            var date = Get<long?>("executePeriod" + key);

            if (date == null)
                return true;

            var elapsedTime = TimeSpan.FromTicks(DateTime.Now.Ticks) - TimeSpan.FromTicks(date.Value);

            return elapsedTime >= interval;
        }

        /// <summary>
        /// The key appends permission.ToString(), so the permission's string form identifies the
        /// flag; CanAskAgainPermission reads true until this stores false.
        /// </summary>
        public static void SetCanAskAgainPermission(object permission, bool askAgain) {
            Set("canAskPermission" + permission, askAgain);
        }

        public static bool CanAskAgainPermission(object permission) {
            return Get("canAskPermission" + permission, true);
        }

        /// <summary>
        /// Stores the current date-time as ticks under the same key that HasExecutePeriod and
        /// CanExecuteAfterPeriod read.
        /// </summary>
        public static void SetExecuteDateToNow(string key) {
            Set("executePeriod" + key, DateFormat.GetDateWithTime().Ticks);
        }

        /// <summary>
        /// Records the action, clears the user-scoped settings and only then nulls CurrentUser,
        /// after which SharedCurrentUser.Logged reports false.
        /// </summary>
        public static void ClearCurrentUser() {
            MobileAlertManager.TrackAction(nameof(AppSharedSettings), nameof(ClearCurrentUser));
            UserSharedSettings.Clear();
            CurrentUser = null;
        }

        /// <summary>
        /// default(T) makes absent keys read as null for reference and nullable types and as false
        /// for bool.
        /// </summary>
        private static T Get<T>(string key) {
            return SharedSettings.GetAppSetting<T>(key, default(T));
        }

        private static T Get<T>(string key, T defaultValue) {
            return SharedSettings.GetAppSetting(key, defaultValue);
        }

        private static void Set(string key, object value) {
            SharedSettings.SetAppSetting(key, value);
        }
    }

    /// <summary>
    /// Saved and loaded as one JSON value per customer through AppCustomerConfig, so all four
    /// properties travel together.
    /// </summary>
    public class AppCustomerConfigModel {
        public string TokenAppSecretKey { get; set; }
        public AuthorizationDeviceModel TokenAppAuthorizationDevice { get; set; }
        public bool TokenAppIntroductionViewed { get; set; }

        public AuthorizationDeviceModel TokenAppAuthorizationDeviceInAnalysis { get; set; }
    }
}
