/*
 * Loads the credit bureau report index from the API and swaps in the child screen that fits the
 * answer. That screen is the report list when reports exist, otherwise an empty state chosen by
 * the account's person type. The fetch runs on a background task and hands its result back to the
 * main thread before views are touched. The skeleton view decides whether the request succeeded,
 * and its retry action reruns the fetch. The same fetch runs on first display and whenever an
 * update is signalled.
 */
using Android.OS;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.API.Actions.CreditBureauReport;
using Garmero.Core.Models.CreditBureauReport;
using Garmero.Droid.Components.SnackBar;
using ViewUtils = Garmero.Droid.ViewUtils;
using Android.Views;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Index.Fragments
{
    public class CreditBureauReportIndexFragment : BaseFragment
    {
        private GarmeroSkeletonView mSkeletonView;

        protected override int LayoutResource => Resource.Layout.credit_bureau_report_index_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mSkeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.skeleton_view);
            // Retry from the skeleton's error state reruns the whole fetch, so the index is
            // reloaded from the API rather than reusing the last response.
            mSkeletonView.OnTryAgainAction = Fetch;

            Fetch();
        }

        private void Fetch()
        {
            // The API call runs off the UI thread; only ProcessResponse is marshalled back, since
            // it touches views and the fragment manager.
            System.Threading.Tasks.Task.Factory.StartNew(async () =>
            {
                var result = await ApiCreditBureauReportActions.Index();
                await GarmeroMainThread.InvokeOnMainThreadAsync(() =>
                {
                    ProcessResponse(result);
                });
            });
        }

        private void ProcessResponse(ApiGenericRequest apiGenericRequest)
        {
            if (mSkeletonView.GetRequestResponse(apiGenericRequest))
            {
                apiGenericRequest.GetResponse(out CreditBureauReportIndexDTO index);

                BaseFragment fragment;

                if (index.HasReports)
                {
                    fragment = new CreditBureauReportListFragment();
                }
                else if (UserSharedSettings.CommercialInfo.IsFisica())
                {
                    fragment = new CreditBureauReportNaturalPersonEmptyStateFragment();
                }
                else
                {
                    fragment = new CreditBureauReportLegalPersonEmptyStateFragment();
                }

                // Replaces whatever sits in the activity's content container and commits at once;
                // the state-loss variant keeps the commit from throwing if the response arrives
                // after the activity has saved its state.
                Activity.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.content, fragment).CommitNowAllowingStateLoss();
            }
            else
            {
                // Network problems are shown by the skeleton view itself, so the snackbar is used
                // for other failures only.
                if (!mSkeletonView.HasNetworkProblem)
                {
                    GarmeroSnackbar.Show(Activity, apiGenericRequest);
                }
            }
        }

        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();

            Fetch();
        }
    }
}
