/*
 * Shows a paged list of customers that loads more rows as the user nears the end and starts again
 * from the first page when the search changes. All query parameters live in one Map, searchMap,
 * which the name search box, the CustomerFilterAdapter panel and SetDatePeriodFilter write to. The
 * search box and filter panel then call ResetValuesAndSearch, which drops the list adapter, bumps
 * a generation counter and calls RetrieveCustomerList. RetrieveCustomerList asks for the page at
 * an offset equal to the rows already shown, appends it, fills the filter's group options once,
 * and re-arms the scroll handler that calls it again.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.MyCustomers.Customer.Detail.Activities;
using Garmero.Droid.Views.MyCustomers.Customer.Index.Adapter;
using Google.Android.Material.FloatingActionButton;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Droid.Views.MyCustomers.Customer.Index.Fragments
{
    public class CustomerListFragment : BaseFragment
    {
        /// <summary>
        /// Holds the last page response; it is replaced on each successful load.
        /// </summary>
        private ObjectListModel<CustomerModel> objApiRetrieveCustomerResponse = new ObjectListModel<CustomerModel>();
        private ListView listCustomers;
        private CustomerListAdapter mCustomerListAdapter;
        /// <summary>
        /// Becomes false once a response reports no further pages; RetrieveCustomerList then
        /// returns without a request until ResetValuesAndSearch sets it back to true.
        /// </summary>
        private bool hasMore = true;
        private ImageView loadingImage;
        private TextView listViewCustomersText;
        private GarmeroSkeletonView skeletonView;
        /// <summary>
        /// Shared query parameters; the "name" key holds the typed search and is kept when the
        /// filter is reset.
        /// </summary>
        private Map searchMap = new Map();
        private GarmeroFilter garmeroFilter;
        private CustomerFilterAdapter filterAdapter;
        private FloatingActionButton fab;
        /// <summary>
        /// Incremented by ResetValuesAndSearch; a load that finishes after a newer reset sees a
        /// different value and drops its response.
        /// </summary>
        private int searchGeneration;
        /// <summary>
        /// How many rows from the end of the list the scroll handler starts loading the next page.
        /// </summary>
        private const int loadNextItemsThreshold = 5;

        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.fragment_customer_list;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            listViewCustomersText = view.FindViewById<TextView>(Resource.Id.listViewCustomersText);

            listCustomers = view.FindViewById<ListView>(Resource.Id.list);
            listCustomers.ItemClick += OnItemClick;

            skeletonView = view.FindViewById<GarmeroSkeletonView>(Garmero.Droid.Resource.Id.skeletonView);
            // Retrying from the skeleton's error state reloads from the first page.
            skeletonView.OnTryAgainAction = async () => { await ResetValuesAndSearch(); };

            this.loadingImage = view.FindViewById<ImageView>(Resource.Id.loadingImage);
            this.loadingImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_refresh, ColorUtils.PRIMARY));

            garmeroFilter = view.FindViewById<GarmeroFilter>(Resource.Id.garmeroFilter);
            filterAdapter = new CustomerFilterAdapter(garmeroFilter);
            // Applying merges the panel's values into searchMap and reloads from the first page.
            filterAdapter.OnApplyFilter = (async () => { searchMap.Add(filterAdapter.GetValues()); await ResetValuesAndSearch(); });
            filterAdapter.SetUpMap(searchMap, null);
            // Reset keeps only the "name" key so the typed search survives; the lambda itself does
            // not reload.
            filterAdapter.OnResetFilter = (() => {
                this.searchMap.ClearAllExcept("name");
            });

            garmeroFilter.SetAdapter(filterAdapter);
            // The add button is hidden while the filter is open. fab is assigned a few lines
            // later, which works because these lambdas read the field only when they run.
            garmeroFilter.OnFilterOpen = (() => { ViewVisibilityUtils.SetVisible(fab, false); });
            garmeroFilter.OnFilterClose = (() => { ViewVisibilityUtils.SetVisible(fab, true); });

            fab = view.FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click += (sender, e) => { CustomerDetailEditActivity.Start(this.Activity); };
            fab.ContentDescription = this.GetString(Resource.String.register_new_customer_with_plus_symbol);

            // Each search text is stored under "name", and the list reloads from the first page.
            EnableSearch(Resource.String.search_for_customer_name, async (text) =>
            {
                this.searchMap.Add("name", text);
                await ResetValuesAndSearch();
            });

            // The first page is requested here, posted to the UI thread.
            this.Activity.RunOnUiThread(async () => await this.RetrieveCustomerList());

            this.Activity.Window.SetSoftInputMode(SoftInput.AdjustNothing);
            ShowToolbarFilterOption(garmeroFilter);

            return view;
        }

        public async Task RetrieveCustomerList()
        {
            try
            {
                // Stops when there are no more pages or the fragment is detached, so scroll events
                // at the end of the list do nothing.
                if (!this.hasMore) { return; }
                if (!this.IsAdded) { return; }

                // Offset for the request: the rows already shown, or 0 after a reset because the
                // adapter was set to null. With 40 rows loaded, the next request starts at 40.
                var customerListCount = this.mCustomerListAdapter != null ? this.mCustomerListAdapter.Count : 0;

                // The scroll handler is detached while a request is in flight, so further scroll
                // events cannot start overlapping requests for the same offset.
                listCustomers.Scroll -= KeepScrollingInfinitely;
                ViewVisibilityUtils.SetVisibleAndRotateAnimate(this.loadingImage, true);

                var generation = this.searchGeneration;
                var response = await ApiCustomerActions.List(customerListCount, Global.pageSize, this.searchMap);
                // A reset happened during the await, so a newer call now owns the list; this
                // response is dropped before it can be appended to the fresh adapter.
                if (generation != this.searchGeneration) { return; }

                if (skeletonView.GetRequestResponse(response) && this.IsAdded)
                {
                    objApiRetrieveCustomerResponse = (ObjectListModel<CustomerModel>)response.ResponseList;

                    // The first page after a reset creates a new adapter; later pages are appended
                    // through FeedData.
                    if (this.mCustomerListAdapter == null)
                    {
                        this.mCustomerListAdapter = new CustomerListAdapter(this.Activity, objApiRetrieveCustomerResponse.Data);
                        listCustomers.Adapter = this.mCustomerListAdapter;
                    }
                    else { this.mCustomerListAdapter.FeedData(objApiRetrieveCustomerResponse.Data); }

                    // An empty result shows the empty-list text in place of the list.
                    if (this.mCustomerListAdapter.Count == 0)
                    {
                        ViewVisibilityUtils.SetVisible(listViewCustomersText, true);
                        ViewVisibilityUtils.SetVisible(listCustomers, false);
                    }
                    else
                    {
                        ViewVisibilityUtils.SetVisible(listViewCustomersText, false);
                        ViewVisibilityUtils.SetVisible(listCustomers, true);
                    }

                    // Group options are added only while the filter has just its "All" option, so
                    // later pages and reloads add no duplicates.
                    if (!filterAdapter.FilterGroupItemsAlreadyAdded())
                    {
                        List<CustomerAccountGroup> accountGroupList = objApiRetrieveCustomerResponse.GetExtraObject<List<CustomerAccountGroup>>("customerAccountGroups");
                        if (accountGroupList != null)
                        {
                            foreach (CustomerAccountGroup group in accountGroupList)
                            {
                                filterAdapter.AddGroupItem(group.Name, group.Id);
                            }
                        }
                    }

                    this.hasMore = objApiRetrieveCustomerResponse.HasMore;
                    skeletonView.FinishLoading();
                }
                else if (!skeletonView.HasNetworkProblem)
                {
                    // On a failed response without a network problem, the validator gets a
                    // callback that retries this same load.
                    ResponseValidator.Validate(response.GarmeroRequest, async () => { await RetrieveCustomerList(); });
                }

                // Removing before adding leaves exactly one subscription, whether or not the
                // handler was attached.
                listCustomers.Scroll -= KeepScrollingInfinitely;
                listCustomers.Scroll += KeepScrollingInfinitely;
                ViewVisibilityUtils.SetVisibleAndRotateAnimate(this.loadingImage, false);
            }
            catch (Exception error)
            {
                // Any exception is reported through MobileAlertManager with this method's name as
                // context.
                MobileAlertManager.Alert(error, "CustomerFragment.RetrieveCustomerList()");
            }
        }

        public void OpenCustomerDetail(CustomerModel customer)
        {
            // Clicks on the list are disabled for 5000 ms after opening a customer, so repeated
            // taps do not open several detail screens.
            this.listCustomers.Clickable = false;
            CustomerDetailViewActivity.Start(this.Activity, customer, false);
            ViewUtils.EnableClickableAfter(this.listCustomers, 5000);
        }

        private void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The adapter is null right after a reset, before the first page arrives.
            if (this.mCustomerListAdapter == null)
            {
                return;
            }

            OpenCustomerDetail(this.mCustomerListAdapter[e.Position]);
        }

        /// <summary>
        /// An async void event handler; the empty catch keeps any exception from escaping the
        /// scroll event.
        /// </summary>
        private async void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
            try
            {
                var totalItemCount = args.TotalItemCount;
                // Loads when the last visible row is within loadNextItemsThreshold of the end.
                // With 20 rows, first visible 10 and 6 visible, 16 < 15 is false, so the next page
                // is requested; with first visible 5, 11 < 15 holds and nothing happens.
                var isVisibleItemBellowTotalItemCountThreshold = args.FirstVisibleItem + args.VisibleItemCount < totalItemCount - loadNextItemsThreshold;
                if (!isVisibleItemBellowTotalItemCountThreshold)
                {
                    await RetrieveCustomerList();
                }
            }
            catch { }
        }

        public async Task ResetValuesAndSearch()
        {
            // Shows the skeleton's loading state while the list is rebuilt.
            skeletonView.StartLoading();

            ViewVisibilityUtils.SetVisible(listViewCustomersText, false);

            // Nulling the adapter makes the next request start at offset 0 and build a new
            // adapter. The generation bump invalidates any load still in flight, and resetting
            // hasMore lets the guard in RetrieveCustomerList pass.
            mCustomerListAdapter = null;
            this.searchGeneration++;
            this.hasMore = true;
            await this.RetrieveCustomerList();
        }

        public override bool OnBackPressed()
        {
            // Returns false after closing an open filter panel and true otherwise.
            if (garmeroFilter != null && garmeroFilter.IsShowing())
            {
                garmeroFilter.Hide();
                return false;
            }

            return true;
        }

        public override async void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            // Any outside update reloads the list from the first page with the current searchMap.
            await ResetValuesAndSearch();
        }

        public void SetDatePeriodFilter(bool hasOverduePayments, DateTime? startDate, DateTime? finishDate)
        {
            // hasOverduePayments is stored even without dates; the period flag and due-date range
            // are added only when both dates are given. (true, d1, d2) adds
            // overdueCustomersInPeriod, dueDateStart and dueDateFinish; (false, null, d2) adds
            // only hasOverduePayments. No reload happens here.
            this.searchMap.Add("hasOverduePayments", hasOverduePayments);

            if (!startDate.HasValue || !finishDate.HasValue) { return; }

            if (hasOverduePayments) { this.searchMap.Add("overdueCustomersInPeriod", true); }
            else { this.searchMap.Add("payingCustomersInPeriod", true); }

            this.searchMap.Add("dueDateStart", startDate);
            this.searchMap.Add("dueDateFinish", finishDate);
        }
    }
}
