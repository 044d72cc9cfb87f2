/*
 * Platform checks on PlatformEnum. A value matching neither MOBILE_IOS nor MOBILE_ANDROID makes
 * both methods return false.
 */
namespace Garmero.Core
{
    public static class PlatformMethods
    {
        public static bool IsIOS(this PlatformEnum platformEnum)
        {
            return platformEnum == PlatformEnum.MOBILE_IOS;
        }

        public static bool IsAndroid(this PlatformEnum platformEnum)
        {
            return platformEnum == PlatformEnum.MOBILE_ANDROID;
        }
    }
}
