using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Opens the app's own camera screens for a document: photos of the document, or the video in
    /// which the user reads a phrase.
    /// </summary>
    public static class DocumentHelper
    {
        /// <summary>
        /// Returns the photos taken (null when none) and whether the picker may close; it stays
        /// open when the camera permission is refused.
        /// </summary>
        public static async Task<(List<string>, bool)> TakePicture(DocumentModel documentModel, ActionPermission actionPermission, bool singlePicture)
        {
            var hasPermission = await AndroidUtils.RequestPermission(actionPermission, AppPermissionMethods.CameraPicturePermissions());
            if (!hasPermission)
            {
                return (null, false);
            }

            // An identification document is photographed front and back.
            var documentType = documentModel.IsIdentification ? DocumentType.RG_CNH : DocumentType.OTHERS;
            var pictureFiles = await DocumentCameraActivity.TakePicture(documentType);

            if (pictureFiles == null || pictureFiles.Count == 0)
            {
                return (null, true);
            }

            return (singlePicture ? pictureFiles.Take(1).ToList() : pictureFiles, true);
        }

        /// <summary>
        /// onRecordFinished gets the chosen video's path, or null when the screen closes without
        /// one.
        /// </summary>
        public static void RecordVideo(string phrase, Action<string> onRecordFinished)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var videoActivity = await ActivityUtils.StartActivity<DocumentVideoActivity>(BundleUtils.Create("phrase", phrase));

                var videoChosen = false;
                videoActivity.mOnVideoChoice = path =>
                {
                    videoChosen = true;
                    onRecordFinished?.Invoke(path);
                };
                videoActivity.mOnFinish = () =>
                {
                    if (!videoChosen) onRecordFinished?.Invoke(null);
                };
            });
        }
    }
}
