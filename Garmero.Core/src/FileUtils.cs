/*
 * Helpers for naming, copying, deleting and sizing files. New names come from the current local
 * time shifted by a random number of seconds, and a GUID name is used when that path already
 * exists. CopyToAsync reports its steps and failures through MobileAlertManager and returns the
 * source path instead of throwing when the copy fails.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Garmero.Core.Managers;

namespace Garmero.Core
{
    public static class FileUtils
    {
        public static string BuildFileNameFromCurrentDateTime(string extension = null)
        {
            // Shifts the current time by RandomUtils.GetRandomNumber(1, 999) seconds and uses
            // periods rather than colons in the time part. No provider is passed, so the thread
            // culture applies.
            string fileName = DateFormat.GetDateWithTime().AddSeconds(RandomUtils.GetRandomNumber(1, 999)).ToString("dd-MM-yyyy HH.mm.ss");

            // "pdf" and ".pdf" both end the name with ".pdf"; a null extension gives the bare
            // time-stamp name.
            if (extension != null)
            {
                if (extension.StartsWith("."))
                {
                    return $"{fileName}{extension}";
                }

                return $"{fileName}.{extension}";
            }

            return fileName;
        }

        public static string BuildUniqueFileNameInPath(string path, string extension)
        {
            string fileName = BuildFileNameFromCurrentDateTime(extension);
            string fullFilePath = Path.Combine(path, fileName);

            // Only one fallback is tried: the GUID name is not checked again. Periods are removed
            // from the extension before one is added back.
            if (Exists(fullFilePath))
            {
                string extensionWithoutPeriod = extension.Replace(".", string.Empty);
                fileName = $"{Guid.NewGuid()}.{extensionWithoutPeriod}";
                return Path.Combine(path, fileName);
            }

            return fullFilePath;
        }

        public static bool Exists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Any exception from File.Delete is swallowed, so callers cannot tell whether the file was
        /// removed.
        /// </summary>
        public static void Delete(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch
            {
            }
        }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file does not exist.
        /// </summary>
        public static long GetSize(string path)
        {
            return new FileInfo(path).Length;
        }

        /// <summary>
        /// Replace each run of invalid chars with specific text, ignoring the extension file
        /// </summary>
        public static string ReplaceInvalidCharsFromFileName(string filename, string replaceText)
        {
            // Example: "my file (1).pdf" with "_" keeps ".pdf" and turns each run of characters
            // other than letters, digits and underscore into one "_", giving "my_file_1_.pdf".
            string extension = Path.GetExtension(filename) ?? string.Empty;
            string fileNameWithoutExtension = string.IsNullOrEmpty(extension) ? filename : filename.Replace(extension, string.Empty);
            return Regex.Replace(fileNameWithoutExtension, "[^a-zA-Z0-9_]+", replaceText, RegexOptions.Compiled) + extension;
        }

        public static async Task<string> CopyToAsync(string filePath, string destinationPath)
        {
            try
            {
                MobileAlertManager.TrackAction("FileUtils.CopyToAsync", $"{filePath} -> {destinationPath}\n {Exists(filePath)}");

                // When the destination is a directory, the source file name is appended so the
                // copy lands inside it.
                if (DirectoryUtils.IsDirectory(destinationPath))
                {
                    destinationPath = Path.Combine(destinationPath, Path.GetFileName(filePath));
                    MobileAlertManager.TrackAction("FileUtils.CopyToAsync", $"IsDirectory! New directory -> {destinationPath}");
                }

                // The source is opened read-only and other readers are allowed. FileMode.Create
                // overwrites an existing destination.
                using (Stream source = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (Stream destination = new FileStream(destinationPath, FileMode.Create, FileAccess.ReadWrite))
                    {
                        await source.CopyToAsync(destination);
                    }
                }
            }
            catch (Exception e)
            {
                // Adds the source extension as context. If that lookup fails, its message is used
                // instead, so the alert is still sent.
                string extra = $"Extensão: ";
                try
                {
                    extra += FileExtensionUtils.GetExtension(filePath, true);
                }
                catch(Exception exc)
                {
                    extra += exc.Message;
                }

                MobileAlertManager.Alert(e, "FileUtils.CopyToAsync", extra);
                // On any failure the source path is returned instead of the destination path.
                return filePath;
            }

            return destinationPath;
        }
    }
}
