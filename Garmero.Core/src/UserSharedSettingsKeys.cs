/*
 * Holds string constants named as keys for per-user shared settings, so callers refer to a name
 * rather than repeating a literal. All 29 values are distinct, so no two constants address the
 * same entry; a new key must keep that true. Each is a const, so its literal is copied into every
 * assembly that uses it at build time, and a changed value reaches other assemblies only once they
 * are rebuilt. If anything was stored under an old string, a lookup with a changed value will not
 * find it.
 */
namespace Garmero.Core {
    public static class UserSharedSettingsKeys {
        public const string CAN_REQUEST_ACTIVATION = "canRequestActivation";
        public const string CAN_SHOW_CRITICAL_ACTION_HELPER = "canShowCriticalActionHelper";
        public const string SHOULD_ASK_ACQUISITION_CHANNEL = "shouldAskAcquisitionChannel";
        public const string APP_ALREADY_RATED = "appAlreadyRated";
        public const string CUSTOMER = "customer";
        /// <summary>
        /// ACCOUNT_CONFIG, like several keys below, holds an opaque string rather than a readable
        /// word; code must go through the constant, since the value does not follow from the name.
        /// </summary>
        public const string ACCOUNT_CONFIG = "F8SA0KcJXGLNCSZD9Dg9";
        public const string LAST_FIREBASE_TOKEN_SAVED = "lastFirebaseTokenSaved";
        public const string MODULES = "modules";
        public const string DEVICE_ID_ALREADY_SAVED = "deviceIdAlreadySaved";
        public const string DASHBOARD_PERIOD = "dashboardPeriod";
        public const string EXECUTE_PERIOD = "executePeriod";
        public const string INTEREST_CONFIG = "interestConfig";
        public const string AB_TESTS = "abTests";
        public const string LAST_LOGIN_DATE = "lastLoginDate";
        public const string CAN_SHOW_INTERNAL_ONBOARDING = "canShowInternalOnboarding";
        public const string SHOW_ANTICIPATION_PROMOTION_DIALOG = "showAnticipationPromotionDialog";
        public const string SHOW_PIX_PROMOTION_DIALOG = "hsadk12ddh91duhj9d1du9s1dy1729";
        public const string IS_EXTERNAL_ONBOARDING_COMPLETED = "isExternalOnboardingCompleted";
        public const string AUTHORIZATION_DEVICE = "authorizationDevice";
        public const string SHOW_GARMERO_CARD_PROMOTION_ON_DASHBOARD = "showGarmeroCardPromotionOnDashboard";
        public const string SAW_PIX_ADDRESS_KEYS_CARROUSEL = "FA3F0PfAe4d5DCOEE6pO";
        public const string SHOULD_FORCE_PIX_ADDRESS_KEYS_CARROUSEL = "AKSDJIOWDKJQWODK12391JLD";
        public const string SAW_PIX_INTRODUCTION_CARROUSEL = "d17274bb78cdd87f77aff32eeac8c9e4d14ae53";
        public const string SHOULD_FORCE_PIX_INTRODUCTION_CARROUSEL = "OQEJKQWEM12319KJDOASIJD2";
        public const string TIME_DIFFERENCE_BETWEEN_DEVICE_AND_GARMERO = "fyxly5W4hbcygqOYKZGE";
        public const string AUTHENTICATION_WITH_FINGERPRINT_ENABLED = "Ua1BV2Tdt9qkiqDNvffM8Qm6O9lblW";
        public const string HOME_BALANCE_VISIBLE = "KyjaH78jXuN9yzDYWndAICmtT2AoOm";
        public const string GENERAL_APPROVAL_STATUS_WHEN_INTERNAL_ONBOARDING_WAS_CLOSED = "CZCqzQoxVaTY72fv2rBgB7BOYbWmUR";
        public const string ALREADY_DISPLAYED_PIX_SPECIAL_TRANSFER_TIME_MESSAGE = "Kz3lASUt59%6dxOovuiw51b0ipHJNo";
    }
}
