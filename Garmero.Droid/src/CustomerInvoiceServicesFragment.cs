/*
 * Lists the customer's invoice services page by page, with pull-to-refresh, a retry action and an
 * add button that opens the detail screen for a new service. Setting up the view starts no
 * request; the first load comes from OnCreateMenu when the list is empty. Paging uses the row
 * count as offset, mHasMore to stop after the last page, mInLoading against overlapping requests
 * and a generation counter to drop responses from before a reset. The first successful page also
 * supplies a flag that is passed to every detail screen opened.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.FloatingActionButton;
using System;

using AppFragment = AndroidX.Fragment.App.Fragment;

namespace Garmero.Droid
{
    public class CustomerInvoiceServicesFragment : BaseTabFragment
    {
        private RecyclerView mRecyclerView;
        private CustomerInvoiceServiceAdapter mListAdapter;
        private GarmeroSkeletonView mSkeletonView;
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private ProgressBar mProgressBar;
        private TextView mEmptyState;
        private FloatingActionButton mAddServiceFabBtn;
        private Boolean mHasMore = true;
        private Boolean mInLoading = false;
        private int mRequestGeneration = 0;
        /// <summary>
        /// Null until a page has been read. After that it stays fixed, because FetchData assigns it
        /// only while it has no value and resets do not clear it.
        /// </summary>
        private Boolean? mIsMunicipalServiceCodeEnabled = null;

        protected override int LayoutResource => Resource.Layout.fragment_customer_fiscal_service;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mEmptyState = view.FindViewById<TextView>(Resource.Id.tv_empty_state);

            mAddServiceFabBtn = view.FindViewById<FloatingActionButton>(Resource.Id.fab_add_customer_invoice_service);
            mAddServiceFabBtn.Click += (sender, e) =>
            {
                OpenServiceDetailActivity(null);
            };
            mAddServiceFabBtn.ContentDescription = GetString(Resource.String.wizard_customer_fiscal_add_service);
            // Hidden at start; FetchData makes it visible together with the first assignment of
            // mIsMunicipalServiceCodeEnabled.
            mAddServiceFabBtn.SetVisible(false);

            mSkeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.customer_invoice_skeleton_view);
            mSkeletonView.OnTryAgainAction = ResetValuesAndSearch;

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.pb_customer_invoice);

            mListAdapter = new CustomerInvoiceServiceAdapter(Activity, ResetValuesAndSearch);
            mListAdapter.OnItemClicked += OnServiceSelected;
            mListAdapter.OnFetchRequired += FetchData;

            mRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.rv_customer_invoices);
            mRecyclerView.SetAdapter(mListAdapter);
            mRecyclerView.SetUpDefault(Activity);
            mRecyclerView.SetOnBottomReachAction((reached) =>
            {
                if (reached)
                {
                    mAddServiceFabBtn.Hide();
                }
                else
                {
                    mAddServiceFabBtn.Show();
                }
            });

            mSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.srl_customer_invoice);
            mSwipeRefreshLayout.SetColorSchemeColors((int)ColorUtils.PRIMARY);
            mSwipeRefreshLayout.Refresh += (sender, args) =>
            {
                ResetValuesAndSearch();
            };
        }

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);
            Garmero.Core.Managers.Segment.Trackers.SegmentInvoiceTracker.TabServicesOpened();

            // Loads only when nothing is listed, so returning to the tab keeps rows already
            // loaded; an empty result from an earlier load also triggers a new request.
            if (mListAdapter.IsEmpty)
                ResetValuesAndSearch();
        }

        /// <summary>
        /// Clearing mInLoading lets the new request start at once, and the new generation makes any
        /// response still awaited from before the reset be ignored.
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
            // Skips work after the last page or while a request runs; only the first case hides
            // the progress bar.
            if (!mHasMore || mInLoading)
            {
                if (!mHasMore)
                {
                    mProgressBar.SetVisible(false);
                }

                return;
            }

            mInLoading = true;

            if (!mListAdapter.IsEmpty)
            {
                mProgressBar.SetVisible(true);
            }

            int generation = mRequestGeneration;
            // No search criteria are sent; the offset is the number of rows already listed.
            ApiGenericRequest request = await ApiCustomerInvoiceServiceActions.List(mListAdapter.ItemCount, Global.pageSize, null);

            // Stale response from before a reset; the newer request owns the list and the flags,
            // so this one is dropped.
            if (generation != mRequestGeneration)
            {
                return;
            }

            if (mSkeletonView.GetRequestResponse(request))
            {
                ObjectListModel<CustomerInvoiceServiceModel> customerInvoiceServiceModel = ObjectUtils.Cast<ObjectListModel<CustomerInvoiceServiceModel>>(request.ResponseList);

                if (!mIsMunicipalServiceCodeEnabled.HasValue)
                {
                    // Read from the list's ExtraData; a null ExtraData, or a result other than
                    // true, stores false.
                    mIsMunicipalServiceCodeEnabled = customerInvoiceServiceModel.ExtraData?.ExtractAttribute<Boolean>("isMunicipalServiceCodeEnabled") == true;
                    mAddServiceFabBtn.SetVisible(true);
                }

                mListAdapter.AddRange(customerInvoiceServiceModel.Data);

                mHasMore = customerInvoiceServiceModel.HasMore;
            }
            else if (!mSkeletonView.HasNetworkProblem)
            {
                // The retry callback clears mInLoading first; otherwise the guard at the top of
                // FetchData would reject the retried call.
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

        private void OnServiceSelected(CustomerInvoiceServiceModel customerFiscalServiceModel)
        {
            OpenServiceDetailActivity(customerFiscalServiceModel);
        }

        private void OpenServiceDetailActivity(CustomerInvoiceServiceModel customerFiscalServiceModel)
        {
            // .Value is read here, so the flag must already have been set by a successful page.
            CustomerInvoiceServiceDetailActivity.Start(Activity, customerFiscalServiceModel, mIsMunicipalServiceCodeEnabled.Value);
        }

        public static CustomerInvoiceServicesFragment Create()
        {
            return new CustomerInvoiceServicesFragment();
        }
    }
}
