/*
 * Shows a paged, searchable and filterable installment list. Search text and filter values share
 * searchMap, and any change to them runs ResetValuesAndSearch, which discards the adapter and
 * reloads from the start. KeepScrollingInfinitely loads further pages near the end of the list.
 * RetrieveList is the single loading path: it requests the next page from the current row count,
 * creates or extends the adapter, and fills the filter group options once. queryVersion ties each
 * response to the search that started it so that stale pages are dropped.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using static Android.Widget.AbsListView;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class InstallmentFragment : BaseFragment
    {
        private NavigationActivity mNavigationActivity;
        private ListView installmentList;
        private InstallmentAdapter installmentAdapter;
        private bool hasMore = true;
        private Handler handler;
        private int[] scrollPositions = new int[3];
        private Clans.Fab.FloatingActionMenu fabMenu;
        private GarmeroSkeletonView skeletonView;
        private GarmeroFilter garmeroFilter;
        private InstallmentFilterAdapter filterAdapter;
        private Core.Map searchMap;
        /// <summary>
        /// Incremented on every reset; RetrieveList compares the value it captured before its await
        /// to detect a newer search.
        /// </summary>
        private int queryVersion;

        protected override int LayoutResource => Resource.Layout.content_installment;

        private ImageView loadingImage;

        public override View OnCreateView(LayoutInflater inflater,
                                          ViewGroup container,
                                          Bundle savedInstanceState)
        {
            mNavigationActivity = (NavigationActivity)Activity;

            installmentList = view.FindViewById<ListView>(Resource.Id.installmentList);
            handler = new Handler();
            installmentList.ItemClick += OnItemClick;

            searchMap = new Core.Map();
            fabMenu = FabUtils.CreatePaymentCharge(Activity, view, GetString(Resource.String.new_installment));

            skeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.skeleton);
            skeletonView.OnTryAgainAction = async () =>
            {
                await ResetValuesAndSearch();
            };

            EnableSearch(Resource.String.search_by_customer_name, async text =>
            {
                // Search text is stored under "description", the one key that the filter reset
                // keeps.
                searchMap.Add("description", text);
                await ResetValuesAndSearch();
            });

            loadingImage = view.FindViewById<ImageView>(Resource.Id.loadingImage);
            loadingImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.loading_purple, ColorUtils.PRIMARY));

            garmeroFilter = view.FindViewById<GarmeroFilter>(Resource.Id.sliderMenu);
            garmeroFilter.OnFilterOpen = () => ViewVisibilityUtils.SetVisible(fabMenu, false);
            garmeroFilter.OnFilterClose = () => ViewVisibilityUtils.SetVisible(fabMenu, true);
            filterAdapter = new InstallmentFilterAdapter(garmeroFilter);
            filterAdapter.OnApplyFilter = async () =>
            {
                searchMap.Add(filterAdapter.GetValues());
                await ResetValuesAndSearch();
            };
            filterAdapter.OnResetFilter = () =>
            {
                // Clears the filter values but keeps the search text, so resetting filters doesn't
                // drop the current search.
                searchMap.ClearAllExcept("description");
            };
            garmeroFilter.SetAdapter(filterAdapter);

            Activity.Window.SetSoftInputMode(SoftInput.AdjustNothing);

            ShowToolbarFilterOption(garmeroFilter);

            return view;
        }

        public override async void OnPosted()
        {
            // Initial load: hasMore starts true and the adapter is null, so this requests the
            // first page.
            await RetrieveList();
            base.OnPosted();
        }

        private void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (installmentAdapter == null)
            {
                return;
            }

            // Clicks are turned off before the detail opens, and EnableClickableAfter(5000) is
            // asked to restore them, so quick repeated taps don't open several detail screens.
            installmentList.Clickable = false;
            OpenDetail(installmentAdapter[e.Position]);
            installmentList.EnableClickableAfter(5000);
        }

        private void OpenDetail(InstallmentModel installment)
        {
            Intent transactionDetailIntent = new Intent(Activity, typeof(InstallmentDetailActivity));
            transactionDetailIntent.PutExtra("installment", JsonConvert.SerializeObject(installment));
            Activity.StartActivityForResult(transactionDetailIntent, 0);
        }

        private async Task RetrieveList()
        {
            var installmentNotFoundText = view.FindViewById<TextView>(Resource.Id.installmentNotFoundText);

            // Nothing is loaded once the last page was reached or when the fragment is not added.
            if (!hasMore || !IsAdded)
            {
                return;
            }

            // The scroll handler is detached while a page is in flight so scroll events can't
            // start overlapping requests; it is reattached at the end.
            installmentList.Scroll -= KeepScrollingInfinitely;
            loadingImage.SetVisibleAndRotateAnimate(true);

            var version = queryVersion;
            // Sends the current row count, which is 0 after a reset, with the page size and search
            // map; for example, after two pages of 20 it passes 40.
            var actionResponse = await ApiInstallmentActions.List(installmentAdapter?.Count ?? 0, Core.Global.pageSize, searchMap);
            // A reset during the await has bumped queryVersion, so this page is dropped and the
            // newer call handles the spinner and the scroll handler.
            if (version != queryVersion)
            {
                return;
            }
            if (skeletonView.GetRequestResponse(actionResponse))
            {
                var pagedList = (ObjectListModel<InstallmentModel>)actionResponse.ResponseList;

                if (installmentAdapter == null)
                {
                    installmentAdapter = new InstallmentAdapter(this, pagedList.Data);
                    installmentList.Adapter = installmentAdapter;
                    ViewVisibilityUtils.SetVisible(installmentNotFoundText, installmentAdapter.Count == 0);
                }
                else
                {
                    installmentAdapter.FeedData(pagedList.Data);
                }

                // Customer account groups are read from the response's extra data and added to the
                // filter only once.
                if (!filterAdapter.FilterGroupItemsAlreadyAdded())
                {
                    var customerAccountGroupList = pagedList.ExtraData.ExtractAttribute<List<CustomerAccountGroup>>("customerAccountGroups");
                    if (customerAccountGroupList != null)
                    {
                        foreach (var customerAccountGroup in customerAccountGroupList)
                        {
                            filterAdapter.AddGroupItem(customerAccountGroup.Name, customerAccountGroup.Id);
                        }
                    }
                }

                hasMore = pagedList.HasMore;
            }
            else if (!skeletonView.HasNetworkProblem)
            {
                // Failures that aren't network problems go to the validator, with RetrieveList as
                // the retry.
                ResponseValidator.Validate(actionResponse.GarmeroRequest, async () =>
                {
                    await RetrieveList();
                });
            }

            loadingImage.SetVisibleAndRotateAnimate(false);
            installmentList.Scroll += KeepScrollingInfinitely;
        }

        private async void KeepScrollingInfinitely(object sender, ScrollEventArgs args)
        {
            // Events that repeat the last positions exactly are ignored, as are events where the
            // first row is visible.
            if ((scrollPositions[0] == args.FirstVisibleItem
                 && scrollPositions[1] == args.VisibleItemCount
                 && scrollPositions[2] == args.TotalItemCount)
                || args.FirstVisibleItem == 0)
            {
                return;
            }

            scrollPositions[0] = args.FirstVisibleItem;
            scrollPositions[1] = args.VisibleItemCount;
            scrollPositions[2] = args.TotalItemCount;

            // The FAB hides while scrolling, and pending shows are cancelled so it reappears 1500
            // ms after the last scroll event.
            fabMenu.HideMenuButton(true);
            handler.RemoveCallbacksAndMessages(null);
            handler.PostDelayed(() => fabMenu.ShowMenuButton(true), 1500);

            // Exceptions are swallowed because this async void handler has no caller to receive
            // them.
            try
            {
                // Loads when within five rows of the end; for example, first 12 plus visible 8
                // gives 20, which meets total 25 minus 5 and triggers a load.
                if (args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount - 5)
                {
                    await RetrieveList();
                }
            }
            catch { }
        }

        public async Task ResetValuesAndSearch()
        {
            skeletonView.StartLoading();
            // The order matters: the version bump invalidates any in-flight page, a null adapter
            // makes the request start at 0 and build a new adapter, and hasMore must be true or
            // RetrieveList returns at once.
            queryVersion++;
            installmentAdapter = null;
            hasMore = true;
            await RetrieveList();
        }

        public override void OnUpdateNecessary(Intent data)
        {
            base.OnUpdateNecessary(data);

            Activity.RunOnUiThread(async () => {
                await ResetValuesAndSearch();
            });
        }

        public override bool OnBackPressed()
        {
            // Returns false when the press is consumed here, checking the row popup first, then
            // the open filter, then the open FAB menu.
            if (installmentAdapter != null && installmentAdapter.DismissPopup())
            {
                return false;
            }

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
    }
}
