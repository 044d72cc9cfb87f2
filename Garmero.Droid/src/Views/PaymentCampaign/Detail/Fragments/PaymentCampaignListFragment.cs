/*
 * Shows a paged, searchable and filterable list of payment campaigns and keeps it in step with the
 * server. Pages come from ApiCampaignActions.List. The adapter's current item count is the offset,
 * and mFilterMap holds the query values. Every full reload goes through ResetAndFetch, whoever
 * triggers it: first posting, swipe refresh, the skeleton's retry, search, applying a filter, or
 * an action finished by PaymentCampaignHelper. The adapter's OnFetchRequired asks Fetch for the
 * next page. mIsBusy stops two page loads from overlapping, and mHasMore stops paging after the
 * last page. mFetchVersion lets a reload drop answers from loads it replaced.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Garmero.Core;
using Garmero.Core.Models.PaymentCampaign;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.PaymentCampaign.Detail.Activities;
using Clans.Fab;

namespace Garmero.Droid.Views.PaymentCampaign.Detail.Fragments
{
    public class PaymentCampaignListFragment : BaseFragment
    {
        protected override int LayoutResource => Resource.Layout.paymentCampaignListFragment;

        /// <summary>
        /// Starts true so the first Fetch is allowed. After that each page's HasMore sets it, and
        /// ResetAndFetch sets it back to true.
        /// </summary>
        private bool mHasMore = true;
        private GarmeroFilter mGarmeroFilter;
        /// <summary>
        /// Query values shared by every load. Search writes "name", the filter panel writes its own
        /// keys, and a filter reset keeps only "name".
        /// </summary>
        private readonly Map mFilterMap = new Map();
        private List.Adapters.PaymentCampaignListFilterAdapter mListFilterAdapter;
        private List.Adapters.PaymentCampaignListAdapter mPaymentCampaignListAdapter;
        private RecyclerView mRecyclerView;
        private TextView mNoCampaignsFoundText;
        private ProgressBar mProgressBar;
        private FloatingActionMenu mFabMenu;
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private GarmeroSkeletonView mSkeletonView;
        private PaymentCampaignHelper mPaymentCampaignHelper;
        private bool mIsBusy;
        /// <summary>
        /// Raised by each ResetAndFetch. Fetch reads it before awaiting and compares it afterwards
        /// to spot a stale response.
        /// </summary>
        private int mFetchVersion;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The helper runs the campaign actions. When one of them succeeds, its
            // OnUpdateNecessary callback reloads this list from the first page.
            mPaymentCampaignHelper = new PaymentCampaignHelper(Activity);
            mPaymentCampaignHelper.OnUpdateNecessary += async () =>
            {
                await ResetAndFetch();
            };

            mFabMenu = FabUtils.CreatePaymentCharge(Activity, view, AndroidString.Get(Resource.String.payment_link));

            mPaymentCampaignListAdapter = new List.Adapters.PaymentCampaignListAdapter(Activity, mPaymentCampaignHelper)
                { FirstItemMarginTop = 0 };

            mPaymentCampaignListAdapter.OnItemClicked += paymentCampaign =>
            {
                PaymentCampaignDetailActivity.Start(Activity, paymentCampaign);
            };
            mPaymentCampaignListAdapter.OnFetchRequired += () =>
            {
                // Runs on the main thread so the paging state is touched from one thread. Extra
                // requests do nothing while a page is loading or after the last page.
                GarmeroMainThread.InvokeOnMainThreadAsync(Fetch);
            };

            mRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.payment_campaign_list_recycler_view);
            
            mRecyclerView.SetAdapter(mPaymentCampaignListAdapter);
            
            ListUtils.SetUpDefault(mRecyclerView, Activity);
            ListUtils.SetOnBottomReachAction(mRecyclerView, reached =>
            {
                ViewVisibilityUtils.SetVisible(mFabMenu, !reached);
            });

            mSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.fragment_payment_campaign_list_swipe_refresh);
            mSwipeRefreshLayout.Refresh += (sender, args) =>
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(ResetAndFetch);
            };
            mSwipeRefreshLayout.SetColorSchemeColors((int)ColorUtils.PRIMARY);

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.fragment_payment_campaign_list_progress_bar);

            mNoCampaignsFoundText = view.FindViewById<TextView>(Resource.Id.no_campaigns_found_text);

            mSkeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.skeletonView);
            mSkeletonView.OnTryAgainAction = async () => await ResetAndFetch();

            // A new search term replaces "name" in the map and restarts paging at offset zero.
            EnableSearch(Resource.String.search_by_title, async obj =>
            {
                mFilterMap.SetValue("name", obj);
                await ResetAndFetch();
            });

            mGarmeroFilter = view.FindViewById<GarmeroFilter>(Resource.Id.payment_campaign_garmeroFilter);

            mListFilterAdapter = new List.Adapters.PaymentCampaignListFilterAdapter(mGarmeroFilter);
            mGarmeroFilter.SetAdapter(mListFilterAdapter);

            mGarmeroFilter.OnFilterOpen = () => ViewVisibilityUtils.SetVisible(mFabMenu, false);
            mGarmeroFilter.OnFilterClose = () => ViewVisibilityUtils.SetVisible(mFabMenu, true);

            mListFilterAdapter.OnApplyFilter = async () =>
            {
                // Merges the panel's values into the map, which keeps the search term, then passes
                // the map to RemoveCaseNullValue with the "active" key before reloading.
                mFilterMap.Add(mListFilterAdapter.GetValues());
                mFilterMap.RemoveCaseNullValue("active");
                await ResetAndFetch();
            };

            mListFilterAdapter.OnResetFilter += () =>
            {
                // Only clears the stored filter values. No reload happens here, so the list keeps
                // its rows until the next load.
                mFilterMap.ClearAllExcept("name");
            };

            ShowToolbarFilterOption(mGarmeroFilter);
        }

        public override void OnPosted()
        {
            base.OnPosted();

            GarmeroMainThread.InvokeOnMainThreadAsync(ResetAndFetch);
        }

        private async Task ResetAndFetch()
        {
            // A newer load supersedes any request still in flight.
            mFetchVersion++;
            // Clearing mIsBusy lets the new Fetch start even while an older request is still
            // awaited. Clearing the adapter makes ItemCount zero, so the first page is requested
            // at offset 0.
            mIsBusy = false;
            mSkeletonView.StartLoading();
            mPaymentCampaignListAdapter.Clear();
            mHasMore = true;
            await Fetch();
        }

        private async Task Fetch()
        {
            // Skips the load while another page is loading, after the last page, or when the
            // fragment is not added. Only the last-page case hides the progress bar.
            if (!mHasMore || mIsBusy || !IsAdded)
            {
                if (!mHasMore)
                {
                    ViewVisibilityUtils.SetVisible(mProgressBar, false);
                }
                return;
            }

            mIsBusy = true;
            var version = mFetchVersion;
            // The bottom progress bar is shown only for later pages. The first page relies on the
            // skeleton view started in ResetAndFetch.
            if (!mPaymentCampaignListAdapter.IsEmpty)
            {
                ViewVisibilityUtils.SetVisible(mProgressBar, true);
            }
            
            // The offset is the number of rows already shown. For example, two pages of 20 give
            // ItemCount 40, so the next request starts at 40.
            var request = await ApiCampaignActions.List(mPaymentCampaignListAdapter.ItemCount, Global.pageSize, mFilterMap);

            // A stale response returns without touching mIsBusy or the views, because the newer
            // load owns them.
            if (version != mFetchVersion)
            {
                return;
            }

            // When GetRequestResponse reports success, the page is appended and mHasMore is
            // updated. On failure the offset and mHasMore stay as they were, so a later Fetch asks
            // for the same page again.
            if (mSkeletonView.GetRequestResponse(request))
            {
                var listModel = request.ResponseList as ObjectListModel<PaymentCampaignDTO>;
                mPaymentCampaignListAdapter.AddRange(listModel.Data);
                mHasMore = listModel.HasMore;
            }
            else
            {
                GarmeroSnackbar.Show(Activity, request);
            }

            ViewVisibilityUtils.SetVisible(mProgressBar, false);
            mSwipeRefreshLayout.Refreshing = false;
            ViewVisibilityUtils.SetVisible(mNoCampaignsFoundText, mPaymentCampaignListAdapter.IsEmpty);

            mIsBusy = false;
        }

        /// <summary>
        /// Waits for the reload to finish before calling the base implementation.
        /// </summary>
        public override async void OnUpdateNecessary()
        {
            await ResetAndFetch();
            base.OnUpdateNecessary();
        }

        public override bool OnBackPressed()
        {
            // Closes the first open element, in order the adapter popup, the filter panel, then
            // the FAB menu, and returns false. It returns true only when none of them was open.
            if (mPaymentCampaignListAdapter != null)
            {
                if (mPaymentCampaignListAdapter.DismissPopup())
                {
                    return false;
                }
            }

            if (mGarmeroFilter != null && mGarmeroFilter.IsShowing())
            {
                mGarmeroFilter.Hide();
                return false;
            }

            if (mFabMenu != null && mFabMenu.IsOpened)
            {
                mFabMenu.Close(true);
                return false;
            }

            return true;
        }
    }
}
