/*
 * Classifies file paths and extensions as image, video or PDF by comparing the lower-cased
 * extension, without its period, against fixed lists. The path checks extract the extension with
 * Path.GetExtension, which returns only the text after the last period. The extension checks
 * accept the text with or without a leading period.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Garmero.Core
{
    public static class FileExtensionUtils
    {
        static readonly string[] IMAGES_EXTENSIONS = new string[] { "png", "jpg", "gif", "jpeg", "heic" };
        static readonly string[] VIDEO_EXTENSIONS = new string[] { "mp4" };
        const string PDF_EXTENSION = "pdf";

        /// <summary>
        /// Path.GetExtension returns ".jpg" for "a/b.jpg", and with includePeriod false the period
        /// is removed, giving "jpg". Null or empty results are returned as they are.
        /// </summary>
        public static string GetExtension(string path, bool includePeriod = true)
        {
            string extension = Path.GetExtension(path);

            if (string.IsNullOrEmpty(extension))
            {
                return extension;
            }

            if (!includePeriod)
            {
                return extension.Replace(".", string.Empty);
            }

            return extension;
        }

        public static bool IsPdfPath(string path)
        {
            return IsExtension(Path.GetExtension(path), new[] { PDF_EXTENSION });
        }

        public static bool IsImagePath(string path)
        {
            return IsExtension(Path.GetExtension(path), IMAGES_EXTENSIONS);
        }

        public static bool IsVideoPath(string path)
        {
            return IsExtension(Path.GetExtension(path), VIDEO_EXTENSIONS);
        }

        public static bool IsImage(this string extension)
        {
            return IsExtension(extension, IMAGES_EXTENSIONS);
        }

        public static bool IsVideo(string extension)
        {
            return IsExtension(extension, VIDEO_EXTENSIONS);
        }

        /// <summary>
        /// A null or empty extension never matches. Case is ignored only through ToLower, so "JPG"
        /// and ".Jpeg" match.
        /// </summary>
        private static bool IsExtension(string extension, IEnumerable<string> alternatives)
        {
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            extension = extension.Replace(".", string.Empty);
            return alternatives.Contains(extension.ToLower());
        }
    }
}
