/*
 * Configures a FullAttachmentAdapter for the documents of a dunning request. Existing documents
 * get a status label and colour from their StatusEnum, while a null entry stands for a newly
 * attached file that has no document model yet. Only these new entries can be deleted, and only
 * denied documents can be replaced, using the same file picker as for adding. The optional denial
 * reason passed to the second constructor is shown as the body of every item.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.Dialogs.BottomSheet;
using Xamarin.Essentials;

namespace Garmero.Droid
{
    public class PaymentDunningRequestDocumentAttachmentAdapter : FullAttachmentAdapter<PaymentDunningDocumentModel>
    {
        private readonly PaymentDunningDocumentDomainStatusAdapter mDocumentDomainStatusAdapter;
        private readonly Context mContext;
        /// <summary>
        /// Null when the two-argument constructor is used, in which case GetBody returns null for
        /// every item.
        /// </summary>
        private readonly string mDenialReason;

        public PaymentDunningRequestDocumentAttachmentAdapter(Context context, List<PaymentDunningDocumentModel> data)
            : base(data)
        {
            mDocumentDomainStatusAdapter = new PaymentDunningDocumentDomainStatusAdapter();
            mContext = context;
        }
        
        public PaymentDunningRequestDocumentAttachmentAdapter(Context context, List<PaymentDunningDocumentModel> data, string denialReason)
            : this(context, data)
        {
            mDenialReason = denialReason;
        }

        public override GarmeroFileModel GetGarmeroFileModel(PaymentDunningDocumentModel obj)
        {
            return obj.File;
        }

        public override string GetBody(PaymentDunningDocumentModel obj)
        {
            return mDenialReason;
        }

        public override string GetPreviewFileDownloadDestinationFolder()
        {
            return DirectoryManager.PaymentDunningDocumentsPreview;
        }

        public override string GetOriginalFileDownloadDestinationFolder()
        {
            return DirectoryManager.PaymentDunningDocuments;
        }

        /// <summary>
        /// A null item is a freshly attached file and gets a fixed label in a muted colour.
        /// Otherwise the translated status and its domain colour are used.
        /// </summary>
        public override (string, System.Drawing.Color) GetStatus(PaymentDunningDocumentModel obj)
        {
            if (obj == null)
                return ("Anexado", ColorUtils.BLACK_54.ToSystemColor());
            
            return (AndroidString.Translate(obj.StatusEnum), mDocumentDomainStatusAdapter.GetColor(obj.StatusEnum).ToSystemColor());
        }

        /// <summary>
        /// Denied documents get the warning stroke. Everything else, including null items, uses the
        /// neutral stroke.
        /// </summary>
        public override System.Drawing.Color GetStrokeColor(PaymentDunningDocumentModel obj)
        {
            if (obj.IsNull())
                return ColorUtils.BLACK_12.ToSystemColor();

            return obj.StatusEnum.isDenied() ? ColorUtils.WARNING.ToSystemColor() : ColorUtils.BLACK_12.ToSystemColor();
        }

        /// <summary>
        /// Deletion needs no confirmation and makes no server call; it is always accepted.
        /// </summary>
        public override async Task<bool> OnDeleteRequested(PaymentDunningDocumentModel obj)
        {
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Only unsaved entries (null models) can be removed. Documents already on the request
        /// cannot be.
        /// </summary>
        public override bool CanDelete(PaymentDunningDocumentModel obj)
        {
            return obj == null;
        }

        public override bool CanBeOpened(PaymentDunningDocumentModel obj)
        {
            return true;
        }

        public override bool CanBeReplaced(PaymentDunningDocumentModel obj)
        {
            return obj.IsNotNull() && obj.StatusEnum.isDenied();
        }

        public override string GetReplaceOptionTitle()
        {
            return "Enviar novo documento";
        }

        /// <summary>
        /// Replacement ignores the current document and simply lets the user pick one new file.
        /// </summary>
        public override Task<string> Replace(PaymentDunningDocumentModel currentObj)
        {
            return PickFile();
        }

        /// <summary>
        /// Both pickers are created with the UPLOAD_DOCUMENTS_FILES permission and offer every
        /// source. PickFiles returns several files, while PickFile returns one.
        /// </summary>
        public override Task<List<string>> PickFiles()
        {
            var dialog = new FilePickerDialog(mContext, ActionPermission.UPLOAD_DOCUMENTS_FILES);
            return dialog.PickMany(FilePickerDialog.AllSources);
        }

        public override Task<string> PickFile()
        {
            var dialog = new FilePickerDialog(mContext, ActionPermission.UPLOAD_DOCUMENTS_FILES);
            return dialog.PickSingle(FilePickerDialog.AllSources);
        }
    }
}
