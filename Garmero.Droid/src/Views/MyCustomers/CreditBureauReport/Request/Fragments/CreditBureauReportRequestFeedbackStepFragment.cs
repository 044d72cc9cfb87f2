/*
 * Builds the final feedback screen of the credit bureau report request flow from the data held by
 * the step host. Init chooses the success or error branch by whether the host holds a report, and
 * tracks that outcome with the host's track origin. It then fills the icon, title and subtitle. On
 * success a download starts at once and again whenever the subtitle is tapped. Both branches wire
 * the close button and mark the activity as needing an update.
 */
using System;

using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Activities;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Fragments {
    public class CreditBureauReportRequestFeedbackStepFragment : CreditBureauReportRequestBaseStepFragment {
        protected override int LayoutResource => Resource.Layout.fragment_credit_bureau_report_request_feedback;

        public override void Init() {
            base.Init();

            BaseActivity.SupportActionBar.SetHomeAsUpIndicator(DrawableUtils.GetDrawableCompat(Resource.Drawable.ic_close_black, ColorUtils.WHITE));

            var feedbackImageView = FindViewById<CustomImageView>(Resource.Id.civ_credit_bureau_report_request_feedback);
            var feedbackTitle = FindViewById<CustomTextView>(Resource.Id.ctv_credit_bureau_report_request_request_feedback_title);
            var feedbackSubtitle = FindViewById<CustomTextView>(Resource.Id.bt_credit_bureau_report_download_receipt);
            // Natural persons get the CPF label and all others CNPJ. The label fills the string
            // placeholders in both branches.
            var personDocumentType = StepHost.RequestDTO.PersonType.IsNaturalPerson() ? "CPF" : "CNPJ";

            if (StepHost.CreditBureauReport != null) {
                CreditBureauReportTracker.OnSuccessStep(StepHost.TrackOrigin);

                feedbackImageView.SetImageResource(Resource.Drawable.ic_circle_check_complaint_center);
                feedbackTitle.Text = AndroidString.Get(Resource.String.credit_bureau_report_feedback_success_title, personDocumentType);
                feedbackSubtitle.Text = AndroidString.Get(Resource.String.credit_bureau_report_feedback_success_subtitle, personDocumentType, CpfCnpjMaskViewModel.Mask(StepHost.CreditBureauReport.CpfCnpj));

                feedbackSubtitle.SetOnClickListener(() => {
                    AndroidDownloadUtils.DownloadCreditBureauReport(this.BaseActivity, StepHost.CreditBureauReport);
                });

                // The download runs as soon as success is shown; the click listener above lets the
                // user repeat it.
                AndroidDownloadUtils.DownloadCreditBureauReport(this.BaseActivity, StepHost.CreditBureauReport);
            } else {
                CreditBureauReportTracker.OnErrorStep(StepHost.TrackOrigin);

                feedbackImageView.SetImageResource(Resource.Drawable.ic_info_circle_red);
                feedbackTitle.Text = AndroidString.Get(Resource.String.credit_bureau_report_feedback_error_title, personDocumentType);
                // The request's own CpfCnpj is used first, and the selected customer's only when
                // that is null.
                feedbackSubtitle.Text = AndroidString.Get(Resource.String.credit_bureau_report_feedback_error_subtitle, personDocumentType, CpfCnpjMaskViewModel.Mask(StepHost.RequestDTO.CpfCnpj ?? StepHost.SelectedCustomer.CpfCnpj), personDocumentType);
            }

            // Closing finishes the activity with a slide-down transition, whichever branch ran.
            view.FindViewById(Resource.Id.ctv_credit_bureau_report_close).SetOnClickListener(() => {
                ActivityUtils.CloseActivityToDown(BaseActivity);
            });

            BaseActivity.SetNecessaryUpdate();
        }
    }
}
