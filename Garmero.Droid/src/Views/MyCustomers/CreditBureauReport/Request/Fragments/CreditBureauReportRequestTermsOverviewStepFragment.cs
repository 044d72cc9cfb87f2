/*
 * Terms overview step: a link opens the terms of use in a web view and the advance button moves on
 * to the agreement step. Click handlers are wired in Init, and the opening is tracked on Init and
 * again when the user returns from the agreement step.
 */
using Android.OS;
using AndroidX.ViewPager.Widget;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Interfaces;
using ViewUtils = Garmero.Droid.ViewUtils;
using Android.Views;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Fragments
{
    public class CreditBureauReportRequestTermsOverviewStepFragment : CreditBureauReportRequestBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.credit_bureau_report_request_terms_overview_step_fragment;

        public override void Init()
        {
            base.Init();

            ViewUtils.SetOnClickListener(view.FindViewById(Resource.Id.terms_link_text), () =>
            {
                WebViewHelper.OpenTermsOfUse(Activity);
            });

            ViewUtils.SetOnClickListener(view.FindViewById(Resource.Id.advance_button), StepHost.NextStep);

            // TrackOrigin tells the tracker whether the wizard started from a pre-selected
            // customer or from the empty state.
            CreditBureauReportTracker.OnAgreementOverviewStepOpen(StepHost.TrackOrigin);
        }

        public override void OnRestored()
        {
            base.OnRestored();

            CreditBureauReportTracker.OnAgreementOverviewStepOpen(StepHost.TrackOrigin);
        }
    }
}
