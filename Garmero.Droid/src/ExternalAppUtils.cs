/*
 * Hands URLs, store links, files and this app's settings page off to other apps through view or
 * settings intents. OpenUrlOnBrowser adds a scheme and then calls OpenUriOnBrowser, and OpenUri
 * resolves a uri to a local path before calling OpenFile. Failures are handled differently in each
 * method: the browser open swallows them, the store open reports them through MobileAlertManager,
 * the file open shows a snackbar, and the settings open has no catch.
 */
using Android.App;
using Android.Content;
using Android.Net;
using AndroidX.AppCompat.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.SnackBar;
using Xamarin.Essentials;
using System;
using System.IO;
using Uri = Android.Net.Uri;

namespace Garmero.Droid
{
    public static class ExternalAppUtils
    {
        /// <summary>
        /// Passed to StartActivityForResult, so the activity's OnActivityResult sees this code when
        /// the user returns from the settings page.
        /// </summary>
        private const int APPLICATION_SETTINGS_REQUEST_CODE = 3879;
        
        public static void OpenUriOnBrowser(Activity activity, Uri uri)
        {
            try
            {
                var browserIntent = new Intent(Intent.ActionView, uri);
                activity.StartActivity(browserIntent);
            }
            catch
            {
                // ignored
            }
        }

        public static void OpenUrlOnBrowser(Activity activity, string url)
        {
            // A null or empty url opens nothing.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                url = "http://" + url;
            }

            OpenUriOnBrowser(activity, Uri.Parse(url));
        }

        /// <summary>
        /// Opens the market: link when some app can handle it, otherwise the Play web page.
        /// </summary>
        public static void OpenGarmeroGooglePlayPage(Action<Result, Intent> onResult = null)
        {
            try
            {
                var intent = new Intent(Intent.ActionView, Uri.Parse($"market://details?id={AppInfo.PackageName}"));
                // ResolveActivity returns null when no installed app can handle market: links,
                // which selects the web page branch.
                if (intent.ResolveActivity(GarmeroAndroid.Context.PackageManager) != null)
                {
                    ResultActivity.Start(intent, (result, data) =>
                    {
                        onResult?.Invoke(result, data);
                    });
                }
                else
                {
                    intent = new Intent(Intent.ActionView, Uri.Parse($"http://play.google.com/store/apps/details?id={AppInfo.PackageName}"));
                    ResultActivity.Start(intent, (result, data) =>
                    {
                        onResult?.Invoke(result, data);
                    });
                }
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, "ExternalAppUtils.OpenGarmeroGooglePlayPage");
            }
        }

        /// <summary>
        /// Opens the file through the FileProvider with read permission granted; NoHistory keeps
        /// the viewer out of the back stack.
        /// </summary>
        public static void OpenFile(Activity activity, string path)
        {
            try
            {
#pragma warning disable CS0618 // O tipo ou membro é obsoleto
                Uri uri = AndroidUtils.BuildFileProvider(new JavaFile(path));
#pragma warning restore CS0618 // O tipo ou membro é obsoleto
                Intent intent = new Intent(Intent.ActionView);
                intent.SetData(uri);
                // Without this grant the viewer app could not read the content uri from the
                // FileProvider.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.NoHistory);
                activity.StartActivity(intent);
            }
            catch (Exception)
            {
                GarmeroSnackbar
                    .Build(activity)
                    .WithText("Não foi possível abrir o arquivo selecionado.")
                    .Show();
            }
        }

        /// <summary>
        /// A uri that maps to a local file path opens directly; otherwise the content is first
        /// copied into the internal cache folder.
        /// </summary>
        public static void OpenUri(Activity activity, Uri uri)
        {
            // A uri whose Path exists on disk opens in place; anything else, such as a content
            // uri, is copied first.
            if (Core.FileUtils.Exists(uri.Path))
            {
                OpenFile(activity, uri.Path);
                return;
            }

            var newFile = UriUtils.CopyTo(uri, activity, DirectoryManager.InternalGarmeroCacheFolder);
            // OpenFile receives the copy's path, so the viewer reads from the cache folder.
            OpenFile(activity, newFile);
        }

        public static void OpenApplicationSettings(AppCompatActivity activity)
        {
            var intent = new Intent();
            intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
            // The package uri names this app, so settings opens this app's detail page.
            var uri = Uri.FromParts("package", activity.PackageName, null);
            intent.SetData(uri);
            activity.StartActivityForResult(intent, APPLICATION_SETTINGS_REQUEST_CODE);
        }
    }
}
