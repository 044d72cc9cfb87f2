/*
 * First wizard step: records in StepHost.RequestDTO.PersonType whether the check is for a natural
 * person or a legal person. Each card radio can be disabled by the account validations in
 * StepHost.WizardIndex. The card titles show the configured fee, struck out when the first request
 * is free. The advance button calls StepHost.NextStep directly and starts disabled, and only
 * choosing a type enables it. All wiring happens in OnViewCreated, while Init and OnRestored only
 * send the tracking event.
 */
using Android.Views;
using Garmero.Core;
using Garmero.Core.Extensions;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.Radios.CardRadio;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Fragments {
    /// <summary>
    /// First step: choose between a natural person (CPF) or a legal person (CNPJ) check.
    /// </summary>
    public class CreditBureauReportRequestPersonTypeStepFragment : CreditBureauReportRequestBaseStepFragment {
        protected override int LayoutResource => Resource.Layout.fragment_credit_bureau_report_request_person_type;

        /// <summary>
        /// Reads StepHost.WizardIndex and the account's bureau config, so both must be loaded
        /// before this view is created.
        /// </summary>
        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            var headerTextView = FindViewById<CustomTextView>(Resource.Id.ctv_fragment_credit_bureau_report_request_header);
            var naturalPersonRadioButton = FindViewById<RadioButton>(Resource.Id.r_create_natural_person_customer);
            var legalPersonRadioButton = FindViewById<RadioButton>(Resource.Id.r_create_legal_person_customer);

            // A type the account can't request is disabled, with the first validation message
            // shown as the reason.
            if (!StepHost.WizardIndex.NaturalPersonRequestValidation.IsValid()) {
                // Disable takes the first validation message as the reason shown on the card.
                naturalPersonRadioButton.Disable(StepHost.WizardIndex.NaturalPersonRequestValidation.FirstMessage());
            }

            if (!StepHost.WizardIndex.LegalPersonRequestValidation.IsValid()) {
                legalPersonRadioButton.Disable(StepHost.WizardIndex.LegalPersonRequestValidation.FirstMessage());
            }

            // Both fees are formatted once and used in either title style below.
            var formattedNaturalPersonFee = ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.CreditBureauReportConfig.NaturalPersonFee);
            var formattedLegalPersonFee = ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.CreditBureauReportConfig.LegalPersonFee);

            if (StepHost.WizardIndex.HasFirstRequestForFree) {
                headerTextView.SetText(Resource.String.credit_bureau_report_fragment_person_type_header_first_time);
                // The inline markup strikes the fee out, showing the first request is free.
                naturalPersonRadioButton.Title = "Consultar Pessoa Física ~strike!~color-BLACK_12!" + formattedNaturalPersonFee + "!color~!strike~";
                legalPersonRadioButton.Title = "Consultar Pessoa Jurídica ~strike!~color-BLACK_12!" + formattedLegalPersonFee + "!color~!strike~";
            } else {
                headerTextView.SetText(Resource.String.credit_bureau_report_fragment_person_type_header);
                // Without a free first request, the same inline markup shows the fee in bold
                // instead of struck out.
                naturalPersonRadioButton.Title = "Consultar Pessoa Física ~bold!" + formattedNaturalPersonFee + "!bold~";
                legalPersonRadioButton.Title = "Consultar Pessoa Jurídica ~bold!" + formattedLegalPersonFee + "!bold~";
            }

            var advanceButton = FindViewById<GarmeroButton>(Resource.Id.bt_credit_bureau_report_advance);
            // NextStep is bound with no check of its own, so keeping the button disabled is the
            // only guard against advancing without a type.
            advanceButton.SetOnClickListener(StepHost.NextStep);
            // Advance stays off until a type is picked.
            advanceButton.SetDisabledWithAlpha();

            // Logs the tap, then writes the type into the shared DTO that the customer step reads
            // when it opens.
            naturalPersonRadioButton.CheckedChanged += (sender, button) => {
                MobileAlertManager.TrackAction("CreditBureauReportRequestPersonTypeStepFragment.OnViewCreated", "naturalPersonRadioButton");
                StepHost.RequestDTO.PersonType = PersonTypeEnum.FISICA;
                advanceButton.SetEnabledWithAlpha();
            };

            legalPersonRadioButton.CheckedChanged += (sender, button) => {
                MobileAlertManager.TrackAction("CreditBureauReportRequestPersonTypeStepFragment.OnViewCreated", "legalPersonRadioButton");
                StepHost.RequestDTO.PersonType = PersonTypeEnum.JURIDICA;
                advanceButton.SetEnabledWithAlpha();
            };

            // A choice already checked at creation (e.g. after recreation) is recorded here,
            // because the change handlers didn't fire for it; an alert is also logged.
            if (legalPersonRadioButton.IsChecked || naturalPersonRadioButton.IsChecked) {
                // ValidateParameters builds log text from both checked states, and that text is
                // added to the alert message.
                var validationLog = MobileAlertManager.ValidateParameters(legalPersonRadioButton.IsChecked, naturalPersonRadioButton.IsChecked);
                MobileAlertManager.Alert("CreditBureauReportRequestPersonTypeStepFragment.OnViewCreated", "Abriu a tela com uma opção já selecionada\n" + validationLog);
                // If both radios were somehow checked, the legal person type is recorded, because
                // the ternary tests legal first.
                StepHost.RequestDTO.PersonType = legalPersonRadioButton.IsChecked ? PersonTypeEnum.JURIDICA : PersonTypeEnum.FISICA;
                advanceButton.SetEnabledWithAlpha();
            }
        }

        /// <summary>
        /// Only sends the step-open event; this step's state is set up in OnViewCreated.
        /// </summary>
        public override void Init() {
            base.Init();
            CreditBureauReportTracker.OnSelectCustomerTypeStepOpen();
        }

        /// <summary>
        /// Sends the same event on restore, so returning to this step is tracked like a fresh open.
        /// </summary>
        public override void OnRestored() {
            base.OnRestored();
            CreditBureauReportTracker.OnSelectCustomerTypeStepOpen();
        }
    }
}
