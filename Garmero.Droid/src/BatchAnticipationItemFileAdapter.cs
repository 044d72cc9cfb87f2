/*
 * Provides an attachment adapter for items that are already GarmeroFileModel values, so mapping
 * returns each one unchanged. Files download to the anticipation document folders, and rows show a
 * fixed status and stroke colour. Several files can be picked through MediaPickerManager, using
 * the stored Context.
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
    public class BatchAnticipationItemFileAdapter : SimpleAttachmentAdapter<GarmeroFileModel>
    {
        private readonly Context mContext;

        public BatchAnticipationItemFileAdapter(Context context, List<GarmeroFileModel> itemModels)
            : base(itemModels)
        {
            mContext = context;
        }

        /// <summary>
        /// The item already has the shape the base adapter needs, so it is returned unchanged.
        /// </summary>
        public override GarmeroFileModel GetGarmeroFileModel(GarmeroFileModel obj)
        {
            return obj;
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

        public override bool CanBeOpened(GarmeroFileModel obj)
        {
            return true;
        }

        public override async Task<List<string>> PickFiles()
        {
            return (await MediaPickerManager.PickFiles(mContext, ActionPermission.UPLOAD_DOCUMENTS)).Paths;
        }

        /// <summary>
        /// Single-file picking is not supported, so callers must use PickFiles.
        /// </summary>
        public override Task<string> PickFile()
        {
            throw new NotSupportedException();
        }
    }
}
