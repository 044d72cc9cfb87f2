/*
 * Pages through the reports. RetrieveList asks the server for the next page starting at the
 * adapter's current count. It creates the adapter on the first page and appends later pages to it.
 * Scrolling near the end calls RetrieveList directly. Search, retry and OnUpdateNecessary go
 * through ResetValuesAndSearch, which drops the adapter so the next request starts at offset 0.
 * mLoading and mHasMore keep requests from overlapping or going past the last page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.API.Actions.CreditBureauReport;
using Garmero.Core.Models.CreditBureauReport;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Activities;
using ViewUtils = Garmero.Droid.ViewUtils;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Index.Fragments
{
    /// <summary>
    /// Paged list of the reports already requested, searchable by customer name or CPF/CNPJ. A tap
    /// downloads the report, or explains why it cannot be downloaded yet. The button opens the
    /// request wizard.
    /// </summary>
    public class CreditBureauReportListFragment : BaseFragment
    {
        /// <summary>
        /// Number of rows left below the visible window that triggers the next page. With 40 rows
        /// loaded, more are requested once first plus visible reaches 35.
        /// </summary>
        private const int loadNextItemsThreshold = 5;

        /// <summary>
        /// Kept across pages, so the search text applies to every later page and to retries.
        /// </summary>
        private readonly CreditBureauReportFilterDTO mFilter = new CreditBureauReportFilterDTO();
        private ListView mListView;
        private TextView mEmptyText;
        private GarmeroSkeletonView mSkeletonView;
        private CreditBureauReportListAdapter mAdapter;
        private bool mHasMore = true;
        /// <summary>
        /// True only while a request is awaited, so a scroll during a request does not start a
        /// second one for the same offset.
        /// </summary>
        private bool mLoading;

        protected override int LayoutResource => Resource.Layout.credit_bureau_report_list_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mListView = view.FindViewById<ListView>(Resource.Id.list);
            mListView.ItemClick += OnItemClick;
            mListView.Scroll += KeepScrollingInfinitely;

            mEmptyText = view.FindViewById<TextView>(Resource.Id.empty_text);

            mSkeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.skeleton_view);
            // Retrying restarts from the first page with the current filter.
            mSkeletonView.OnTryAgainAction = async () => await ResetValuesAndSearch();

            ViewUtils.SetOnClickListener(view.FindViewById(Resource.Id.request_button), () =>
            {
                CreditBureauReportRequestHostActivity.Start(Activity);
            });

            EnableSearch(Resource.String.credit_bureau_report_search_title, async (text) =>
            {
                mFilter.CustomerNameOrCpfCpnj = text;
                await ResetValuesAndSearch();
            });

            // The first load is posted to the UI thread rather than awaited. It starts at offset 0
            // because mAdapter is still null.
            Activity.RunOnUiThread(async () => await RetrieveList());
        }

        private async Task RetrieveList()
        {
            // IsAdded stops requests once the fragment has left its activity.
            if (!mHasMore || mLoading || !IsAdded) return;

            mLoading = true;
            // The offset is the number of rows already held. A null adapter, on the first page or
            // after a reset, gives 0.
            var response = await ApiCreditBureauReportActions.List(mAdapter?.Count ?? 0, Global.pageSize, mFilter);
            mLoading = false;

            // Checked again because the fragment may have been detached during the await.
            if (!IsAdded) return;

            // GetRequestResponse decides success. On failure the snackbar shows only when the
            // skeleton view has not taken the case as a network problem.
            if (mSkeletonView.GetRequestResponse(response))
            {
                var reports = (ObjectListModel<CreditBureauReportDTO>)response.ResponseList;

                if (mAdapter == null)
                {
                    // A null Data list on the first page becomes an empty list, so Count and the
                    // empty state still work.
                    mAdapter = new CreditBureauReportListAdapter(Activity, reports.Data ?? new List<CreditBureauReportDTO>());
                    mListView.Adapter = mAdapter;
                }
                else
                {
                    mAdapter.FeedData(reports.Data);
                }

                // When there are zero reports, the empty text replaces the list.
                ViewVisibilityUtils.SetVisible(mEmptyText, mAdapter.Count == 0);
                ViewVisibilityUtils.SetVisible(mListView, mAdapter.Count > 0);

                // Once the server reports no more pages, later scroll-triggered calls return at
                // once.
                mHasMore = reports.HasMore;
                mSkeletonView.FinishLoading();
            }
            else if (!mSkeletonView.HasNetworkProblem)
            {
                GarmeroSnackbar.Show(Activity, response);
            }
        }

        private async Task ResetValuesAndSearch()
        {
            mSkeletonView.StartLoading();
            // Dropping the adapter makes the next offset 0 and makes RetrieveList build a fresh
            // adapter, so old rows are replaced rather than appended. If a load is already
            // running, mLoading makes RetrieveList return without fetching.
            mAdapter = null;
            mHasMore = true;
            await RetrieveList();
        }

        private void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // After a reset the list view can still show old rows while mAdapter is null. Taps in
            // that window are ignored.
            if (mAdapter == null) return;

            var report = mAdapter[e.Position];

            // A report with download validations is not ready; the first reason is shown.
            if (report.CanBeDownloadedValidation != null && report.CanBeDownloadedValidation.Any())
            {
                MaterialDialogManager.Create(Activity, "Consulta indisponível", report.CanBeDownloadedValidation.First().Description)
                    .SetPositiveButton(Resource.String.ok);
                return;
            }

            // Uses BaseActivity when it is set, otherwise casts the host activity.
            AndroidDownloadUtils.DownloadCreditBureauReport(BaseActivity ?? (BaseCompatActivity)Activity, report);
        }

        /// <summary>
        /// Any exception from loading is swallowed here, because this async void handler has no
        /// caller to receive it.
        /// </summary>
        private async void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
            try
            {
                // TotalItemCount counts the list view's rows, which come from mAdapter once it is
                // set.
                if (args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount - loadNextItemsThreshold)
                    await RetrieveList();
            }
            catch { }
        }

        public override async void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            await ResetValuesAndSearch();
        }

        /// <summary>
        /// One row per report: customer name (or the CPF/CNPJ when there is no customer), the
        /// masked CPF/CNPJ and the request date.
        /// </summary>
        private class CreditBureauReportListAdapter : BaseAdapter<CreditBureauReportDTO>
        {
            private readonly Activity mActivity;
            /// <summary>
            /// The list passed in is appended to, so the first page's list object grows with each
            /// later page.
            /// </summary>
            private readonly List<CreditBureauReportDTO> mReports;

            public CreditBureauReportListAdapter(Activity activity, List<CreditBureauReportDTO> reports)
            {
                mActivity = activity;
                mReports = reports;
            }

            public override CreditBureauReportDTO this[int position] => mReports[position];
            public override int Count => mReports.Count;
            public override long GetItemId(int position) => position;

            public void FeedData(IEnumerable<CreditBureauReportDTO> reports)
            {
                if (reports == null) return;

                mReports.AddRange(reports);
                NotifyDataSetChanged();
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A new row is inflated for every position, and convertView is not reused.
                View view = mActivity.LayoutInflater.Inflate(Resource.Layout.credit_bureau_report_list_item_layout, null, false);
                var report = this[position];
                string cpfCnpj = CpfCnpjMaskViewModel.Mask(report.CpfCnpj);

                // When there is no customer, the masked CPF/CNPJ also serves as the title.
                view.FindViewById<TextView>(Resource.Id.name_text).Text = report.Customer?.Name ?? cpfCnpj;
                view.FindViewById<TextView>(Resource.Id.cpf_cnpj_text).Text = cpfCnpj;
                view.FindViewById<TextView>(Resource.Id.date_text).Text = DateFormat.GetDateStringFormatted(report.DateCreated);

                return view;
            }
        }
    }
}
