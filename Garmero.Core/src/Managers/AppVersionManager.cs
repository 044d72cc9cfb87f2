/*
 * Compares the installed build number with per-platform version codes read from remote config to
 * decide whether the app is current and whether an update must be forced. IsUpdateMandatory checks
 * IsLatestVersion first, so a mandatory update is only reported for builds older than the latest
 * code. Parse failures and missing values fall back to sentinels that treat the app as up to date:
 * an unparsable current build becomes int.MaxValue, and an empty or unparsable remote code becomes
 * int.MinValue.
 */
using Xamarin.Essentials;

namespace Garmero.Core.Managers
{
    public static class AppVersionManager
    {
        public static bool IsLatestVersion()
        {
            return GetCurrentVersionCode() >= GetLatestVersionCodeAvailable();
        }

        public static bool IsUpdateMandatory()
        {
            if (IsLatestVersion())
                return false;

            return GetCurrentVersionCode() < GetMandatoryVersionCode();
        }

        private static int GetCurrentVersionCode()
        {
            if (int.TryParse(VersionTracking.CurrentBuild, out var currentVersionCode))
                return currentVersionCode;

            MobileAlertManager.Alert("AppUpdateManager.GetCurrentVersionCode", $"Current versionCode not a integer! {VersionTracking.CurrentBuild}");

            // int.MaxValue is never below either remote code, so a bad build string never reports
            // an outdated app or a forced update.
            return int.MaxValue;
        }

        private static int GetLatestVersionCodeAvailable()
        {
            var latestVersionCode = FirebaseCore.GetRemoteConfigValue<string>(PlatformMethods.IsAndroid(App.Platform) ? "latest_android_version_code" : "latest_ios_version_code");

            if (string.IsNullOrEmpty(latestVersionCode))
                return int.MinValue;

            if (int.TryParse(latestVersionCode, out var parsedVersionCode))
                return parsedVersionCode;

            MobileAlertManager.Alert("AppUpdateManager.GetLatestVersionCodeAvailable", $"Latest versionCode not a integer! {latestVersionCode}");

            return int.MinValue;
        }

        private static int GetMandatoryVersionCode()
        {
            var mandatoryVersionCode = FirebaseCore.GetRemoteConfigValue<string>(PlatformMethods.IsAndroid(App.Platform) ? "mandatory_android_version_code" : "mandatory_ios_version_code");

            // With no mandatory code the comparison below is never true, so an outdated build gets
            // only an optional update.
            if (string.IsNullOrEmpty(mandatoryVersionCode))
                return int.MinValue;

            if (int.TryParse(mandatoryVersionCode, out var parsedVersionCode))
                return parsedVersionCode;

            MobileAlertManager.Alert("AppUpdateManager.GetMandatoryVersionCode", $"Mandatory versionCode not a integer! {mandatoryVersionCode}");

            return int.MinValue;
        }
    }
}
