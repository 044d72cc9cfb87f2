/*
 * Creates directories on demand and guesses whether a path names a directory. A failed create is
 * reported and still returns a usable path. IsDirectory checks the real file system when the path
 * exists, and otherwise treats a path with no extension as a directory.
 */
using System;
using System.IO;
using Garmero.Core.Managers;
using Xamarin.Essentials;

namespace Garmero.Core
{
    public static class DirectoryUtils
    {
        public static string CreateDirectoryIfNotExists(params string[] pathSegments)
        {
            try
            {
                string path = Path.Combine(pathSegments);

                if (Directory.Exists(path))
                {
                    return path;
                }

                // This also creates any missing parent directories.
                Directory.CreateDirectory(path);

                return path;
            }
            catch (Exception ex)
            {
                ex.Alert(
                    nameof(DirectoryManager) + "." + nameof(CreateDirectoryIfNotExists),
                    MobileAlertManager.ValidateParameters(Path.Combine(pathSegments)));

                // Callers get the app cache directory instead of the requested path. Writes then
                // succeed, but the files land in the cache directory.
                return FileSystem.CacheDirectory;
            }
        }

        public static bool IsDirectory(string path)
        {
            // Existing paths are answered from their real attributes rather than from their name.
            if (FileUtils.Exists(path))
            {
                var fileAttr = File.GetAttributes(path);
                return fileAttr.HasFlag(FileAttributes.Directory);
            }

            // let's say no extensions = is directory
            return string.IsNullOrEmpty(FileExtensionUtils.GetExtension(path, true));
        }
    }
}
