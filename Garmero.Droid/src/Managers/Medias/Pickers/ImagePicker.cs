/*
 * Gets images from the document picker, limited to image MIME types, or from the camera. The
 * gallery path works like FilePicker: it starts a chooser through ResultActivity, copies the
 * result with Utils.ProcessResult on a background task, and completes a source on the main thread.
 * The camera path builds a unique output file before launching and passes its URI to the camera
 * app. On success it returns that file's absolute path, and on any other result it deletes the
 * file and returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Garmero.Core;
using Garmero.Core.Managers;

namespace Garmero.Droid.Managers.Medias.Pickers
{
    public class ImagePicker
    {
        public static async Task<string> PickSingle()
        {
            var buffer = await OpenGallery(false);

            return buffer?.FirstOrDefault();
        }

        public static async Task<List<string>> PickMany()
        {
            return await OpenGallery(true);
        }

        public static async Task<string> OpenCamera()
        {
            MobileAlertManager.TrackAction("ImagePicker.OpenCamera", string.Empty);
            var completionSource = new SafeTaskCompletionSource<string>();

            var intent = new Intent(MediaStore.ActionImageCapture);

            // The path is fixed before launch so the callback knows where the photo was written.
            var file = new JavaFile(FileUtils.BuildUniqueImagePath());

            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                intent.PutExtra(MediaStore.ExtraOutput, AndroidUtils.BuildFileProvider(file));
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(file));
            }

            ResultActivity.Start(intent, (result, intent1) => 
            {
                // Only Result.Ok counts as a capture. A cancel deletes whatever is at the
                // pre-built path and yields null. Here the source is completed directly in the
                // callback, without the main-thread hop the gallery path uses.
                if (result == Result.Ok)
                    completionSource.SetResult(file.AbsolutePath);
                else
                {
                    file.Delete();
                    completionSource.SetResult(null);
                }
            });

            return await completionSource.Task;
        }

        private static async Task<List<string>> OpenGallery(bool multipleImages) 
        {
            MobileAlertManager.TrackAction("ImagePicker.OpenGallery", $"multipleImages: {multipleImages}");
            var completionSource = new SafeTaskCompletionSource<List<string>>();

            var intent = new Intent(Intent.ActionOpenDocument);
            intent.AddCategory(Intent.CategoryOpenable);
            // Only image MIME types are offered, unlike the wildcard type in FilePicker.
            intent.SetType("image/*");
            intent.PutExtra(Intent.ExtraAllowMultiple, multipleImages);
            // ExtraLocalOnly asks the picker to list only content that is already on the device.
            intent.PutExtra(Intent.ExtraLocalOnly, true);

            // The intent is wrapped in a chooser with a fixed title, so the user picks which app
            // supplies the images.
            ResultActivity.Start(Intent.CreateChooser(intent, "Selecione a imagem"), (result, intent1) => 
            {
                Task.Run(async () => 
                {
                    var paths = await Utils.ProcessResult(result, intent1);
                    if(paths != null)
                        MobileAlertManager.TrackAction("ImagePicker.OpenGallery", $"ProcessResult: {string.Join(" <> ", paths)}");
                    else
                        MobileAlertManager.TrackAction("ImagePicker.OpenGallery", $"ProcessResult: null");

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
