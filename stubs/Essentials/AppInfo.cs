// Stands in for Xamarin.Essentials.AppInfo and VersionTracking: the host sets the values it reads
// from the app's manifest (package, versionName, versionCode).
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName { get; set; }

        public static string VersionString { get; set; } = "1.0";

        public static string BuildString { get; set; } = "1";
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.VersionString;

        public static string CurrentBuild => AppInfo.BuildString;

        // Nothing outlives the process here, so every run is the first launch after install.
        public static bool IsFirstLaunchEver => true;
    }
}
