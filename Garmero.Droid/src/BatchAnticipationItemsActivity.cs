/*
 * Lists the items of a batch anticipation, either for viewing or for collecting documents. In
 * collecting mode only boleto items are listed; tapping one opens
 * BatchAnticipationDocumentRequestActivity, and its result replaces that item both in mBoletoItems
 * and in the adapter. The advance button requires every boleto item to have files, then merges the
 * updated boleto items into the model and opens BatchAnticipationSummaryActivity. In view-only
 * mode, opened from the summary screen, all items are listed and the info text and advance button
 * are hidden.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.LayoutParams;
using System;
using System.Collections.Generic;
using System.Linq;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Components.Attachment;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class BatchAnticipationItemsActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 463;

        private const string ONLY_VISUALIZATION_PARAM = "only_visualization";

        private bool mIsOnlyVisualization;

        private BatchAnticipationSearchResultModel mBatchAnticipationSearchResultModel;

        /// <summary>
        /// Working copy of the boleto items. Updates from the document screen land here and are
        /// merged into the model only on advance.
        /// </summary>
        private List<BatchAnticipationSearchResultItemModel> mBoletoItems;

        private BatchAnticipationItemAdapter mAdapter;

        /// <summary>
        /// The item waiting for a result from the document screen; it is cleared once that result
        /// is applied.
        /// </summary>
        private BatchAnticipationSearchResultItemModel mCurrentItem;

        private GarmeroButton mAdvanceButton;

        protected override int LayoutResource => Resource.Layout.activity_batch_anticipation_item;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.batch_anticipation);

            mBatchAnticipationSearchResultModel = IntentUtils.GetModel<BatchAnticipationSearchResultModel>(Intent);
            mBoletoItems = mBatchAnticipationSearchResultModel.GetOnlyBoletoItems();

            mIsOnlyVisualization = Intent.GetBooleanExtra(ONLY_VISUALIZATION_PARAM, false);

            ViewVisibilityUtils.SetVisible(View, Resource.Id.infoText, !mIsOnlyVisualization);
            ViewVisibilityUtils.SetVisible(View, Resource.Id.nextButton, !mIsOnlyVisualization);

            mAdvanceButton = FindViewById<GarmeroButton>(Resource.Id.nextButton);
            mAdvanceButton.OnClick = () =>
            {
                // Any boleto item without files blocks advancing and shows a message instead.
                if (mBoletoItems.Any(item => CollectionUtils.IsEmpty(item.Files)))
                {
                    var builder = MaterialDialogManager.Create(this);
                    builder.SetMessage("É necessário o envio de nota fiscal eletrônica ou contrato comercial para prosseguir.");
                    builder.SetPositiveButton(Resource.String.ok);
                }
                else
                {
                    // Removes every boleto item from the model and appends the updated copies, so
                    // boleto items end up after all the other items.
                    mBatchAnticipationSearchResultModel.Items.RemoveAll(item => item.BillingTypeEnum.IsBoleto());
                    mBatchAnticipationSearchResultModel.Items.AddRange(mBoletoItems);

                    BatchAnticipationSummaryActivity.Start(this, mBatchAnticipationSearchResultModel);
                }
            };

            var recyclerView = FindViewById<RecyclerView>(Resource.Id.anticipatedItemsList);
            recyclerView.SetUpDefault(this);
            mAdapter = new BatchAnticipationItemAdapter(mIsOnlyVisualization);
            if (mIsOnlyVisualization)
            {
                // In view-only mode rows are not clickable, and no click handler is attached.
                mAdapter.DisableClickEffectForViewType(0);
                mAdapter.SetData(mBatchAnticipationSearchResultModel.Items);
            }
            else
            {
                mAdapter.SetData(mBoletoItems);

                mAdapter.OnItemClicked += item =>
                {
                    mCurrentItem = item;
                    BatchAnticipationDocumentRequestActivity.Start(this, item);
                };

                // The list gets a 74 dp bottom margin once its end is reached, and 0 otherwise.
                recyclerView.SetOnBottomReachAction(reached => recyclerView.SetMarginBottomInDp(reached ? 74 : 0));
            }

            recyclerView.SetAdapter(mAdapter);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only an Ok result from the document screen is applied; any other result leaves the
            // item unchanged.
            if (requestCode == BatchAnticipationDocumentRequestActivity.REQUEST_CODE && resultCode == Result.Ok)
            {
                var batchAnticipationSearchResultItemModel = data.GetModel<BatchAnticipationSearchResultItemModel>();
                // Swaps the old item for the returned one in the working list and in the adapter
                // row, then forgets the pending item.
                mBoletoItems.Replace(mCurrentItem, batchAnticipationSearchResultItemModel);
                mAdapter.UpdateItem(mAdapter.GetIndex(mCurrentItem), batchAnticipationSearchResultItemModel);
                mCurrentItem = null;
            }
        }

        public static void Start(Activity activity, BatchAnticipationSearchResultModel batchAnticipationSearchResultModel, bool onlyVisualization)
        {
            var intent = new Intent(activity, typeof(BatchAnticipationItemsActivity));
            IntentUtils.PutModel(intent, batchAnticipationSearchResultModel);
            intent.PutExtra(ONLY_VISUALIZATION_PARAM, onlyVisualization);
            // Started for a result with REQUEST_CODE, so the caller can react when this screen
            // closes.
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
