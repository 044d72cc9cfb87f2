/*
 * Runs a screen for picking an invoice service, returning the chosen item to the activity that
 * started it. Start launches it for a result with a flag saying whether the customer's saved
 * services are listed. Search fetches municipal services and, when the flag is set, the customer's
 * services as well, then builds one list with section headers. It drives the skeleton view through
 * loading, network-error and finished states. Tapping a non-header row stores the item as the
 * result and closes the screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using AndroidX.RecyclerView.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Orientation = AndroidX.RecyclerView.Widget.Orientation;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class InvoiceServicePickerActivity : BaseCompatActivity
    {
        /// <summary>
        /// Start passes this to StartActivityForResult, so the caller matches returned results
        /// against it.
        /// </summary>
        public static int REQUEST_CODE = 875;

        protected override int LayoutResource => Resource.Layout.InvoiceServicePickerLayout;

        MunicipalServiceAdapter mListAdapter;
        RecyclerView mRecyclerView;
        private GarmeroSkeletonView mSkeletonView;

        /// <summary>
        /// Read once from the intent in OnCreate, and decides whether Search fetches and shows
        /// customer services.
        /// </summary>
        private bool mShouldIncludeCustomerServices;
        /// <summary>
        /// Holds the latest search text. It stays null until the user types, and both fetch methods
        /// send it.
        /// </summary>
        private string mLastSearch;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The same slide animation is given for both the entering and exiting activity.
            OverridePendingTransition(Resource.Animation.anim_activity_right_to_left, Resource.Animation.anim_activity_right_to_left);

            SetToolbarTitle(Resource.String.billing_info_service_picker_title);

            mShouldIncludeCustomerServices = Intent.GetBooleanExtra("shouldIncludeCustomerServices", false);

            mListAdapter = new MunicipalServiceAdapter();
            // Header rows only label sections, so taps on them are ignored.
            mListAdapter.OnItemClicked += serviceModel =>
            {
                if (serviceModel.IsHeader)
                    return;

                // The picked item is bundled as the update for the caller before the screen closes
                // through the usual back path.
                SetNecessaryUpdate(BundleUtils.CreateModel(serviceModel.Item));
                OnBackPressed();
            };

            mRecyclerView = FindViewById<RecyclerView>(Resource.Id.recycler_view);
            mRecyclerView.SetAdapter(mListAdapter);
            ListUtils.SetUpDefault(mRecyclerView, this);

            mSkeletonView = FindViewById<GarmeroSkeletonView>(Resource.Id.skeleton_view);
            // The skeleton's retry action reruns Search with the current mLastSearch.
            mSkeletonView.OnTryAgainAction = Search;

            EnableSearch(Resource.String.search_by_name_or_municipal_service_code, text =>
            {
                mLastSearch = text;
                Search();
            });

            Search();
        }

        /// <summary>
        /// Guards Search, so a call made while a fetch is in flight returns at once without
        /// fetching.
        /// </summary>
        bool mIsLoading;
        /// <summary>
        /// * Authorized_municipal_service via API controla a paginação desse endpoint e por isso não passamos offset e limit.
        /// </summary>
        async void Search()
        {
            if (mIsLoading)
                return;

            mSkeletonView.StartLoading();
            mIsLoading = true;
            var mData = new List<GarmeroRecyclerViewHeaderValueModel<GenericInvoiceServiceModel>>();

            var municipalServices = await FetchMunicipalServices();
            // A null list means the request failed. The skeleton shows the network problem and the
            // flag is cleared so retry or a new search can run.
            if (municipalServices == null)
            {
                mSkeletonView.NetworkProblem();
                mIsLoading = false;
                return;
            }

            // Example: 2 customer services and 3 municipal services give a header, 2 rows, a
            // second header and 3 rows, 7 entries in all. With the flag off, only the 3 municipal
            // rows appear, with no header.
            if (mShouldIncludeCustomerServices)
            {
                var customerServices = await FetchCustomerServices();
                if (customerServices == null)
                {
                    mSkeletonView.NetworkProblem();
                    mIsLoading = false;
                    return;
                }

                // Each header is added only when its section has items, so an empty section leaves
                // no orphan header.
                if (customerServices.Any())
                    mData.Add(new GarmeroRecyclerViewHeaderValueModel<GenericInvoiceServiceModel>("SERVIÇOS CADASTRADOS"));

                customerServices.ForEach(customerService =>
                {
                    GenericInvoiceServiceModel item = new GenericInvoiceServiceModel(customerService);
                    mData.Add(new GarmeroRecyclerViewHeaderValueModel<GenericInvoiceServiceModel>(item));
                });

                if (municipalServices.Any())
                    mData.Add(new GarmeroRecyclerViewHeaderValueModel<GenericInvoiceServiceModel>("SERVIÇOS NÃO CADASTRADOS"));
            }

            municipalServices.ForEach(municipalService =>
            {
                GenericInvoiceServiceModel item = new GenericInvoiceServiceModel(municipalService);
                mData.Add(new GarmeroRecyclerViewHeaderValueModel<GenericInvoiceServiceModel>(item));
            });

            mListAdapter.SetData(mData);
            // Finishing is posted to the RecyclerView's queue, so the skeleton is removed only
            // after the view has handled the new data.
            mRecyclerView.Post(() => mSkeletonView.FinishLoading());
            mIsLoading = false;
        }

        private async Task<List<CustomerInvoiceServiceModel>> FetchCustomerServices()
        {
            // Fetched with the fixed arguments 0 and 100 plus the search text. A failed request
            // returns null, which Search treats as a network problem.
            ApiGenericRequest request = await ApiCustomerInvoiceServiceActions.List(0, 100, mLastSearch);
            return request.ResponseRequest ? request.ResponseList.Cast<ObjectListModel<CustomerInvoiceServiceModel>>().Data : null;
        }

        private async Task<List<InvoiceMuncipalServiceModel>> FetchMunicipalServices()
        {
            // Only the search text is sent. A failed request returns null.
            ApiGenericRequest request = await ApiCustomerInvoiceActions.MunicipalOptions(mLastSearch);
            return request.ResponseRequest ? request.ResponseList.Cast<ObjectListModel<InvoiceMuncipalServiceModel>>().Data : null;
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // The home button follows the same closing path as back, including the slide-out
            // animation.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Runs after the base back handling to apply the right-to-left close animation.
            ActivityUtils.CloseActivityToRight(this);
        }

        internal static void Start(Activity activity, bool shouldIncludeCustomerServices)
        {
            Android.Content.Intent intent = new Android.Content.Intent(activity, typeof(InvoiceServicePickerActivity));
            // The extra key must match the one read in OnCreate, or the flag falls back to false.
            intent.PutExtra("shouldIncludeCustomerServices", shouldIncludeCustomerServices);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
