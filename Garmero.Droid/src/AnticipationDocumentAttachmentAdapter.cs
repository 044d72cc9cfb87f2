/*
 * Provides a SimpleAttachmentAdapter for AnticipationDocumentModel items. Each model is turned
 * into a GarmeroFileModel for preview and download, and both go to the anticipation document
 * folders of DirectoryManager. Every row shows the same fixed status text and colours. New files
 * come from MediaPickerManager, using the Context kept at construction.
 */
using Android.Content;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Managers.Medias;
using Garmero.Droid.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Garmero.Droid
{
    public class AnticipationDocumentAttachmentAdapter : SimpleAttachmentAdapter<AnticipationDocumentModel>
    {
        /// <summary>
        /// Kept only so PickFiles can hand it to MediaPickerManager.
        /// </summary>
        private readonly Context mContext;

        public AnticipationDocumentAttachmentAdapter(Context context, List<AnticipationDocumentModel> itemModels)
            : base(itemModels)
        {
            mContext = context;
        }

        public AnticipationDocumentAttachmentAdapter(Context context)
            : this(context, new List<AnticipationDocumentModel>()) { }

        /// <summary>
        /// Copies just the URL, preview URL and original name that the base adapter needs to fetch
        /// and label the file. No other field of the model is carried over.
        /// </summary>
        public override GarmeroFileModel GetGarmeroFileModel(AnticipationDocumentModel obj)
        {
            return new GarmeroFileModel
            {
                DownloadUrl = obj.FileUrl,
                PreviewUrl = obj.PreviewUrl,
                OriginalName = obj.OriginalName
            };
        }

        public override string GetPreviewFileDownloadDestinationFolder()
        {
            return DirectoryManager.AnticipationDocumentsPreview;
        }

        public override string GetOriginalFileDownloadDestinationFolder()
        {
            return DirectoryManager.AnticipationDocuments;
        }

        protected override (string, System.Drawing.Color) GetStatus()
        {
            return ("Anexado", ColorUtils.BLACK_54.ToSystemColor());
        }

        protected override System.Drawing.Color GetStrokeColor()
        {
            return ColorUtils.BLACK_12.ToSystemColor();
        }

        public override bool CanDelete(AnticipationDocumentModel obj)
        {
            return obj is null;
        }

        public override bool CanBeOpened(AnticipationDocumentModel obj)
        {
            return true;
        }

        /// <summary>
        /// Several files are picked through MediaPickerManager under the UPLOAD_DOCUMENTS
        /// permission, and only their paths are returned.
        /// </summary>
        public override async Task<List<string>> PickFiles()
        {
            return (await MediaPickerManager.PickFiles(mContext, ActionPermission.UPLOAD_DOCUMENTS)).Paths;
        }

        /// <summary>
        /// Single-file picking is not supported, so callers must use PickFiles instead.
        /// </summary>
        public override Task<string> PickFile()
        {
            throw new NotSupportedException();
        }
    }
}
