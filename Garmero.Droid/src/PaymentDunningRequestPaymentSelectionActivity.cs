/*
 * Lists the payments that can be put into dunning page by page, filtered by a customer name
 * search, and lets the user pick one to start a request. Fetch loads the next page, using the
 * current item count as the offset. ResetAndFetch clears the list and bumps a generation counter,
 * so that replies to older fetches are dropped. The adapter's selection drives the advance button,
 * which hands the chosen payment to the selected-payment view.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningRequestPaymentSelectionActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 684;

        private PaymentAvailableForDunningListAdapter mListAdapter;
        private GarmeroButton mAdvanceButton;
        
        private PaymentAvailableForDunningModel mSelectedPayment;

        private LinearLayout mProgressBarLayout;
        private TextView mEmptyStateText;
        
        private GarmeroSkeletonView mSkeletonView;

        /// <summary>
        /// Stops page loads from overlapping. It is cleared at the end of each fetch and by
        /// ResetAndFetch.
        /// </summary>
        private bool mIsBusy;
        /// <summary>
        /// Incremented on every reset. A fetch that finds a different value after its await
        /// discards its response.
        /// </summary>
        private int mFetchGeneration;
        /// <summary>
        /// Taken from the last page's HasMore. Once it is false, Fetch only hides the progress bar.
        /// </summary>
        private bool mHasMore = true;
        private string mCustomerNameSearch = string.Empty;

        protected override int LayoutResource => Resource.Layout.fragment_payment_dunning_payment_selection;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.OpenFromTheLeft();
            this.SetToolbarTitle(Resource.String.payment_dunning_request_title);

            // Each search change replaces the name filter and restarts paging from an empty list.
            this.EnableSearch(Resource.String.payment_dunning_payment_search_hint, text =>
            {
                mCustomerNameSearch = text;
                this.ResetAndFetch();
            });

            mListAdapter = new PaymentAvailableForDunningListAdapter(true);
            // The adapter asks for more rows as the user scrolls, and the page load is queued on
            // the main thread.
            mListAdapter.OnFetchRequired += () => GarmeroMainThread.InvokeOnMainThreadAsync(this.Fetch);
            mListAdapter.OnPaymentSelected += this.OnPaymentSelected;
            
            var recyclerView = FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recyclerView);
            recyclerView.SetAdapter(mListAdapter);
            
            ListUtils.SetUpDefault(recyclerView, this);
            
            mSkeletonView = FindViewById<GarmeroSkeletonView>(Resource.Id.skeleton_view);
            mSkeletonView.OnTryAgainAction = this.ResetAndFetch;

            mEmptyStateText = FindViewById<TextView>(Resource.Id.emptyStateText);
            mProgressBarLayout = FindViewById<LinearLayout>(Resource.Id.progressBarLayout);
            
            mAdvanceButton = FindViewById<GarmeroButton>(Resource.Id.advance_button);
            // The button stays hidden until a page with rows arrives, and disabled until a payment
            // is selected.
            mAdvanceButton.SetParentVisible(false);
            mAdvanceButton.SetDisabledWithAlpha();
            mAdvanceButton.OnClick = () =>
            {
                if (mSelectedPayment.IsNull())
                {
                    GarmeroSnackbar.Build(this)
                        .WithText("Selecione uma cobrança.")
                        .Show(true);
                    return;
                }
                
                PaymentDunningTracker.OnPaymentSelected(mSelectedPayment);
                
                // Every request started from this screen uses one dunning type: PaymentDunningType has
                // no receivables-anticipation member, so it is the credit bureau, the one type the
                // request steps handle (PaymentDunningService).
                PaymentDunningRequestSelectedPaymentViewActivity.Start(this, mSelectedPayment, PaymentDunningType.CREDIT_BUREAU);
            };
            
            this.SetBottomReachedListener(recyclerView);
            
            GarmeroMainThread.InvokeOnMainThreadAsync(this.Fetch);
        }

        /// <summary>
        /// Both lambdas share the local isOnBottom. Reaching the bottom gives the list's parent a
        /// bottom margin equal to one item layout's height in dp. Leaving the bottom sets the
        /// margin back to 0, and so does new data arriving while at the bottom, since the list then
        /// grows past the old end.
        /// </summary>
        private void SetBottomReachedListener(AndroidX.RecyclerView.Widget.RecyclerView recyclerView)
        {
            bool isOnBottom = false;
            
            recyclerView.SetOnBottomReachAction(reached =>
            {
                isOnBottom = reached;
                
                var marginInDp = 0;
                if (reached)
                    marginInDp = (int)this.FindViewById(Resource.Id.payment_available_item_layout).Height.PxToDp();
                
                recyclerView.GetParentView().SetMarginBottomInDp(marginInDp);
            });

            mListAdapter.OnNewDataAdded += () =>
            {
                if (isOnBottom == false)
                    return;

                isOnBottom = false;
                recyclerView.GetParentView().SetMarginBottomInDp(0);
            };
        }

        private void OnPaymentSelected(PaymentAvailableForDunningModel availableForDunningModel)
        {
            mSelectedPayment = availableForDunningModel;
            
            if (mSelectedPayment == null)
            {
                mAdvanceButton.SetDisabledWithAlpha();
                return;
            }
            
            mAdvanceButton.SetEnabledWithAlpha();
        }

        /// <summary>
        /// Clearing mIsBusy here lets the new fetch start even while an older one is still awaited.
        /// That older fetch then sees the changed generation and returns without touching the list.
        /// </summary>
        private void ResetAndFetch()
        {
            mHasMore = true;
            mFetchGeneration++;
            mIsBusy = false;
            mListAdapter.Clear();
            
            mAdvanceButton.SetParentVisible(false);
            mEmptyStateText.SetVisible(false);
            mProgressBarLayout.SetVisible(false);
            
            mSkeletonView.StartLoading();
            
            GarmeroMainThread.InvokeOnMainThreadAsync(this.Fetch);
        }

        private async Task Fetch()
        {
            if (!mHasMore || mIsBusy)
            {
                if (!mHasMore)
                    mProgressBarLayout.SetVisible(false);
                
                return;
            }

            // The small progress bar is for later pages only; the skeleton view covers the first
            // load.
            if (mListAdapter.IsEmpty == false)
                mProgressBarLayout.SetVisible(true);

            mIsBusy = true;
            var generation = mFetchGeneration;

            var apiGenericRequest = await ApiPaymentDunningActions.ListPaymentsAvailableForDunning(
                mListAdapter.ItemCount,
                Global.pageSize,
                mCustomerNameSearch
            );

            // Example: a search moves the generation from 3 to 4 while the old query's first page
            // is loading. The old reply sees 3 != 4 and is ignored, leaving mIsBusy and the list
            // to the new fetch.
            if (generation != mFetchGeneration)
                return;
            
            // On success the page is appended and HasMore recorded. An adapter that is still empty
            // afterwards shows the empty-state text and hides the button.
            if (mSkeletonView.GetRequestResponse(apiGenericRequest))
            {
                var responseList = ObjectUtils.Cast<ObjectListModel<PaymentAvailableForDunningModel>>(apiGenericRequest.ResponseList);
                mHasMore = responseList.HasMore;
                mListAdapter.AddRange(responseList.Data);

                if (mListAdapter.IsEmpty)
                {
                    mEmptyStateText.SetVisible(true);
                    mAdvanceButton.SetParentVisible(false);
                }
                else
                {
                    mEmptyStateText.SetVisible(false);
                    mAdvanceButton.SetParentVisible(true);
                }       
            }
            else if (mSkeletonView.HasNetworkProblem == false)
            {
                // Network problems are left to the skeleton view. Other failures go to
                // ResponseValidator with a retry callback that clears the busy flag and fetches
                // again.
                ResponseValidator.Validate(apiGenericRequest.GarmeroRequest, async () =>
                {
                    mIsBusy = false;
                    await this.Fetch();
                });
            }
            
            mIsBusy = false;
            mProgressBarLayout.SetVisible(false);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// Base back handling runs before the right-side close.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Starts with no model; the request model is only created once a payment is chosen.
        /// </summary>
        public static void Start(Activity activity)
        {
            var intent = new Intent(activity, typeof(PaymentDunningRequestPaymentSelectionActivity));
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
