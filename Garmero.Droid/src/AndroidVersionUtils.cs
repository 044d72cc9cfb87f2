/*
 * Compares the device's running API level (Build.VERSION.SdkInt) with a given BuildVersionCodes
 * value, as static at-least, strictly-lower, strictly-higher and equality checks.
 */
using Android.OS;

namespace Garmero.Droid
{
    public class AndroidVersionUtils
    {
        public static bool IsAtLeast(BuildVersionCodes buildVersion)
        {
            // Both sides are cast to int so the enum values compare numerically.
            return (int)Build.VERSION.SdkInt >= (int)buildVersion;
        }

        public static bool IsLowerThan(BuildVersionCodes buildVersion)
        {
            return (int)Build.VERSION.SdkInt < (int)buildVersion;
        }

        public static bool IsBiggerThan(BuildVersionCodes buildVersion)
        {
            return (int)Build.VERSION.SdkInt > (int)buildVersion;
        }

        public static bool ApiLevelIs(BuildVersionCodes buildVersion)
        {
            return Build.VERSION.SdkInt == buildVersion;
        }
    }
}
