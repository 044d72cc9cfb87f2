/*
 * Shows a paged, filterable list of payment dunnings. OnPosted starts the first Fetch, and later
 * pages load when the list adapter raises OnFetchRequired, using its item count as the offset.
 * Swipe-to-refresh, the skeleton's retry, applied filters, search, a cancel action and
 * OnUpdateNecessary all go through ResetAndFetch, which clears the list and bumps a generation
 * counter so that responses to the old query are dropped. mFiltersMap is the shared query state
 * sent with every request. Toolbar filters and search are enabled only once a page with items has
 * loaded.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Garmero.Core;
using Garmero.Droid.EmptyState;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.FloatingActionButton;
using System;
using Garmero.Droid.Views.Components;

namespace Garmero.Droid
{
    public class PaymentDunningFragment : BaseFragment
    {
        private GarmeroSkeletonView mSkeletonView;
        
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private RecyclerView mRecyclerView;
        private Android.Widget.ProgressBar mProgressBar;
        
        private PaymentDunningListAdapter mListAdapter;
        
        private GarmeroFilter mGarmeroFilter;
        private PaymentDunningFilterAdapter mPaymentDunningFilterAdapter;
        
        private EmptyStateContainerView mEmptyStateContainerView;
        private FloatingActionButton mRequestDunningFabButton;
        
        private Android.Widget.TextView mFilteredDunningsNotFoundText;
        
        /// <summary>
        /// Set from each response's HasMore. Once it is false, Fetch makes no more requests until
        /// ResetAndFetch sets it back to true.
        /// </summary>
        private bool mHasMore = true;
        /// <summary>
        /// Stops Fetch calls from overlapping, for example when the bottom-of-list trigger fires
        /// again while a page is still loading.
        /// </summary>
        private bool mIsBusy;
        /// <summary>
        /// Incremented by every reset. Fetch captures it before awaiting the request and drops the
        /// response if it has changed in the meantime.
        /// </summary>
        private int mFetchGeneration;
        /// <summary>
        /// Filters sent with each list request, filled by the filter panel and the search box.
        /// After a load it also tells 'no dunnings at all' apart from 'nothing matches'.
        /// </summary>
        private readonly Map mFiltersMap = new Map();

        protected override int LayoutResource => Resource.Layout.fragment_payment_dunning;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mEmptyStateContainerView = FindViewById<EmptyStateContainerView>(Resource.Id.payment_dunning_fragment_container);
            mRequestDunningFabButton = FindViewById<FloatingActionButton>(Resource.Id.request_dunning_fab_button);
            ViewUtils.SetOnClickListener(mRequestDunningFabButton, () => PaymentDunningHelper.OpenRequestActivity(Activity));
            
            mListAdapter = new PaymentDunningListAdapter(Activity);
            mListAdapter.OnItemClicked += paymentDunning => PaymentDunningViewActivity.Start(Activity, paymentDunning);
            // Paging: the adapter asks for more items, and Fetch uses the current ItemCount as the
            // offset.
            mListAdapter.OnFetchRequired += async () => await Fetch();

            // The dunning passed back by the cancel flow is ignored; the whole list is reloaded on
            // the main thread instead.
            mListAdapter.OnPopupItemClicked += popupObject =>
                PaymentDunningHelper.OnActionSelected(BaseActivity, popupObject, dunningModel => GarmeroMainThread.InvokeOnMainThreadAsync(ResetAndFetch));
            
            mRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);
            mRecyclerView.SetAdapter(mListAdapter);
            
            ListUtils.SetUpDefault(mRecyclerView, Activity);

            // The FAB hides when the bottom of the list is reached and shows again when it is
            // left. This is wired only for IsJuridica accounts, which is the same condition under
            // which Fetch shows the button.
            if(UserSharedSettings.CommercialInfo.IsJuridica())
            {
                ListUtils.SetOnBottomReachAction(mRecyclerView, (reached) =>
                {
                    if (reached)
                        mRequestDunningFabButton.Hide();
                    else
                        mRequestDunningFabButton.Show();
                });
            }
            
            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);
            mSwipeRefreshLayout.Refresh += async (sender, args) => await ResetAndFetch();
            mSwipeRefreshLayout.SetColorSchemeColors((int) ColorUtils.PRIMARY);
            
            mProgressBar = FindViewById<Android.Widget.ProgressBar>(Resource.Id.fragment_payment_dunning_progressbar);
            mFilteredDunningsNotFoundText = FindViewById<Android.Widget.TextView>(Resource.Id.filtered_dunnings_not_found_text);
            
            mSkeletonView = FindViewById<GarmeroSkeletonView>(Resource.Id.skeleton_view);
            mSkeletonView.OnTryAgainAction = async () => await ResetAndFetch();
            
            mGarmeroFilter = FindViewById<GarmeroFilter>(Resource.Id.garmero_filter);
            mPaymentDunningFilterAdapter = new PaymentDunningFilterAdapter(mGarmeroFilter);
            mGarmeroFilter.SetAdapter(mPaymentDunningFilterAdapter);

            mPaymentDunningFilterAdapter.OnApplyFilter = async () =>
            {
                // Applied values are merged into the shared map before reloading, so any search
                // text already in it is kept.
                mFiltersMap.Add(mPaymentDunningFilterAdapter.GetValues());
                await ResetAndFetch();
            };
            // Resetting the panel clears every filter except the search key. No reload is
            // triggered here.
            mPaymentDunningFilterAdapter.OnResetFilter += () => mFiltersMap.ClearAllExcept("customerNameOrEmail");
        }

        public override void OnPosted()
        {
            base.OnPosted();
            // Starts the first page load on the main thread.
            GarmeroMainThread.InvokeOnMainThreadAsync(Fetch);
        }

        /// <summary>
        /// The order matters. Clearing the list makes the next offset 0, and resetting mHasMore and
        /// mIsBusy keeps the guard in Fetch from turning the call away. The generation bump makes
        /// any request still running for the previous query drop its result.
        /// </summary>
        private async Task ResetAndFetch()
        {
            mSkeletonView.StartLoading();
            mListAdapter.Clear();
            mHasMore = true;
            mFetchGeneration++;
            mIsBusy = false;
            await Fetch();
        }

        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            GarmeroMainThread.InvokeOnMainThreadAsync(ResetAndFetch);
        }
        
        /// <summary>
        /// Does nothing if the fragment is no longer added. An empty search removes the
        /// customerNameOrEmail key instead of sending an empty value, and every search change
        /// reloads from the start.
        /// </summary>
        private void DisplayToolbarFilters()
        {
            if (!IsAdded)
                return;
            
            ShowToolbarFilterOption(mGarmeroFilter);
            
            EnableSearch(Resource.String.search_by_customer_name_or_email, async (text) =>
            {
                if (text.IsNullOrEmpty())
                    mFiltersMap.Remove("customerNameOrEmail");
                else 
                    mFiltersMap.Add("customerNameOrEmail", text);
                
                await ResetAndFetch();
            });

            // Rebuilds the options menu so that the newly enabled filter and search entries
            // appear.
            Activity.InvalidateOptionsMenu();
        }

        private async Task Fetch()
        {
            // An early return with no pages left also hides the footer progress bar, which an
            // earlier page load may have shown.
            if (!mHasMore || mIsBusy || !IsAdded)
            {
                if (!mHasMore)
                    ViewVisibilityUtils.SetVisible(mProgressBar, false);

                return;
            }
            
            mIsBusy = true;
            
            // The footer bar is shown only when appending to a non-empty list, so it never appears
            // for the first page.
            if (!mListAdapter.IsEmpty)
                ViewVisibilityUtils.SetVisible(mProgressBar, true);
            
            var generation = mFetchGeneration;
            // The offset is the number of items already loaded. For example, with 20 items in the
            // list the next page is requested from offset 20 with size Global.pageSize.
            var listRequest = await ApiPaymentDunningActions.List(mListAdapter.ItemCount, Global.pageSize, mFiltersMap);

            // A reset happened while this request was running; its results belong to the old query.
            if (generation != mFetchGeneration)
                return;

            // On success the page is appended and the empty states are worked out again from
            // scratch: both messages are hidden first, then one is shown only if the list is still
            // empty.
            if (mSkeletonView.GetRequestResponse(listRequest))
            {
                var model = listRequest.ResponseList.Cast<ObjectListModel<PaymentDunningModel>>();
                mListAdapter.AddRange(model.Data);
                mHasMore = model.HasMore;
                
                ViewVisibilityUtils.SetVisible(mFilteredDunningsNotFoundText, false);
                ViewVisibilityUtils.SetVisible(mEmptyStateContainerView, false);

                if (mListAdapter.IsEmpty)
                {
                    // An empty result with no filters means the account has no dunnings at all, so
                    // the empty-state view is shown. Its variant is chosen by the response's
                    // isAccountNotFullyApproved extra attribute. With filters active, only the
                    // not-found text is shown.
                    if (mFiltersMap.IsEmpty)
                    {
                        ViewVisibilityUtils.SetVisible(mEmptyStateContainerView, true);

                        if (model.GetExtraAttribute<bool>("isAccountNotFullyApproved"))
                            mEmptyStateContainerView.Add(new PaymentDunningEmptyStateView(Activity, true));
                        else
                            mEmptyStateContainerView.Add(new PaymentDunningEmptyStateView(Activity, false));
                    }
                    else
                        ViewVisibilityUtils.SetVisible(mFilteredDunningsNotFoundText, true);
                }
                else
                {
                    // Items exist, so the FAB is shown (for IsJuridica accounts only) along with
                    // the toolbar filters and search.
                    if (UserSharedSettings.CommercialInfo.IsJuridica())
                        mRequestDunningFabButton.Show();

                    DisplayToolbarFilters();
                }
            }
            else if (!mSkeletonView.HasNetworkProblem)
                ResponseValidator.Validate(listRequest.GarmeroRequest, async () =>
                {
                    mIsBusy = false;
                    await Fetch();
                });
            
            // Runs after both success and failure, ending the busy state, the swipe spinner and
            // the footer progress bar.
            mIsBusy = false;
            mSwipeRefreshLayout.Refreshing = false;
            
            ViewVisibilityUtils.SetVisible(mProgressBar, false);
        }
        
        /// <summary>
        /// An open list popup is dismissed first, then an open filter panel is hidden; each of
        /// these returns false. True is returned only when neither was open.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (mListAdapter != null && mListAdapter.DismissPopup())
                return false;

            if (mGarmeroFilter != null && mGarmeroFilter.IsShowing())
            {
                mGarmeroFilter.Hide();
                return false;
            }
            
            return true;
        }
    }
}
