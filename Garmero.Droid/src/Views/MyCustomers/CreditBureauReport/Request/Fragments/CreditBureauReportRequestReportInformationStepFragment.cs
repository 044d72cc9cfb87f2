/*
 * First wizard step when a customer is pre-selected: it shows what the report contains and what it
 * costs. Before advancing, it checks that the account may request a report for the customer's
 * person type. Texts name the document type derived from the request's person type, and the fee
 * comes from the account's credit bureau configuration. The opening is tracked both on first entry
 * and when the user comes back to this step.
 */
using Android.OS;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core;
using Garmero.Core.Extensions;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Interfaces;
using TextViewUtils = Garmero.Droid.TextViewUtils;
using ViewUtils = Garmero.Droid.ViewUtils;
using Android.Views;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Fragments
{
    public class CreditBureauReportRequestReportInformationStepFragment : CreditBureauReportRequestBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.credit_bureau_report_request_report_information_step_fragment;

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            FindViewById<CustomTextView>(Resource.Id.title).Text = AndroidString.Get(Resource.String.credit_bureau_report_request_report_information_title, StepHost.RequestDTO.PersonType.TranslateDocumentType());
            FindViewById<CustomTextView>(Resource.Id.description).Text = $"~color-PRIMARY!•!color~ Situação do {StepHost.RequestDTO.PersonType.TranslateDocumentType()} e score";

            // The fee depends on the person type: natural persons use NaturalPersonFee and every
            // other type uses LegalPersonFee, each formatted with the currency symbol.
            string reportFee = StepHost.RequestDTO.PersonType.IsNaturalPerson() ?
                                    UserSharedSettings.AccountConfig.CreditBureauReportConfig.NaturalPersonFee.FormatWithCurrencySymbol() :
                                    UserSharedSettings.AccountConfig.CreditBureauReportConfig.LegalPersonFee.FormatWithCurrencySymbol();

            var informationReportFeeText = FindViewById<CustomTextView>(Resource.Id.information_report_fee);

            // When the first request is free, the free-first-report text is used; it still
            // receives the regular fee and the document type as arguments.
            if (StepHost.WizardIndex.HasFirstRequestForFree)
            {
                informationReportFeeText.Text = AndroidString.Get(Resource.String.credit_bureau_report_request_information_report_fee_first_report_free, reportFee, StepHost.RequestDTO.PersonType.TranslateDocumentType());
            }
            else
            {
                informationReportFeeText.Text = AndroidString.Get(Resource.String.credit_bureau_report_request_information_report_fee, reportFee, StepHost.RequestDTO.PersonType.TranslateDocumentType());
            }

            ViewUtils.SetOnClickListener(view.FindViewById(Resource.Id.advance_button), () =>
            {
                // Validation follows the selected customer's person type. The first failing
                // message is shown with a correction action and the step does not advance. A
                // person type that is neither natural nor legal goes straight to NextStep.
                if (StepHost.SelectedCustomer.PersonTypeEnum.IsNaturalPerson() && !StepHost.WizardIndex.NaturalPersonRequestValidation.IsValid())
                {
                    GarmeroSnackbar.Build(this).WithText(StepHost.WizardIndex.NaturalPersonRequestValidation.FirstMessage()).WithActionText(Resource.String.corrigir).Show();
                    return;
                }

                if (StepHost.SelectedCustomer.PersonTypeEnum.IsLegalPerson() && !StepHost.WizardIndex.LegalPersonRequestValidation.IsValid())
                {
                    GarmeroSnackbar.Build(this).WithText(StepHost.WizardIndex.LegalPersonRequestValidation.FirstMessage()).WithActionText(Resource.String.corrigir).Show();
                    return;
                }

                StepHost.NextStep();
            });
        }

        public override void Init()
        {
            base.Init();

            // Init fires when the host moves onto this step and OnRestored when back navigation
            // returns to it, so the open event is logged on both paths.
            CreditBureauReportTracker.OnReportInformationOpen();
        }

        public override void OnRestored()
        {
            base.OnRestored();

            CreditBureauReportTracker.OnReportInformationOpen();
        }
    }
}
