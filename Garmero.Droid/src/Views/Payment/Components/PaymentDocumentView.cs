using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Dialogs.BottomSheet;
using Garmero.Droid.Utils.Views;
using Newtonsoft.Json;

namespace Garmero.Droid.Views.Payment.Components
{
    /// <summary>
    /// Documents section of the charge screen: lists the files attached to the charge (each can be
    /// locked until payment or removed), adds new ones through the file picker and the document
    /// edit screen, and opens that screen to rename the existing ones. The host activity reloads
    /// the section when the edit screen returns.
    /// </summary>
    public class PaymentDocumentView : LinearLayout
    {
        private readonly LinearLayout mDocumentsLayout;
        private readonly TextView mEmptyText;
        private readonly View mAddButton;
        private readonly View mEditButton;

        private PaymentModel mPaymentModel;
        private List<PaymentDocumentModel> mDocuments = new List<PaymentDocumentModel>();

        public PaymentDocumentView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;

            var view = Inflate(context, Resource.Layout.payment_document_view, this);
            mDocumentsLayout = view.FindViewById<LinearLayout>(Resource.Id.payment_document_view_documents);
            mEmptyText = view.FindViewById<TextView>(Resource.Id.payment_document_view_empty_text);
            mAddButton = view.FindViewById(Resource.Id.payment_document_view_add_button);
            mEditButton = view.FindViewById(Resource.Id.payment_document_view_edit_button);

            mAddButton.Click += async (sender, e) => await AddDocuments();
            mEditButton.Click += (sender, e) => EditDocuments();
        }

        /// <summary>
        /// Loads the charge's documents and rebuilds the list. A failed load keeps the section
        /// hidden.
        /// </summary>
        public async Task SetPaymentAndFill(PaymentModel paymentModel)
        {
            mPaymentModel = paymentModel;

            var response = await ApiPaymentDocumentActions.List(paymentModel.Id);
            if (!response.ResponseRequest)
            {
                ViewVisibilityUtils.SetVisible(this, false);
                return;
            }

            mDocuments = ((ObjectListModel<PaymentDocumentModel>)response.ResponseList)?.Data ?? new List<PaymentDocumentModel>();

            ViewVisibilityUtils.SetVisible(this, true);
            Fill();
        }

        private void Fill()
        {
            mDocumentsLayout.RemoveAllViews();

            foreach (var document in mDocuments)
            {
                // Each row sits in its own wrapper, which the row removes when it is deleted.
                var wrapper = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                var item = new PaymentDocumentItem(Context, document, wrapper);
                item.OnFileRemoved = () =>
                {
                    mDocuments.Remove(document);
                    UpdateState();
                };

                wrapper.AddView(item);
                mDocumentsLayout.AddView(wrapper);
            }

            UpdateState();
        }

        private void UpdateState()
        {
            bool canEdit = mPaymentModel != null && !mPaymentModel.Deleted;

            ViewVisibilityUtils.SetVisible(mEmptyText, mDocuments.Count == 0);
            ViewVisibilityUtils.SetVisible(mAddButton, canEdit);
            ViewVisibilityUtils.SetVisible(mEditButton, canEdit && mDocuments.Count > 0);
        }

        private async Task AddDocuments()
        {
            if (!(Context is global::Android.App.Activity activity) || mPaymentModel == null) return;

            var paths = await new FilePickerDialog(activity, ActionPermission.UPLOAD_DOCUMENTS).PickMany(FilePickerDialog.AllSources);
            if (paths == null || paths.Count == 0) return;

            var intent = new Intent(activity, typeof(PaymentDocumentEditActivity));
            intent.PutExtra("urls", JsonConvert.SerializeObject(paths));
            intent.PutExtra("paymentId", mPaymentModel.Id);
            activity.StartActivityForResult(intent, 0);
        }

        private void EditDocuments()
        {
            if (!(Context is global::Android.App.Activity activity) || mPaymentModel == null) return;

            var intent = new Intent(activity, typeof(PaymentDocumentEditActivity));
            intent.PutExtra("paymentDocuments", JsonConvert.SerializeObject(mDocuments));
            intent.PutExtra("paymentId", mPaymentModel.Id);
            activity.StartActivityForResult(intent, 0);
        }
    }
}
