/*
 * The two mobile platforms, Android (0) and iOS (1).
 */
namespace Garmero.Core
{
    public enum PlatformEnum
    {
        MOBILE_ANDROID,
        MOBILE_IOS
    }
}
