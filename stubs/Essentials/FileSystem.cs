// Stands in for Xamarin.Essentials.FileSystem: the cache folder lives under the temp directory.
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string CacheDirectory
        {
            get
            {
                var path = Path.Combine(Path.GetTempPath(), "garmero-cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
