/*
 * Lists payments page by page, driven by a shared search map. The search bar, the filter adapter
 * and the public Set methods write into mSearchMap. ResetValuesAndSearch clears the list, bumps
 * mFetchGeneration and loads the first page. RetrievePaymentList then loads further pages when the
 * adapter asks for them, using the current item count as the offset. mIsBusy and mHasMore stop
 * overlapping or pointless fetches, and the generation counter discards responses from a query
 * that was replaced. A customer passed in through SetSearch before the view exists replaces the
 * automatic first load with a search by that customer's name.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Utils.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Clans.Fab;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    public class PaymentFragment : BaseFragment
    {
        /// <summary>
        /// Holds all active query parameters. It is sent with every page request, so whatever is in
        /// it at fetch time defines the result.
        /// </summary>
        private readonly Map mSearchMap = new Map();

        private GarmeroSkeletonView mSkeletonView;
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private RecyclerView mRecyclerView;
        private PaymentListAdapter mListAdapter;
        private ProgressBar mProgressBar;
        private TextView mEmptyStateText;
        private FloatingActionMenu mFabMenu;
        private GarmeroFilter mGarmeroFilter;
        private PaymentFilterAdapter mPaymentFilterAdapter;
        private CustomerModel mStartSelectedSearch;
        private bool mIsBusy = false;
        private bool mHasMore = true;
        /// <summary>
        /// Incremented on every reset. A fetch compares its captured value after awaiting and drops
        /// its results if they no longer match.
        /// </summary>
        private int mFetchGeneration;

        protected override int LayoutResource => Resource.Layout.fragment_alias;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetToolbarTitle(Resource.String.payments);

            mFabMenu = FabUtils.CreatePaymentCharge(Activity, view, GetString(Resource.String.payments));

            mSkeletonView = FindViewById<GarmeroSkeletonView>(Resource.Id.paymentSkeleton);
            // Retrying from the skeleton's error state restarts the query from the first page.
            mSkeletonView.OnTryAgainAction = async () => await ResetValuesAndSearch();

            mListAdapter = new PaymentListAdapter(Activity);
            mListAdapter.OnPopupItemClicked = async (PopupObject<PaymentModel> popupItem) =>
            {
                PaymentTracker.OnActionSelected(popupItem.Model, popupItem.EnumAction.Cast<PaymentActionEnum>(), false);
                await PaymentUserActions.OnPaymentActionSelected(BaseActivity, this, popupItem);
            };
            mListAdapter.OnItemClicked += (PaymentModel paymentModel) =>
            {
                PaymentViewActivity.Start(Activity, paymentModel, true);
            };
            // The adapter triggers this when it needs more rows. The guards in RetrievePaymentList
            // turn repeated triggers into no-ops while a fetch is running or when no pages remain.
            mListAdapter.OnFetchRequired += async () => await RetrievePaymentList();

            mRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.paymentRecyclerView);
            mRecyclerView.SetAdapter(mListAdapter);

            ListUtils.SetUpDefault(mRecyclerView, Activity);

            // The FAB menu is hidden at the bottom of the list, presumably so it does not cover
            // the last rows.
            ListUtils.SetOnBottomReachAction(mRecyclerView, (bool reached) =>
            {
                if (reached)
                {
                    mFabMenu.HideMenu(false);
                }
                else
                {
                    mFabMenu.ShowMenu(false);
                }
            });

            mSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeContainer);
            mSwipeRefreshLayout.SetColorSchemeColors(new int[] { (int)ColorUtils.PRIMARY });
            mSwipeRefreshLayout.Refresh += (object sender, EventArgs args) => GarmeroMainThread.InvokeOnMainThreadAsync(ResetValuesAndSearch);

            mEmptyStateText = FindViewById<TextView>(Resource.Id.emptyStateText);
            mProgressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);

            EnableSearch(Resource.String.customer_account_search_bar_message, async (string newSearch) =>
            {
                // The typed text goes under "customerAccountText", which is the only key kept when
                // the filter is reset.
                mSearchMap.Add("customerAccountText", newSearch);

                await ResetValuesAndSearch();
            });

            mGarmeroFilter = FindViewById<GarmeroFilter>(Resource.Id.filter);
            mPaymentFilterAdapter = new PaymentFilterAdapter(mGarmeroFilter);
            mGarmeroFilter.SetAdapter(mPaymentFilterAdapter);
            mGarmeroFilter.OnFilterOpen = () => mFabMenu.SetVisible(false);
            mGarmeroFilter.OnFilterClose = () => mFabMenu.SetVisible(true);

            mPaymentFilterAdapter.OnApplyFilter = async () =>
            {
                // The filter values are merged into the search map before the reset, so the new
                // query includes them.
                mSearchMap.Add(mPaymentFilterAdapter.GetValues());

                await ResetValuesAndSearch();
            };

            mPaymentFilterAdapter.SetUpMap(mSearchMap);
            // Clearing everything except "customerAccountText" keeps the typed search when filters
            // are reset.
            mPaymentFilterAdapter.OnResetFilter += () => mSearchMap.ClearAllExcept("customerAccountText");

            ShowToolbarFilterOption(mGarmeroFilter);

            // When SetSearch supplied a customer, the first load is skipped here and left to the
            // SearchBy call in OnCreateMenu.
            if (mStartSelectedSearch.IsNull())
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(async () => await ResetValuesAndSearch());
            }
        }

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);

            if (mStartSelectedSearch.IsNotNull())
            {
                SearchBy(mStartSelectedSearch.Name);
            }
        }
        private async Task RetrievePaymentList()
        {
            // If no pages remain, the pager's progress bar is hidden and the method returns
            // without a request.
            if (!mHasMore || mIsBusy || !IsAdded)
            {
                if (!mHasMore)
                {
                    mProgressBar.SetVisible(false);
                }
                return;
            }

            mIsBusy = true;

            // The progress bar marks loading of a further page only. An empty list means a first
            // load, which the skeleton view covers.
            if (!mListAdapter.IsEmpty)
            {
                mProgressBar.SetVisible(true);
            }

            var generation = mFetchGeneration;
            // The current item count is the offset. For example, with 20 rows loaded and a page
            // size of 20, the next request asks for rows 20 to 39.
            ApiGenericRequest apiRequest = await ApiPaymentActions.List(mListAdapter.ItemCount, Global.pageSize, mSearchMap);

            // A reset happened while this request was running; its results belong to the old query.
            if (generation != mFetchGeneration)
                return;

            // The fragment may be detached or the user logged out while awaiting. In that case
            // only mIsBusy is cleared and nothing else is touched.
            if (!IsAdded || !SharedCurrentUser.Logged)
            {
                mIsBusy = false;
                return;
            }

            if (mSkeletonView.GetRequestResponse(apiRequest))
            {
                ObjectListModel<PaymentModel> objectListModel = apiRequest.ResponseList.Cast<ObjectListModel<PaymentModel>>();

                mListAdapter.AddRange(objectListModel.Data);

                mEmptyStateText.SetVisible(mListAdapter.IsEmpty);
                mSwipeRefreshLayout.SetVisible(!mListAdapter.IsEmpty);

                // Customer account groups are added to the filter once, from the first successful
                // response that includes "customerAccountGroups".
                if (!mPaymentFilterAdapter.FilterGroupItemsAlreadyAdded())
                {
                    List<CustomerAccountGroup> customerAccountGroups = objectListModel.GetExtraObject<List<CustomerAccountGroup>>("customerAccountGroups");
                    if (customerAccountGroups != null)
                    {
                        foreach (CustomerAccountGroup customerAccountGroup in customerAccountGroups)
                        {
                            mPaymentFilterAdapter.AddGroupItem(customerAccountGroup.Name, customerAccountGroup.Id);
                        }
                    }
                }

                mHasMore = objectListModel.HasMore;
            }
            else if (!mSkeletonView.HasNetworkProblem)
            {
                // The retry callback clears mIsBusy before calling back, because
                // RetrievePaymentList returns at once while the flag is set.
                ResponseValidator.Validate(apiRequest.GarmeroRequest, async () =>
                {
                    mIsBusy = false;
                    await RetrievePaymentList();
                });
            }

            mIsBusy = false;
            mSwipeRefreshLayout.Refreshing = false;
            mProgressBar.SetVisible(false);
        }

        public async Task ResetValuesAndSearch()
        {
            mSkeletonView.StartLoading();

            // Bumping the generation before clearing the adapter means any in-flight page is
            // discarded instead of being appended to the new list.
            mHasMore = true;
            mFetchGeneration++;
            mIsBusy = false;
            mListAdapter.Clear();
            await RetrievePaymentList();
        }

        public override bool OnBackPressed()
        {
            // Back presses are consumed in priority order: the open popup first, then the filter
            // panel, then the FAB menu. The method returns false when one of these handled the
            // press and true when none did.
            if (mListAdapter != null && mListAdapter.DismissPopup())
            {
                return false;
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

        public override bool OnHomeClick()
        {
            mFabMenu?.Close(true);

            return base.OnHomeClick();
        }

        public async override void OnUpdateNecessary(Intent data)
        {
            base.OnUpdateNecessary(data);
            await ResetValuesAndSearch();
        }

        public void SetFilterStatus(StatusEnum filter)
        {
            mSearchMap.Add("status", filter.ToString());
        }

        public void SetSearch(CustomerModel selectedCustomer)
        {
            mStartSelectedSearch = selectedCustomer;
        }

        public void SetChargeType(ChargeTypeEnum chargeType)
        {
            mSearchMap.Add("chargeType", chargeType.ToString());
        }

        /// <summary>
        /// Using the same date for start and finish limits the results to payments on that single
        /// day.
        /// </summary>
        public void SetPaymentDateFilter(string paymentDate)
        {
            var date = DateFormat.GetDateFromString(paymentDate);

            mSearchMap.Add("startDate", date);
            mSearchMap.Add("finishDate", date);
            mSearchMap.Add("filterDate", "paymentDate");
        }

        public void SetDatePeriodFilter(DateTime? startDate, DateTime? finishDate)
        {
            // The period filter applies only when both ends are given; otherwise the search map is
            // left unchanged. It filters on the due date, whereas SetPaymentDateFilter filters on
            // the payment date.
            if (!startDate.HasValue || !finishDate.HasValue) return;

            mSearchMap.Add("startDate", startDate);
            mSearchMap.Add("finishDate", finishDate);
            mSearchMap.Add("filterDate", "dueDate");
        }
    }
}
