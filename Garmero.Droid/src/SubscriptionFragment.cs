/*
 * Shows a paged list of subscriptions with a description search and a filter panel, loading more
 * rows as the user nears the end of the list. Every new search, filter apply, retry or update
 * request goes through ResetValuesAndSearch, which drops the adapter so RetrieveSubscriptionList
 * starts again from offset zero. That method is the single loader: it sends the current searchMap,
 * builds or extends the adapter, fills the filter's group options from the response once, and
 * records whether more pages exist.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Clans.Fab;
using Humanizer;
using ListView = Android.Widget.ListView;
using SubscriptionFilterAdapter = Garmero.Droid.SubscriptionFilterAdapter;

namespace Garmero.Droid
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Unspecified)]
    public class SubscriptionFragment : BaseFragment
    {
        /// <summary>
        /// Null until the first page arrives, and set back to null on reset; its Count is the
        /// offset of the next request.
        /// </summary>
        private SubscriptionAdapter subscriptionAdapter;
        private ListView listSubscriptions;
        private const int loadNextItemsThreshold = 5;
        /// <summary>
        /// Cleared when a response reports no more pages, which stops further loads until the next
        /// reset.
        /// </summary>
        bool hasMore = true;
        private GarmeroSkeletonView skeletonView;
        private FloatingActionMenu fabMenu;
        private TextView hasNotSubscriptionText;
        private NavigationActivity mNavigationActivity;
        private GarmeroFilter garmeroFilter;
        private SubscriptionFilterAdapter filterAdapter;
        private Map searchMap;

        protected override int LayoutResource => Resource.Layout.fragment_subscription;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mNavigationActivity = (NavigationActivity)Activity;

            searchMap = new Map();

            listSubscriptions = view.FindViewById<ListView>(Resource.Id.list_subscriptions);
            listSubscriptions.ItemClick += ListViewOnItemClick;

            fabMenu = FabUtils.CreatePaymentCharge(Activity, view, GetString(Resource.String.subscription_howDoYouWantToCreate));

            hasNotSubscriptionText = view.FindViewById<TextView>(Resource.Id.has_not_subscription_text);
            skeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.skeletonView);

            skeletonView.OnTryAgainAction = async () => await ResetValuesAndSearch();

            EnableSearch(Resource.String.subscription_searchDescription, async (text) =>
            {
                // The typed text is stored under the "description" key, which the filter's reset
                // keeps.
                searchMap.Add("description", text);
                await ResetValuesAndSearch();
            });

            Activity.Window.SetSoftInputMode(SoftInput.AdjustNothing);

            garmeroFilter = view.FindViewById<GarmeroFilter>(Resource.Id.filter_host);
            filterAdapter = new SubscriptionFilterAdapter(garmeroFilter);
            filterAdapter.OnApplyFilter = async () =>
            {
                // Filter values are merged into the same map as the description, so both narrow
                // the next request.
                searchMap.Add(filterAdapter.GetValues());
                await ResetValuesAndSearch();
            };
            filterAdapter.OnResetFilter = () => searchMap.ClearAllExcept("description");

            garmeroFilter.SetAdapter(filterAdapter);

            garmeroFilter.OnFilterOpen = () => ViewVisibilityUtils.SetVisible(fabMenu, false);
            garmeroFilter.OnFilterClose = () => ViewVisibilityUtils.SetVisible(fabMenu, true);
            ShowToolbarFilterOption(garmeroFilter);

            return view;
        }

        public override async void OnPosted()
        {
            // Loads the first page once the view is posted, before the base handling runs.
            await RetrieveSubscriptionList();
            base.OnPosted();
        }

        private void ListViewOnItemClick(object sender, AdapterView.ItemClickEventArgs itemClickEventArgs)
        {
            if (subscriptionAdapter == null)
                return;

            // Clicks stay off until EnableClickableAfter restores them after 1000 ms, so a quick
            // second tap cannot open the detail screen again.
            listSubscriptions.Clickable = false;

            var subscriptionModel = subscriptionAdapter.list[itemClickEventArgs.Position];

            SubscriptionDetailActivity.Start(Activity, subscriptionModel);

            listSubscriptions.EnableClickableAfter(1000);
        }

        async void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
            try
            {
                // Loads the next page once the last visible row is within five of the end; for
                // example, first 13 plus 8 visible gives 21, which reaches 25 - 5 = 20.
                if (args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount - loadNextItemsThreshold)
                    await RetrieveSubscriptionList();
            }
            catch { }
        }

        public async Task ResetValuesAndSearch()
        {
            skeletonView.StartLoading();
            // With no adapter, the next request uses offset 0 and its result replaces the list.
            subscriptionAdapter = null;
            hasMore = true;
            await RetrieveSubscriptionList();
        }

        public async Task RetrieveSubscriptionList()
        {
            if (!hasMore || !IsAdded)
                return;

            // Detaching the scroll handler while a request is pending keeps scroll events from
            // starting a second, overlapping load.
            listSubscriptions.Scroll -= KeepScrollingInfinitely;

            var request = await ApiSubscriptionActions.List(subscriptionAdapter?.Count ?? 0, Global.pageSize, searchMap);
            if (skeletonView.GetRequestResponse(request))
            {
                var subscriptionList = (ObjectListModel<SubscriptionModel>)request.ResponseList;

                if (subscriptionAdapter == null)
                {
                    subscriptionAdapter = new SubscriptionAdapter(Activity, subscriptionList.Data);
                    listSubscriptions.Adapter = subscriptionAdapter;
                    // The empty-state text depends only on the first page.
                    hasNotSubscriptionText.SetVisible(subscriptionAdapter.Count == 0);
                }
                else
                {
                    subscriptionAdapter.FeedData(subscriptionList.Data);
                }

                // Group options come from the "customerAccountGroups" extra of the response and
                // are added only while the filter has none yet.
                if (!filterAdapter.FilterGroupItemsAlreadyAdded())
                {
                    var customerAccountGroups = subscriptionList.GetExtraObject<List<CustomerAccountGroup>>("customerAccountGroups");
                    if (customerAccountGroups != null)
                    {
                        foreach (var customerAccountGroupItem in customerAccountGroups)
                        {
                            filterAdapter.AddGroupItem(customerAccountGroupItem.Name, customerAccountGroupItem.Id);
                        }
                    }
                }

                hasMore = subscriptionList.HasMore;
            }
            else if (!skeletonView.HasNetworkProblem)
                ResponseValidator.Validate(request.GarmeroRequest, async () => await RetrieveSubscriptionList());

            // Removing before adding leaves exactly one subscription, even on paths that never
            // detached it.
            listSubscriptions.Scroll -= KeepScrollingInfinitely;
            listSubscriptions.Scroll += KeepScrollingInfinitely;
        }

        public override bool OnBackPressed()
        {
            // Returns false after closing the filter or the action menu, and true only when
            // neither was open.
            if (garmeroFilter != null && garmeroFilter.IsShowing())
            {
                garmeroFilter.Hide();

                return false;
            }

            if (fabMenu != null && fabMenu.IsOpened)
            {
                fabMenu.Close(true);
                return false;
            }

            return true;
        }

        public override async void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            // Runs the base handling first, then reloads from the first page.
            await ResetValuesAndSearch();
        }
    }
}
