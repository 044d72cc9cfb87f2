/*
 * Static Android helpers built on the app-wide GarmeroAndroid.Context. They resolve system
 * services, check Google Play Services availability, and build content URIs for files through the
 * app's FileProvider. They also turn the callback-based PermissionActivity flow into an awaitable
 * bool.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Locations;
using Android.Net;
using Android.Telephony;
using Android.Views.InputMethods;
using Garmero.Core;
using AndroidX.Core.Content;

namespace Garmero.Droid
{
    public static class AndroidUtils
    {
        public const string XML_NAMESPACE = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// Each of these properties performs a fresh GetSystemService lookup on every access;
        /// nothing is cached.
        /// </summary>
        public static InputMethodManager InputMethodManager => GetSystemService<InputMethodManager>(Context.InputMethodService);

        public static NotificationManager NotificationManager => GetSystemService<NotificationManager>(Context.NotificationService);

        public static DownloadManager DownloadManager => GetSystemService<DownloadManager>(Context.DownloadService);

        public static LocationManager LocationManager => GetSystemService<LocationManager>(Context.LocationService);

        public static TelephonyManager TelephonyManager => GetSystemService<TelephonyManager>(Context.TelephonyService);

        public static T GetSystemService<T>(string service) => GarmeroAndroid.Context.GetSystemService(service).Cast<T>();

        public static bool IsGooglePlayServicesAvaiable() =>
            GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(GarmeroAndroid.Context) == ConnectionResult.Success;

        public static Uri BuildFileProvider(JavaFile javaFile)
        {
            var context = GarmeroAndroid.Context;

            // The authority is the package name plus ".fileprovider", so for a package a.b it is
            // "a.b.fileprovider". It must match the provider declared in the manifest, otherwise
            // GetUriForFile throws.
            return FileProvider.GetUriForFile(context, $"{context.PackageName}.fileprovider", javaFile);
        }

        public static async Task<bool> RequestPermission(ActionPermission actionPermission, AppPermission[] appPermissions)
        {
            // The granted callback completes the task with true and ignores the permission list it
            // receives; the denied callback completes it with false.
            var task = new SafeTaskCompletionSource<bool>();

            PermissionActivity.Create(actionPermission, appPermissions, perms => task.SetResult(true), () => task.SetResult(false));

            return await task.Task;
        }

        /// <summary>
        /// A single permission is wrapped in a one-element array and handled by the array overload.
        /// </summary>
        public static async Task<bool> RequestPermission(ActionPermission actionPermission, AppPermission appPermission) =>
            await RequestPermission(actionPermission, new[] { appPermission });
    }
}
