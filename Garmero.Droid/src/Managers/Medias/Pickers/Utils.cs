/*
 * Turns a picker's activity result into local file paths by copying each returned URI into the
 * internal cache folder. A result in Data gives one path, and ClipData gives one path per item
 * that copied.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Garmero.Core;
using Garmero.Core.Managers;
using static Android.Provider.MediaStore;

namespace Garmero.Droid.Managers.Medias.Pickers
{
    public static class Utils
    {
        public static async Task<List<string>> ProcessResult(Result result, Intent intent)
        {
            // A non-Ok result or a missing intent gives null, which the pickers pass straight on
            // to their callers.
            if (result != Result.Ok || intent == null)
                return null;

            // Data is checked first, so ClipData is ignored whenever Data is set. The copy's
            // result is wrapped without a check, so this list can hold a single null entry.
            if (intent.Data != null) 
            {
                MobileAlertManager.TrackAction("Pickers.Utils.ProcessResult", $"Pegou do intent.Data");
                var uriPath = await UriUtils.CopyToAsync(intent.Data, GarmeroAndroid.Context, DirectoryManager.InternalGarmeroCacheFolder);    
                return new List<string>{ uriPath };
            }
            
            if (intent.ClipData != null) 
            {
                MobileAlertManager.TrackAction("Pickers.Utils.ProcessResult", $"Pegou do intent.ClipData");
                var paths = new List<string>();
                var clipData = intent.ClipData;

                for (int i = 0; i < clipData.ItemCount; i++)
                {
                    var uriPath = await UriUtils.CopyToAsync(clipData.GetItemAt(i).Uri, GarmeroAndroid.Context, DirectoryManager.InternalGarmeroCacheFolder);

                    // Failed copies are skipped: three items with one failed copy give two paths.
                    if (uriPath != null)
                        paths.Add(uriPath);
                }

                // When every copy fails, null is returned rather than an empty list, the same as
                // for a cancel.
                return paths.Any() ? paths : null;
            }

            return null;
        }
    }
}
