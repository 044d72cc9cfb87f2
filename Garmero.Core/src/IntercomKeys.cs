/*
 * Holds Intercom API keys and project ids per build type. ReleaseKey and DebugKey pick the Android
 * key when PlatformMethods.IsAndroid reports App.Platform as Android, and the iOS key for every
 * other platform.
 */
using System.Runtime.CompilerServices;

namespace Garmero.Core
{
    public class IntercomKeys
    {
        const string ANDROID_RELEASE_KEY = "YOUR_ANDROID_RELEASE_API_KEY";
        const string ANDROID_DEBUG_KEY = "YOUR_ANDROID_DEBUG_API_KEY";
        const string IOS_RELEASE_KEY = "YOUR_IOS_RELEASE_API_KEY";
        const string IOS_DEBUG_KEY = "YOUR_IOS_DEBUG_API_KEY";

        public const string RELEASE_PROJECT_ID = "YOUR_RELEASE_APP_ID";
        public const string DEBUG_PROJECT_ID = "YOUR_DEBUG_APP_ID";

        public static string ReleaseKey => PlatformMethods.IsAndroid(App.Platform) ? ANDROID_RELEASE_KEY : IOS_RELEASE_KEY;
        public static string DebugKey => PlatformMethods.IsAndroid(App.Platform) ? ANDROID_DEBUG_KEY : IOS_DEBUG_KEY;
    }
}
