/*
 * Empty state for accounts with no reports that are not natural persons; its request button opens
 * the report request wizard.
 */
using Android.OS;
using Android.Views;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Activities;
using ViewUtils = Garmero.Droid.ViewUtils;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Index.Fragments
{
    public class CreditBureauReportLegalPersonEmptyStateFragment : BaseFragment
    {
        protected override int LayoutResource => Resource.Layout.credit_bureau_report_legal_person_empty_state_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewUtils.SetOnClickListener(view.FindViewById(Resource.Id.request_button), () =>
            {
                // Started without a customer, so the wizard begins at the person type step and
                // records its origin as the empty state.
                CreditBureauReportRequestHostActivity.Start(Activity);
            });
        }
    }
}
