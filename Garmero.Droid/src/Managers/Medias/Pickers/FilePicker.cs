/*
 * Opens the system document picker for any file type and turns the selection into local file
 * paths. PickSingle and PickMany both go through OpenFileManager. It starts the intent through
 * ResultActivity and then awaits a completion source that the activity callback completes once
 * Utils.ProcessResult has copied the documents.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Garmero.Core;
using Garmero.Core.Managers;

namespace Garmero.Droid.Managers.Medias.Pickers
{
    public class FilePicker
    {
        public static async Task<string> PickSingle()
        {
            var buffer = await OpenFileManager(false);

            // A null list (cancel or no copies) gives null, and so does a list whose single entry
            // is null.
            return buffer?.FirstOrDefault();
        }

        public static async Task<List<string>> PickMany()
        {
            return await OpenFileManager(true);
        }

        private static async Task<List<string>> OpenFileManager(bool multipleFiles) 
        {
            MobileAlertManager.TrackAction("FilePicker.OpenFileManager", $"multipleFiles: {multipleFiles}");
            // The source turns the callback-based activity result into a task, which is awaited at
            // the end of the method.
            var completionSource = new SafeTaskCompletionSource<List<string>>();

            // The intent opens any openable document, with a wildcard MIME type.
            var intent = new Intent(Intent.ActionOpenDocument);
            intent.SetType("*/*");
            intent.AddCategory(Intent.CategoryOpenable);
            // A multi-selection can come back through ClipData, which ProcessResult reads when
            // Data is empty.
            intent.PutExtra(Intent.ExtraAllowMultiple, multipleFiles);

            ResultActivity.Start(intent, (result, intent1) => 
            {
                // The copying runs on a background task so the callback returns at once. The
                // source is then completed from the main thread.
                Task.Run(async () => 
                {
                    var paths = await Utils.ProcessResult(result, intent1);
                    if(paths != null)
                        MobileAlertManager.TrackAction("FilePicker.OpenFileManager", $"ProcessResult: {string.Join(" <> ", paths)}");
                    else
                        MobileAlertManager.TrackAction("FilePicker.OpenFileManager", $"ProcessResult: null");

                    GarmeroMainThread.InvokeOnMainThread(() => 
                    {
                        completionSource.SetResult(paths);
                    });
                });
            });

            return await completionSource.Task;
        }
    }
}
