/*
 * Collects who the credit bureau request is about: either a registered client picked in a search
 * view, or a typed CPF/CNPJ, plus the state where the check is made. Two card radios switch
 * between these paths, and each switch runs ResetFields and changes which inputs are visible.
 * Every choice writes straight into StepHost.RequestDTO (CustomerId, CpfCnpj, State) and
 * StepHost.SelectedCustomer, which the wizard host shares with the other steps. OnViewCreated
 * wires the handlers and assigns the view fields, and Init uses those fields, so Init must run
 * after it. ValidateAndProceed is the only way forward, and the search views get the first chance
 * at back presses.
 */
using System;

using AndroidX.AppCompat.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.CreditBureauReport;
using Garmero.Core.Models.State;
using Garmero.Droid.Components.EditTexts.MaterialTextInput;
using Garmero.Droid.Components.EditTexts.SearchView.State;
using Garmero.Droid.Components.Radios.CardRadio;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Views;
using Garmero.Core.Managers.Segment.Trackers;
using static Garmero.Droid.Utils.Views.ViewVisibilityUtils;
using RadioButton = Garmero.Droid.Components.Radios.CardRadio.RadioButton;
using InputType = Garmero.Droid.Managers.InputType;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Fragments {
    /// <summary>
    /// Wizard step to pick a registered client or type a CPF/CNPJ, and to set the state.
    /// </summary>
    public class CreditBureauReportRequestCustomerStepFragment : CreditBureauReportRequestBaseStepFragment {
        /// <summary>
        /// Search view for registered clients; picking one fills the client id and may fix the
        /// state.
        /// </summary>
        private CreditBureauReportRequestCustomerSearchView mCustomerSearchView;
        /// <summary>
        /// State picker; it is locked when the picked client already has a state, and enabled on
        /// the typed-document path.
        /// </summary>
        private StateSearchView mStateSearchView;
        private RadioButton mAlreadyRegisteredRadioButton;
        private RadioButton mNotRegisteredRadioButton;
        /// <summary>
        /// Holds the state picker; on the registered-client path it stays hidden until a client is
        /// picked.
        /// </summary>
        private LinearLayout mStateInformationLayout;
        private CustomTextInputEditText mCpfCnpjEditText;
        /// <summary>
        /// Disabled by Init until one of the two radios is checked.
        /// </summary>
        private GarmeroButton mAdvanceButton;

        protected override int LayoutResource => Resource.Layout.fragment_credit_bureau_report_request_customer;

        /// <summary>
        /// Wires handlers and assigns the view fields; it reads StepHost.RequestDTO, so the step
        /// host must already be set.
        /// </summary>
        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            mAlreadyRegisteredRadioButton = FindViewById<RadioButton>(Resource.Id.r_customer_already_registered);
            // Both radios share one handler, which tells them apart by reference.
            mAlreadyRegisteredRadioButton.CheckedChanged += OnCheckedChanged;

            mNotRegisteredRadioButton = FindViewById<RadioButton>(Resource.Id.r_customer_not_registered);
            mNotRegisteredRadioButton.CheckedChanged += OnCheckedChanged;

            mStateInformationLayout = FindViewById<LinearLayout>(Resource.Id.ll_state_information);

            mCustomerSearchView = FindViewById<CreditBureauReportRequestCustomerSearchView>(Resource.Id.s_customer_search);
            // Both search views get the wizard's step host frame as their ParentView.
            mCustomerSearchView.ParentView = FindViewById<FrameLayout>(Resource.Id.fl_credit_bureau_report_request_step_host);
            // The person type comes from the previous step; Init refreshes it each time the step
            // is shown.
            mCustomerSearchView.PersonType = StepHost.RequestDTO.PersonType;
            // Picking a client also shows the state layout that OnCheckedChanged hid, so the user
            // sees which state will be used.
            mCustomerSearchView.OnItemSelected += (CustomerModel model) => {
                ViewVisibilityUtils.SetVisible(mStateInformationLayout, true);
                mCustomerSearchView.Text = model.Name;
                StepHost.SelectedCustomer = model;
                StepHost.RequestDTO.CustomerId = model.Id;

                // A client with a stored state fixes the request state and locks the picker;
                // without one the user must choose.
                if (string.IsNullOrEmpty(model.State)) {
                    mStateSearchView.Enabled = true;
                    StepHost.RequestDTO.State = null;
                    mStateSearchView.Text = string.Empty;
                } else {
                    StepHost.RequestDTO.State = model.State;
                    mStateSearchView.Enabled = false;
                    // The DTO keeps the UF code taken from the client, while the field shows the
                    // matching state's full name.
                    mStateSearchView.Text = CityUtils.GetStateByUf(model.State).FullName;
                }
            };

            mCpfCnpjEditText = FindViewById<CustomTextInputEditText>(Resource.Id.et_customer_cpf_cnpj);
            // Runs on every text change, so any edit clears the error shown by ValidateAndProceed.
            mCpfCnpjEditText.TextChanged += (object sender, TextChangedEventArgs args) => {
                mCpfCnpjEditText.SetErrorMessage(false);
                // Only digits are stored, so the validator and the request never see the mask
                // characters.
                StepHost.RequestDTO.CpfCnpj = mCpfCnpjEditText.Text.RemoveAllExceptNumbers();
            };

            mStateSearchView = FindViewById<StateSearchView>(Resource.Id.ss_credit_bureau_report_state_search);
            mStateSearchView.ParentView = FindViewById<FrameLayout>(Resource.Id.fl_credit_bureau_report_request_step_host);
            // On the typed-document path this handler is the only place the state gets set, and it
            // stores the UF code rather than the displayed name.
            mStateSearchView.OnItemSelected += (StateDTO state) => {
                mStateSearchView.Text = state.FullName;
                StepHost.RequestDTO.State = state.Uf;
            };

            mAdvanceButton = FindViewById<GarmeroButton>(Resource.Id.bt_credit_bureau_report_advance);
            // Advancing goes through validation here rather than calling NextStep directly.
            mAdvanceButton.SetOnClickListener(ValidateAndProceed);
        }

        override public void Init() {
            base.Init();

            CreditBureauReportTracker.OnDefineCustomerStepOpen();
            // Every time the step is shown its fields are cleared, so a changed person type can't
            // leave a stale client or document behind.
            ResetFields();
            // Re-applied because the person type may have changed on the previous step after
            // OnViewCreated ran.
            mCustomerSearchView.PersonType = StepHost.RequestDTO.PersonType;

            // The radio choice survives the reset, so advancing stays enabled if one was already
            // made.
            if (mAlreadyRegisteredRadioButton.IsChecked || mNotRegisteredRadioButton.IsChecked) {
                mAdvanceButton.SetEnabledWithAlpha();
            } else {
                mAdvanceButton.SetDisabledWithAlpha();
            }

            var footerTextView = FindViewById<CustomTextView>(Resource.Id.ctv_fragment_credit_bureau_report_request_footer);

            // Person type selects the fee, radio texts, hints, placeholder mask and input type.
            // When the first request is free, the fee is still passed to the footer string.
            if (StepHost.RequestDTO.PersonType.IsNaturalPerson()) {
                var formattedFee = ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.CreditBureauReportConfig.NaturalPersonFee);
                footerTextView.Text = StepHost.WizardIndex.HasFirstRequestForFree ? AndroidString.Get(Resource.String.credit_bureau_report_footer_info_natural_person_free_first_time, formattedFee) : AndroidString.Get(Resource.String.credit_bureau_report_footer_info_natural_person, formattedFee);

                mAlreadyRegisteredRadioButton.Body = AndroidString.Get(Resource.String.credit_bureau_report_customer_already_registered_radio_button_description_natural_person);
                mNotRegisteredRadioButton.Body = AndroidString.Get(Resource.String.credit_bureau_report_customer_not_registered_radio_button_description_natural_person);

                mCustomerSearchView.Hint = "Nome ou CPF do cliente";
                mCpfCnpjEditText.InputLayout.Hint = "CPF do cliente";
                mCpfCnpjEditText.InputLayout.PlaceholderText = "000.000.000-00";
                // Sets the edit text's input handling to the CPF type, so it matches the
                // placeholder above.
                EditTextInputTypeManager.ApplyOn(mCpfCnpjEditText, InputType.CPF);
            } else {
                var formattedFee = ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.CreditBureauReportConfig.LegalPersonFee);
                footerTextView.Text = StepHost.WizardIndex.HasFirstRequestForFree ? AndroidString.Get(Resource.String.credit_bureau_report_footer_info_legal_person_free_first_time, formattedFee) : AndroidString.Get(Resource.String.credit_bureau_report_footer_info_legal_person, formattedFee);

                mAlreadyRegisteredRadioButton.Body = AndroidString.Get(Resource.String.credit_bureau_report_customer_already_registered_radio_button_description_legal_person);
                mNotRegisteredRadioButton.Body = AndroidString.Get(Resource.String.credit_bureau_report_customer_not_registered_radio_button_description_legal_person);

                mCustomerSearchView.Hint = "Nome ou CNPJ do cliente";
                mCpfCnpjEditText.InputLayout.Hint = "CNPJ do cliente";
                mCpfCnpjEditText.InputLayout.PlaceholderText = "00.000.000/0000-00";
                EditTextInputTypeManager.ApplyOn(mCpfCnpjEditText, InputType.CNPJ);
            }
        }

        /// <summary>
        /// Handles both radios. Hiding and showing views here keeps exactly one input path visible
        /// at a time.
        /// </summary>
        private void OnCheckedChanged(object sender, RadioButton e) {
            // Runs on uncheck too; only the newly checked button acts, otherwise the fields would
            // reset twice.
            if (!e.IsChecked) return;

            // Clears the previous path's data, so a typed document can't travel with a chosen
            // client, or the reverse.
            ResetFields();

            if (e == mAlreadyRegisteredRadioButton) {
                ViewVisibilityUtils.SetParentVisible(mCpfCnpjEditText, false);
                ViewVisibilityUtils.SetVisible(mCustomerSearchView, true);
                ViewVisibilityUtils.SetVisible(mStateInformationLayout, false);
                // The state picker stays disabled until a client is picked; OnItemSelected then
                // enables it only when that client has no stored state.
                mStateSearchView.Enabled = false;
            } else {
                ViewVisibilityUtils.SetParentVisible(mCpfCnpjEditText, true);
                ViewVisibilityUtils.SetVisible(mCustomerSearchView, false);
                ViewVisibilityUtils.SetVisible(mStateInformationLayout, true);
                mStateSearchView.Enabled = true;
            }

            // Either choice lets the user try to advance; ValidateAndProceed then catches missing
            // input.
            mAdvanceButton.SetEnabledWithAlpha();
        }

        /// <summary>
        /// Clears each field on screen together with its matching request value, so the view and
        /// RequestDTO don't disagree. The radio choice and PersonType are left as they are.
        /// </summary>
        private void ResetFields() {
            mStateSearchView.Text = string.Empty;
            StepHost.RequestDTO.State = null;

            mCustomerSearchView.Text = string.Empty;
            StepHost.RequestDTO.CustomerId = null;
            StepHost.SelectedCustomer = null;

            mCpfCnpjEditText.Clear();
            StepHost.RequestDTO.CpfCnpj = null;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so only one error shows. For example,
        /// on the typed-document path with an empty document, the user sees the "Informe o CPF"
        /// message and the state is never checked.
        /// </summary>
        private void ValidateAndProceed() {
            if (mAlreadyRegisteredRadioButton.IsChecked && string.IsNullOrEmpty(StepHost.RequestDTO.CustomerId)) {
                mCustomerSearchView.ErrorMessage = "Selecione o cliente que deseja consultar.";
                return;
            }

            if (mNotRegisteredRadioButton.IsChecked) {
                if (string.IsNullOrEmpty(StepHost.RequestDTO.CpfCnpj)) {
                    mCpfCnpjEditText.SetErrorMessage(true, "Informe o " + (StepHost.RequestDTO.PersonType.IsNaturalPerson() ? "CPF" : "CNPJ") + " que deseja consultar.");
                    return;
                } else if (!CpfCnpjValidator.Validate(StepHost.RequestDTO.CpfCnpj)) {
                    mCpfCnpjEditText.SetErrorMessage(true, "O " + (StepHost.RequestDTO.PersonType.IsNaturalPerson() ? "CPF" : "CNPJ") + " informado é inválido.");
                    return;
                }
            }

            // The state check applies to both paths, so a registered client with no stored state
            // still needs one picked.
            if (StepHost.RequestDTO.State == null) {
                mStateSearchView.ErrorMessage = "Selecione o estado em que deseja realizar a consulta.";
                return;
            }

            // Reached only when every check above has passed.
            StepHost.NextStep();
        }

        /// <summary>
        /// The null checks cover a back press that arrives before OnViewCreated has assigned the
        /// views.
        /// </summary>
        public override bool OnBackPressed() {
            if (mCustomerSearchView != null) {
                if (mCustomerSearchView.OnBackPressed()) {
                    // An open search dropdown takes the back press first; false keeps the wizard
                    // from going back a step.
                    return false;
                }
            }

            if (mStateSearchView != null) {
                if (mStateSearchView.OnBackPressed()) {
                    // Same rule for the state dropdown: if it consumes the back press, the wizard
                    // stays on this step.
                    return false;
                }
            }

            // With no dropdown to close, the base step fragment decides how the back press is
            // handled.
            return base.OnBackPressed();
        }

        /// <summary>
        /// Only the step-open event is sent again here; this override leaves the fields as they
        /// are.
        /// </summary>
        override public void OnRestored() {
            base.OnRestored();
            CreditBureauReportTracker.OnDefineCustomerStepOpen();
        }
    }
}
