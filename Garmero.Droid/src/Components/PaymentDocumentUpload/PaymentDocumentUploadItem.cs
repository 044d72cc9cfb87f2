using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Components.PaymentDocumentUpload
{
    /// <summary>
    /// One document on the upload screen. It starts sending itself once it is laid out: a new file
    /// is sent with its name, type and availability to the charge's documents; an existing one only
    /// has those fields updated. The outcome is reported through the callbacks, completed or
    /// failed first and then finished. Cancelling drops the item and ignores any late answer.
    /// </summary>
    public class PaymentDocumentUploadItem : LinearLayout
    {
        private readonly TextView mNameText;
        private readonly TextView mStatusText;
        private readonly ProgressBar mProgressBar;
        private readonly View mCancelButton;
        private readonly View mTryAgainButton;
        private readonly View mEditButton;

        private bool mCancelled;
        private int mUploadAttempt;

        public PaymentDocumentModel PaymentDocumentModel { get; }
        internal PaymentDocumentUploadGroup Group { get; set; }

        public Action OnUploadCompleted { get; set; }
        public Action<string, string> OnUploadFailed { get; set; }
        public Action OnUploadFinished { get; set; }
        public Action OnUploadCancelled { get; set; }
        public Action OnUploadTryAgain { get; set; }
        /// <summary>
        /// Receives the local path of the file, so the edit screen can focus its name.
        /// </summary>
        public Action<string> OnRequestEdit { get; set; }

        public bool CanUploadAgain
        {
            set => ViewVisibilityUtils.SetVisible(mTryAgainButton, value);
        }

        public PaymentDocumentUploadItem(PaymentDocumentUploadActivity activity, PaymentDocumentModel paymentDocumentModel) : base(activity)
        {
            PaymentDocumentModel = paymentDocumentModel;
            Orientation = Orientation.Vertical;

            var view = Inflate(activity, Resource.Layout.payment_document_upload_item, this);
            mNameText = view.FindViewById<TextView>(Resource.Id.payment_document_upload_item_name);
            mStatusText = view.FindViewById<TextView>(Resource.Id.payment_document_upload_item_status);
            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.payment_document_upload_item_progress);
            mCancelButton = view.FindViewById(Resource.Id.payment_document_upload_item_cancel);
            mTryAgainButton = view.FindViewById(Resource.Id.payment_document_upload_item_try_again);
            mEditButton = view.FindViewById(Resource.Id.payment_document_upload_item_edit);

            mNameText.Text = paymentDocumentModel.FullName;

            mCancelButton.Click += (sender, e) => CancelUpload(true);
            mTryAgainButton.Click += (sender, e) =>
            {
                OnUploadTryAgain?.Invoke();
                StartUpload();
            };
            mEditButton.Click += (sender, e) => OnRequestEdit?.Invoke(PaymentDocumentModel.Directory);

            CanUploadAgain = false;
            ViewVisibilityUtils.SetVisible(mEditButton, false);

            // Posted so the screen has set the callbacks before the first answer can arrive.
            Post(StartUpload);
        }

        private async void StartUpload()
        {
            if (mCancelled) return;

            int attempt = ++mUploadAttempt;
            PaymentDocumentModel.Status = StatusEnum.UPLOADING;
            ShowState("Enviando...", uploading: true);

            ApiGenericRequest response = PaymentDocumentModel.IsNew
                ? await Upload(PaymentDocumentModel)
                : await ApiPaymentDocumentActions.Update(PaymentDocumentModel);

            // A cancelled item or a superseded attempt ignores the answer.
            if (mCancelled || attempt != mUploadAttempt) return;

            if (response.ResponseRequest)
            {
                if (response.ResponsePost is PaymentDocumentModel saved && !string.IsNullOrEmpty(saved.Id))
                {
                    PaymentDocumentModel.Id = saved.Id;
                }

                ShowState("Enviado", uploading: false);
                OnUploadCompleted?.Invoke();
            }
            else
            {
                ShowState(response.ErrorMessage, uploading: false);
                ViewVisibilityUtils.SetVisible(mEditButton, response.ErrorCode == "alreadyExists.file");
                OnUploadFailed?.Invoke(response.ErrorCode, response.ErrorMessage);
            }

            OnUploadFinished?.Invoke();
        }

        private static async System.Threading.Tasks.Task<ApiGenericRequest> Upload(PaymentDocumentModel document)
        {
            var request = new ApiGenericRequest(ApiUrl.apiPaymentDocument) { TimeOut = 60000 };

            var parameters = new Dictionary<string, RequestTypeAndValue>
            {
                { "paymentId", new RequestTypeAndValue(ValueTypeEnum.PARAMETER, document.PaymentId) },
                { "name", new RequestTypeAndValue(ValueTypeEnum.PARAMETER, document.FullName) },
                { "type", new RequestTypeAndValue(ValueTypeEnum.PARAMETER, document.Type) },
                { "availableAfterPayment", new RequestTypeAndValue(ValueTypeEnum.PARAMETER, document.AvailableAfterPayment.ToString()) },
                { "file", new RequestTypeAndValue(ValueTypeEnum.FILE, document.Directory) }
            };

            await request.Post<PaymentDocumentModel>(parameters);

            return request;
        }

        /// <summary>
        /// Takes the item off the screen. notify is false when the screen cancels every pending
        /// upload itself before closing.
        /// </summary>
        public void CancelUpload(bool notify)
        {
            mCancelled = true;
            PaymentDocumentModel.Status = StatusEnum.CANCELLED;

            if (Group != null)
            {
                Group.RemoveItem(this);
            }
            else if (Parent is ViewGroup parent)
            {
                parent.RemoveView(this);
            }

            if (notify)
            {
                OnUploadCancelled?.Invoke();
                OnUploadFinished?.Invoke();
            }
        }

        private void ShowState(string status, bool uploading)
        {
            mStatusText.Text = status;
            ViewVisibilityUtils.SetVisible(mProgressBar, uploading);
            ViewVisibilityUtils.SetVisible(mCancelButton, uploading);
        }
    }
}
