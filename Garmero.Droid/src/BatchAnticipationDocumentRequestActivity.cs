/*
 * Shows one batch search result item's customer, billing type, due date and value, and lets the
 * user attach files to it. The file adapter starts from the files the item already holds, so
 * reopening an item shows what was attached before. Confirming copies the adapter's files into the
 * item and returns the whole item as the OK result to the screen that called Start.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Droid.Components.Attachment;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class BatchAnticipationDocumentRequestActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code under which the search list receives the item with its attached files.
        /// </summary>
        public const int REQUEST_CODE = 841;

        protected override int LayoutResource => Resource.Layout.activity_batch_anticipation_document_request;

        private BatchAnticipationSearchResultItemModel mBatchAnticipationSearchResultItemModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.batch_anticipation_detail_receivable_title);

            // The item is the one Start placed in the intent with PutModel.
            mBatchAnticipationSearchResultItemModel = Intent.GetModel<BatchAnticipationSearchResultItemModel>();

            GarmeroDisplayText.Set(View, Resource.Id.textView_customerName, mBatchAnticipationSearchResultItemModel.CustomerAccountName);
            // The billing type is shown as its translated label, not as the raw enum name.
            GarmeroDisplayText.Set(View, Resource.Id.textView_billingType, Locales.Translate(mBatchAnticipationSearchResultItemModel.BillingTypeEnum));
            GarmeroDisplayText.Set(View, Resource.Id.textView_dueDate, mBatchAnticipationSearchResultItemModel.DueDateFormatted);
            GarmeroDisplayText.Set(View, Resource.Id.textView_value, ValueFormat.FormatWithCurrencySymbol(mBatchAnticipationSearchResultItemModel.Value));

            var buttonAdvance = FindViewById<GarmeroButton>(Resource.Id.button_advance);
            // Items that already carry files can be confirmed at once; otherwise at least one file
            // is required.
            buttonAdvance.SetEnabled(mBatchAnticipationSearchResultItemModel.Files.Any());

            var fileAdapter = new BatchAnticipationItemFileAdapter(this, mBatchAnticipationSearchResultItemModel.Files);

            var attachmentView = FindViewById<AttachmentView>(Resource.Id.attachment_view_documents);
            attachmentView.SetTitle("Nota fiscal eletrônica ou Contrato comercial");
            attachmentView.SetSubtitle("Toque aqui para selecionar o arquivo.");
            attachmentView.SetAdapter(fileAdapter);
            // The handler reads the adapter's current list on each change, so the button follows
            // both additions and removals.
            attachmentView.OnUpdateNecessary += () => { buttonAdvance.SetEnabled(fileAdapter.Files.Any()); };

            // The attached files are written back into the item, which returns as the OK result
            // before the screen closes, so the caller gets the updated model rather than the
            // original.
            buttonAdvance.OnClick = () =>
            {
                mBatchAnticipationSearchResultItemModel.Files = fileAdapter.Files;
                ActivityUtils.SetResultOk(this, BundleUtils.CreateModel(mBatchAnticipationSearchResultItemModel));
                // Leaving through OnBackPressed gives the same right-slide close that the back and
                // home buttons use.
                OnBackPressed();
            };
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // The home button routes through OnBackPressed, so both exits close the same way and
            // leave any result already set.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// The caller should expect REQUEST_CODE in its activity result and read the updated item
        /// from the returned bundle.
        /// </summary>
        public static void Start(Activity activity, BatchAnticipationSearchResultItemModel searchResultItemModel)
        {
            var intent = new Intent(activity, typeof(BatchAnticipationDocumentRequestActivity));
            intent.PutModel(searchResultItemModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
