/*
 * Attachment adapter for documents added to a card statement chargeback request. It starts with an
 * empty list and uses each item as its own file model. Preview and original downloads both go to
 * the chargeback documents folder. Every item shows the "Adicionado" status with a light stroke
 * and can always be opened. Picking one or many files goes through a file picker dialog that
 * offers all sources under the upload-documents permission.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components;
using Garmero.Droid.Components.Dialogs.BottomSheet;
using Garmero.Droid.Utils.Views;
using Xamarin.Essentials;
using Color = Android.Graphics.Color;

namespace Garmero.Droid
{
    public class GarmeroCardStatementChargebackRequestDocumentAdapter : SimpleAttachmentAdapter<GarmeroFileModel>
    {
        private readonly Context mContext;

        /// <summary>
        /// The list starts empty; items are added later through the base adapter.
        /// </summary>
        public GarmeroCardStatementChargebackRequestDocumentAdapter(Context context) : base(new List<GarmeroFileModel>())
        {
            mContext = context;
        }

        /// <summary>
        /// Items are already file models, so they are returned unchanged.
        /// </summary>
        public override GarmeroFileModel GetGarmeroFileModel(GarmeroFileModel obj) => obj;

        public override string GetPreviewFileDownloadDestinationFolder() => DirectoryManager.GarmeroCardChargebackDocuments;

        public override string GetOriginalFileDownloadDestinationFolder() => DirectoryManager.GarmeroCardChargebackDocuments;

        protected override System.Drawing.Color GetStrokeColor() => ColorUtils.BLACK_12.ToSystemColor();

        protected override (string, System.Drawing.Color) GetStatus() => ("Adicionado", ColorUtils.BLACK_54.ToSystemColor());

        public override bool CanBeOpened(GarmeroFileModel obj) => true;

        /// <summary>
        /// A new picker dialog is created on each call, and its task is returned without being
        /// awaited here.
        /// </summary>
        public override Task<List<string>> PickFiles()
        {
            var filePicker = new FilePickerDialog(mContext, ActionPermission.UPLOAD_DOCUMENTS);
            return filePicker.PickMany(FilePickerDialog.AllSources);
        }

        public override Task<string> PickFile()
        {
            var filePicker = new FilePickerDialog(mContext, ActionPermission.UPLOAD_DOCUMENTS);
            return filePicker.PickSingle(FilePickerDialog.AllSources);
        }
    }
}
