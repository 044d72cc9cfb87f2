/*
 * Copies content addressed by an Android Uri into a file in a given directory, naming the file
 * from the provider's display name. CopyToAsync also appends an extension derived from the MIME
 * type when the name has none, and logs each step through MobileAlertManager.TrackAction. Both
 * copy methods replace any existing file of the same name and return the new path. They return
 * null when the name is unusable or, after an alert, when anything throws. BuildFrom turns a local
 * path into a file Uri.
 */
namespace Garmero.Droid
{
    using Android.Content;
    using Android.Database;
    using Android.Net;
    using Android.Provider;
    using Android.Webkit;
    using Garmero.Core.Managers;
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Uri = Android.Net.Uri;

    public static class UriUtils
    {
        /// <summary>
        /// Returns null when no usable display name can be read; any failure raises an alert with
        /// the uri path and context and also returns null.
        /// </summary>
        public static string CopyTo(this Uri uri, Context context, string directory)
        {
            try
            {
                ContentResolver contentResolver = context.ContentResolver;
                string fileName = GetFileName(contentResolver, uri);
                if (string.IsNullOrWhiteSpace(fileName))
                    return null;

                // GetFileName keeps only the last segment of the display name, so a name such as
                // "a/b.pdf" lands directly in the directory as "b.pdf".
                var path = Path.Combine(directory, fileName);

                using (var input = contentResolver.OpenInputStream(uri))
                {
                    var tempFile = new JavaFile(path);
                    // Deleting the old file first means the copy replaces any earlier file of the
                    // same name.
                    if (tempFile.Exists())
                        tempFile.Delete();

                    using (var newFile = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
                    {
                        input.CopyTo(newFile);
                        return path;
                    }
                }
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, $"{nameof(UriUtils)}.{nameof(CopyTo)}", MobileAlertManager.ValidateParameters(uri?.Path, context));
                return null;
            }
        }

        public static async Task<string> CopyToAsync(this Uri uri, Context context, string directory)
        {
            try
            {
                ContentResolver contentResolver = context.ContentResolver;

                string fileName = GetFileName(contentResolver, uri);
                MobileAlertManager.TrackAction($"{nameof(UriUtils)}.{nameof(CopyToAsync)}", $"FileName: {fileName}");

                if (string.IsNullOrWhiteSpace(fileName))
                    return null;

                // The MIME lookup has its own catch, so a failure there is only logged and the
                // copy continues with the name unchanged.
                try
                {
                    MobileAlertManager.TrackAction($"{nameof(UriUtils)}.{nameof(CopyToAsync)}", $"{nameof(GetMimeType)}");

                    string mimeType = GetMimeType(contentResolver, uri);

                    MobileAlertManager.TrackAction($"{nameof(UriUtils)}.{nameof(CopyToAsync)}", $"{nameof(GetMimeType)} - {mimeType}");

                    // Example: a display name "scan" with provider type application/pdf gets the
                    // extension "pdf" and becomes "scan.pdf". A name that already contains a dot
                    // is left as it is.
                    if (!string.IsNullOrWhiteSpace(mimeType) && !fileName.Contains("."))
                    {
                        MobileAlertManager.TrackAction($"{nameof(UriUtils)}.{nameof(CopyToAsync)}", $"Name without extension, adding"); 

                        fileName += "." + mimeType.Replace(".", string.Empty);

                        MobileAlertManager.TrackAction($"{nameof(UriUtils)}.{nameof(CopyToAsync)}", $"Extension added: {fileName}"); 
                    }
                }
                catch (Exception ex)
                {
                    MobileAlertManager.TrackAction($"{nameof(UriUtils)}.{nameof(CopyToAsync)}", $"{nameof(GetMimeType)} - ex: {ex.Message}");
                }

                var path = Path.Combine(directory, fileName);

                MobileAlertManager.TrackAction($"{nameof(UriUtils)}.{nameof(CopyToAsync)}", $"FinalPath: {path}");

                await using (var input = contentResolver.OpenInputStream(uri))
                {
                    var tempFile = new JavaFile(path);
                    if (tempFile.Exists())
                        tempFile.Delete();

                    await using (var newFile = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
                    {
                        await input.CopyToAsync(newFile);

                        return path;
                    }
                }
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, $"{nameof(UriUtils)}.{nameof(CopyToAsync)}", MobileAlertManager.ValidateParameters(uri?.Path, context));
                return null;
            }
        }

        /// <summary>
        /// A null or empty path gives null instead of a Uri.
        /// </summary>
        public static Uri BuildFrom(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;

            return Uri.FromFile(new JavaFile(path));
        }

        /// <summary>
        /// Reads the DisplayName column of the first row and strips any directory part. A null
        /// cursor, or a name that is blank, "." or "..", yields null.
        /// </summary>
        private static string GetFileName(ContentResolver contentResolver, Uri uri)
        {
            using (ICursor cursor = contentResolver.Query(uri, null, null, null, null))
            {
                if (cursor == null)
                    return null;

                cursor.MoveToFirst();
                int nameIndex = cursor.GetColumnIndex(OpenableColumns.DisplayName);
                string fileName = Path.GetFileName(cursor.GetString(nameIndex));

                if (fileName == "." || fileName == "..")
                    return null;

                return string.IsNullOrWhiteSpace(fileName) ? null : fileName;
            }
        }

        private static string GetMimeType(ContentResolver contentResolver, Uri uri)
        {
            string extension;

            if (uri.Scheme.Equals(ContentResolver.SchemeContent))
            {
                extension = MimeTypeMap.Singleton.GetExtensionFromMimeType(contentResolver.GetType(uri));
            }
            else
            {
                extension = MimeTypeMap.GetFileExtensionFromUrl(Uri.FromFile(new JavaFile(uri.Path)).ToString());
            }

            return extension;
        }
    }
}
