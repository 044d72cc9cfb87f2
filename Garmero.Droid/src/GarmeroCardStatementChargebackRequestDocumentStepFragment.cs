using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Garmero.Droid.Components.Attachment;

namespace Garmero.Droid
{
    /// <summary>
    /// Last step of the chargeback report, shown only when the purchase accepts documents: the
    /// user attaches files, which are uploaded as they are added.
    /// </summary>
    public class GarmeroCardStatementChargebackRequestDocumentStepFragment : BaseFragment
    {
        private GarmeroCardStatementChargebackRequestDocumentAdapter mAdapter;

        protected override int LayoutResource => Resource.Layout.garmero_card_statement_chargeback_request_document_step_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mAdapter = new GarmeroCardStatementChargebackRequestDocumentAdapter(Activity);

            var attachmentView = FindViewById<AttachmentView>(Resource.Id.attachment_view);
            attachmentView.SetTitle("Documentos");
            attachmentView.SetSubtitle("Toque aqui para adicionar comprovantes.");
            attachmentView.SetAdapter(mAdapter);
        }

        /// <summary>
        /// Ids of the files already uploaded; empty before the step is shown.
        /// </summary>
        public List<string> GetDocumentIds()
        {
            if (mAdapter == null) return new List<string>();

            return mAdapter.Files.Select(garmeroFile => garmeroFile.PublicId).ToList();
        }
    }
}
