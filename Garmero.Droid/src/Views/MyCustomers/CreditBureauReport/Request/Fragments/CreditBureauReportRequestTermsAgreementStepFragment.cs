/*
 * Terms agreement step: it shows the wizard index's terms text and keeps the submit button
 * disabled until the consent checkbox is ticked, then submits the request through the host. Its
 * opening is tracked with the host's track origin.
 */
using Android.OS;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Interfaces;
using TextViewUtils = Garmero.Droid.TextViewUtils;
using ViewUtils = Garmero.Droid.ViewUtils;
using Android.Views;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Fragments
{
    public class CreditBureauReportRequestTermsAgreementStepFragment : CreditBureauReportRequestBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.credit_bureau_report_request_terms_agreement_step_fragment;

        public override void Init()
        {
            base.Init();

            TextViewUtils.SetTextViewText(View, Resource.Id.description, StepHost.WizardIndex.Terms);

            var advanceButton = FindViewById<GarmeroButton>(Resource.Id.advance_button);
            // The button starts disabled each time Init runs, and the checkbox handler toggles it
            // on every change, so unticking disables it again.
            ViewUtils.SetDisabledWithAlpha(advanceButton);
            // Submitting here calls RequestReport directly, because this is the last step before
            // feedback.
            ViewUtils.SetOnClickListener(advanceButton, StepHost.RequestReport);

            FindViewById<CheckBox>(Resource.Id.consent_checkbox).CheckedChange += (sender, args) =>
            {
                if (args.IsChecked)
                {
                    ViewUtils.SetEnabledWithAlpha(advanceButton);
                }
                else
                {
                    ViewUtils.SetDisabledWithAlpha(advanceButton);
                }
            };

            CreditBureauReportTracker.OnAgreementStepOpen(StepHost.TrackOrigin);
        }

        public override void OnRestored()
        {
            base.OnRestored();

            CreditBureauReportTracker.OnAgreementStepOpen(StepHost.TrackOrigin);
        }
    }
}
