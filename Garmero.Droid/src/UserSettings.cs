/*
 * Reads Android SharedPreferences for inspection. The default store is created lazily and cached,
 * while a named container is reopened on each call. GetAllKeys lists a store's keys, and
 * DumpSettings renders its key-value pairs as text. On failure GetAllKeys raises an alert and
 * returns an empty list, while DumpSettings returns the exception message instead.
 */
using Android.App;
using Android.Content;
using System.Collections.Generic;
using System.Linq;
using Garmero.Core;

namespace Garmero.Droid
{
    public class UserSettings : Garmero.Core.IUserSettings
    {
        /// <summary>
        /// Lazily created. If GarmeroAndroid.Context is null, it stays null and is retried on the
        /// next access.
        /// </summary>
        static ISharedPreferences preferences;
        public static ISharedPreferences Preferences
        {
            get
            {
                if (preferences is null)
                {
                    // The default store uses GarmeroAndroid.Context, but named containers use
                    // Application.Context.
                    preferences = GarmeroAndroid.Context?.GetSharedPreferences("Garmero", FileCreationMode.Private);
                }
                return preferences;
            }
        }

        /// <summary>
        /// An empty or null container reads the default "Garmero" store. On error, the alert is
        /// raised and an empty list is returned.
        /// </summary>
        public List<string> GetAllKeys(string container = null)
        {
            List<string> result = new List<string>();
            try
            {
                // If Preferences is null, reading All throws, and that exception is caught below.
                var prefs = string.IsNullOrEmpty(container) ? Preferences : Application.Context.GetSharedPreferences(container, FileCreationMode.Private);
                result = prefs.All.Keys.ToList<string>();
            }
            catch (System.Exception e)
            {
                Garmero.Core.Managers.MobileAlertManager.Alert(e, "Droid.UserSettings.GetAllKeys()", "Erro ao recuperar chaves");
            }
            return result;
        }

        public string DumpSettings(string container = null)
        {
            string result = "";
            try
            {
                var prefs = string.IsNullOrEmpty(container) ? Preferences : Application.Context.GetSharedPreferences(container, FileCreationMode.Private);
                foreach (var pair in prefs.All)
                {
                    // For keys a=1 and b=null this gives "\na - 1\nb - NULL", with a leading
                    // newline. The order follows the map's enumeration.
                    result += "\n" + pair.Key + " - ";
                    if (!(pair.Value is null))
                        result += pair.Value.ToString();
                    else
                        result += "NULL";
                }
            }
            catch (System.Exception e)
            {
                // The message takes the place of any partial output.
                return e.Message;
            }
            return result;
        }
    }
}
