/*
 * Exposes the app's working folders as properties rooted at the platform cache directory, each
 * creating its folder on read and returning the path. Nested properties build on their parents, so
 * reading a leaf such as PaymentCheckoutLogo also ensures Payment and the root exist. The helper
 * methods treat the Cache subfolder as the only area that files are moved into, deleted from or
 * wiped, and a wipe runs at most once per day according to a date kept in shared settings.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Garmero.Core.Managers
{
    public static class DirectoryManager
    {
        //Garmero folder, Cache folder
        public static string InternalGarmeroFolder => DirectoryUtils.CreateDirectoryIfNotExists(FileSystem.CacheDirectory);
        /// <summary>
        /// Holds transient files; ClearInternalCacheFolderIfNecessary deletes it recursively, and
        /// the next read of this property recreates it.
        /// </summary>
        public static string InternalGarmeroCacheFolder => DirectoryUtils.CreateDirectoryIfNotExists(InternalGarmeroFolder, "Cache");

        //Account
        public static string AccountDocuments => DirectoryUtils.CreateDirectoryIfNotExists(InternalGarmeroFolder, "Account", "Documents");
        public static string AccountDocumentsPreview => DirectoryUtils.CreateDirectoryIfNotExists(AccountDocuments, "Preview");
        
        //Payment
        public static string Payment => DirectoryUtils.CreateDirectoryIfNotExists(InternalGarmeroFolder, "Payment");
        public static string PaymentDocuments => DirectoryUtils.CreateDirectoryIfNotExists(Payment, "Documents");
        public static string PaymentCheckoutLogo => DirectoryUtils.CreateDirectoryIfNotExists(Payment, "Checkout", "Logo");
        
        //Payment Campaign
        public static string CampaignImages => DirectoryUtils.CreateDirectoryIfNotExists(InternalGarmeroFolder, "PaymentCampaign", "Images");
        
        //Anticipations
        public static string AnticipationDocuments => DirectoryUtils.CreateDirectoryIfNotExists(InternalGarmeroFolder, "Anticipation", "Documents");
        public static string AnticipationDocumentsPreview => DirectoryUtils.CreateDirectoryIfNotExists(AnticipationDocuments, "Preview");

        //PaymentDunning
        public static string PaymentDunningDocuments => DirectoryUtils.CreateDirectoryIfNotExists(InternalGarmeroFolder, "PaymentDunning", "Documents");
        public static string PaymentDunningDocumentsPreview => DirectoryUtils.CreateDirectoryIfNotExists(PaymentDunningDocuments, "Preview");
        
        //GarmeroCard
        public static string GarmeroCardChargebackDocuments => DirectoryUtils.CreateDirectoryIfNotExists(InternalGarmeroFolder, "GarmeroCard", "Documents");

        /// <summary>
        /// Deletes the file only when it exists and its path lies under the Cache folder; any other
        /// path is left untouched.
        /// </summary>
        public static void DeleteIfIsCachedFile(string path)
        {
            if (!FileUtils.Exists(path))
                return;

            if (!IsOnCacheDirectory(path))
                return;

            FileUtils.Delete(path);
        }

        /// <summary>
        /// Copies the file into the Cache folder and then deletes the source, returning the new
        /// location; a path already under Cache is returned unchanged.
        /// </summary>
        public static async Task<string> MoveFileToCacheFolder(string filePath)
        {
            if (IsOnCacheDirectory(filePath))
                return filePath;

            // Only the file name is kept, so two sources with the same name map to the same cache
            // path.
            var newPath = Path.Combine(InternalGarmeroCacheFolder, Path.GetFileName(filePath));

            var newFileLocation = await FileUtils.CopyToAsync(filePath, newPath);

            FileUtils.Delete(filePath);

            return newFileLocation;
        }

        public static bool IsOnCacheDirectory(string path)
        {
            // Plain string-prefix check against the Cache folder path, so a path must be written
            // in the same absolute form to match.
            return path.StartsWith(InternalGarmeroCacheFolder);
        }

        /// <summary>
        /// On the first call ever it only records the current time and returns, so the first wipe
        /// happens on a call at least a day later; after each successful wipe the one-day period
        /// starts again.
        /// </summary>
        public static void ClearInternalCacheFolderIfNecessary()
        {
            MobileAlertManager.TrackAction(nameof(DirectoryManager) + "." + nameof(ClearInternalCacheFolderIfNecessary), "");

            if (!AppSharedSettings.HasExecutePeriod("ClearInternalCache"))
            {
                AppSharedSettings.SetExecuteDateToNow("ClearInternalCache");
                return;
            }

            if (!AppSharedSettings.CanExecuteAfterPeriod("ClearInternalCache", TimeSpan.FromDays(1)))
                return;

            // If deletion throws, the exception is swallowed and the date is left unchanged, so a
            // later call tries again.
            try
            {
                MobileAlertManager.TrackAction(nameof(DirectoryManager) + "." + nameof(ClearInternalCacheFolderIfNecessary), "Vai deletar pasta");

                //Clear Cache
                Directory.Delete(InternalGarmeroCacheFolder, true);

                AppSharedSettings.SetExecuteDateToNow("ClearInternalCache");
            }
            catch { }
        }
    }
}
