/*
 * Adds an origin query parameter naming the app platform to a URL, unless the URL already contains
 * it. In debug mode, DebugSettings adjusts the URL first.
 */
using System;
using Garmero.Core.Managers;

namespace Garmero.Core
{
    public static class UriUtils
    {
        public static string PrepareForMobileAccess(string url)
        {
            try
            {
                if (App.DebugMode)
                {
                    url = DebugSettings.FixUrl(url);
                }

                // A plain substring check keeps repeated calls from adding the parameter twice.
                if (url.Contains("origin=" + App.Platform))
                {
                    return url;
                }

                var uri = new Uri(url);
                var joinerCharacter = string.IsNullOrEmpty(uri.Query) ? "?" : "&";

                return url + joinerCharacter + "origin=" + App.Platform;
            }
            catch (Exception ex)
            {
                ex.Alert(nameof(UriUtils) + "." + nameof(PrepareForMobileAccess), MobileAlertManager.ValidateParameters(url));
                // An invalid URL, which makes new Uri throw, is reported and returned unchanged.
                return url;
            }
        }
    }
}
