/*
 * Shows a paged, searchable list of customer invoices and reloads it from scratch on a search, a
 * filter change, pull-to-refresh, the skeleton's retry or an update notice. ResetValuesAndSearch
 * empties the list and bumps a generation counter, then FetchData requests the next page, using
 * the row count as offset and the shared criteria map. The adapter's OnFetchRequired event also
 * runs FetchData. mHasMore, mInLoading and mRequestGeneration together block extra, overlapping
 * and stale requests.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Services;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.FloatingActionButton;
using System;

using AppFragment = AndroidX.Fragment.App.Fragment;

namespace Garmero.Droid
{
	internal class CustomerInvoiceFragment : BaseTabFragment
	{
        private GarmeroFilter mGarmeroFilter;
        private CustomerInvoiceFilterAdapter mFilterAdapter;
        private RecyclerView mRecyclerView;
        private CustomerInvoicesAdapter mListAdapter;
        private GarmeroSkeletonView mSkeletonView;
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private ProgressBar mProgressBar;
        private TextView mEmptyState;
        /// <summary>
        /// Criteria sent with every list request; the same map is handed to the filter adapter, and
        /// the toolbar search writes its text into it.
        /// </summary>
        private Map mSearch = new Map();
        /// <summary>
        /// Set from each page's HasMore. Once it is false, FetchData only hides the progress bar
        /// and returns until a reset sets it back to true.
        /// </summary>
        private Boolean mHasMore = true;
        /// <summary>
        /// Guards against overlapping page requests; it is cleared after a request has
        /// finished, just before a validator retry, or when the criteria are reset.
        /// </summary>
        private Boolean mInLoading = false;
        private int mRequestGeneration = 0;

        protected override int LayoutResource => Resource.Layout.fragment_customer_invoice;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            base.RetainInstance = true;

            mEmptyState = view.FindViewById<TextView>(Resource.Id.tv_empty_state);

            mSkeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.customer_invoice_skeleton_view);
            mSkeletonView.OnTryAgainAction = ResetValuesAndSearch;

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.pb_customer_invoice);

            mListAdapter = new CustomerInvoicesAdapter(BaseActivity);
            mListAdapter.OnItemClicked += OnInvoiceSelected;
            mListAdapter.OnFetchRequired += FetchData;

            mRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.rv_customer_invoices);
            mRecyclerView.SetAdapter(mListAdapter);
            mRecyclerView.SetUpDefault(Activity);

            mSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.srl_customer_invoice);
            mSwipeRefreshLayout.SetColorSchemeColors((int)ColorUtils.PRIMARY);
            mSwipeRefreshLayout.Refresh += (sender, args) => {
                ResetValuesAndSearch();
            };

            FloatingActionButton fab = FindViewById<FloatingActionButton>(Resource.Id.fab_add_customer_invoice);
            fab.SetVisible(InvoiceService.CanCreateFiscal());
            fab.SetOnClickListener(new SafeOnClickListener(() => {
                WizardInvoiceActivity.Start(Activity);
            }));

            mGarmeroFilter = view.FindViewById<GarmeroFilter>(Resource.Id.filter_customer_invoice);
            mFilterAdapter = new CustomerInvoiceFilterAdapter(mGarmeroFilter, mSearch);
            mFilterAdapter.OnApplyFilter = ResetValuesAndSearch;
            mFilterAdapter.SetClearByPassKeys(CustomerInvoiceFilterKeys.NAME_OR_FISCAL_NUMBER_SEARCH);
            mGarmeroFilter.SetAdapter(mFilterAdapter);

            ShowToolbarFilterOption(mGarmeroFilter);

            // Stores the submitted text under the search key and restarts paging from an empty
            // list.
            EnableSearch(Resource.String.invoice_name_or_fiscal_number, (String text) => {
                mSearch.Add(CustomerInvoiceFilterKeys.NAME_OR_FISCAL_NUMBER_SEARCH, text);
                ResetValuesAndSearch();
            });

            ResetValuesAndSearch();
        }

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);
            SegmentInvoiceTracker.TabInvoicesOpened();
        }

        /// <summary>
        /// Starts a fresh search. Clearing mInLoading lets the new request start even while an
        /// older one is still awaited, and the bumped generation makes that older response be
        /// discarded. Example: a generation-3 page request is in flight and the user pulls to
        /// refresh; generation becomes 4 and a request from offset 0 goes out; when the old
        /// response arrives, 3 != 4, so it is dropped.
        /// </summary>
        public void ResetValuesAndSearch()
        {
            mSkeletonView.StartLoading();
            mRequestGeneration++;
            mInLoading = false;
            mListAdapter?.Clear();
            mHasMore = true;
            FetchData();
        }

        private async void FetchData()
        {
            // Does nothing after the last page or while a request runs. The progress bar is hidden
            // only in the first case, because in the second the running request hides it when it
            // ends.
            if (!mHasMore || mInLoading)
            {
                if (!mHasMore)
                {
                    mProgressBar.SetVisible(false);
                }

                return;
            }

            mInLoading = true;

            // The footer progress bar is shown only when rows are already listed, that is, when a
            // later page is loading.
            if (!mListAdapter.IsEmpty)
            {
                mProgressBar.SetVisible(true);
            }

            int generation = mRequestGeneration;
            // The current row count is the offset: with 20 rows listed, the request asks for
            // pageSize items starting at 20.
            ApiGenericRequest request = await ApiCustomerInvoiceActions.List(mListAdapter.ItemCount, Global.pageSize, mSearch);

            // A reset happened during the await; the newer request owns the list and the flags, so
            // this response is dropped untouched.
            if (generation != mRequestGeneration)
            {
                return;
            }

            if (mSkeletonView.GetRequestResponse(request))
            {
                ObjectListModel<CustomerInvoiceModel> customerInvoiceList = ObjectUtils.Cast<ObjectListModel<CustomerInvoiceModel>>(request.ResponseList);
                mListAdapter.AddRange(customerInvoiceList.Data);

                mHasMore = customerInvoiceList.HasMore;
            }
            else if (!mSkeletonView.HasNetworkProblem)
            {
                // For a failure that is not a network problem, the validator gets a retry
                // callback. That callback clears mInLoading first, so the guard at the top of
                // FetchData does not reject the retry.
                ResponseValidator.Validate(request.GarmeroRequest, () => {
                    mInLoading = false;
                    FetchData();
                });
            }

            mProgressBar.SetVisible(false);
            mSwipeRefreshLayout.Refreshing = false;
            mEmptyState.SetVisible(mListAdapter.IsEmpty);
            mInLoading = false;
        }

        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            ResetValuesAndSearch();
        }

        private void OnInvoiceSelected(CustomerInvoiceModel customerInvoiceModel)
        {
            CustomerInvoiceViewActivity.Start(Activity, customerInvoiceModel, -1);
        }

        public static CustomerInvoiceFragment Create()
        {
            return new CustomerInvoiceFragment();
        }
    }
}
