/*
 * Summary step of the request wizard: it shows the customer, the fee and the state the report will
 * cover, and makes the user pick a state when none is set yet. What the advance button does
 * depends on the wizard index. Without terms it submits the request directly; with terms it moves
 * on to the terms steps. Views are looked up once in OnViewCreated, while Init fills them from
 * host state each time the host moves onto this step.
 */
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.State;
using Garmero.Droid.Components.EditTexts.SearchView.State;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Interfaces;
using TextViewUtils = Garmero.Droid.TextViewUtils;
using ViewUtils = Garmero.Droid.ViewUtils;
using ViewVisibilityUtils = Garmero.Droid.Utils.Views.ViewVisibilityUtils;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Fragments
{
    public class CreditBureauReportRequestSummaryStepFragment : CreditBureauReportRequestBaseStepFragment
    {
        private GarmeroDisplayText mNameDisplayText;
        private GarmeroDisplayText mCpfCnpjDisplayText;
        private GarmeroDisplayText mValueDisplayText;
        private GarmeroDisplayText mStateDisplayText;
        private LinearLayout mStateInformationLayout;
        private StateSearchView mStateSearchView;
        protected override int LayoutResource => Resource.Layout.credit_bureau_report_request_summary_step_fragment;

        public override void OnViewCreated(global::Android.Views.View view, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mNameDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.name_display_text);
            mCpfCnpjDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.cpf_cnpj_display_text);
            mValueDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.value_display_text);
            mStateDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.state_display_text);
            mStateInformationLayout = FindViewById<LinearLayout>(Resource.Id.state_information_layout);
            mStateSearchView = FindViewById<StateSearchView>(Resource.Id.state_search_view);

            var advanceButton = FindViewById<GarmeroButton>(Resource.Id.advance_button);
            // Empty terms means no terms pages follow, so this button submits the request itself.
            if (string.IsNullOrEmpty(StepHost.WizardIndex.Terms))
            {
                advanceButton.SetText(Resource.String.consultar);
                advanceButton.SetGarmeroStyle(GarmeroButtonStyle.PINK);

                ViewUtils.SetOnClickListener(advanceButton, () =>
                {
                    // A missing state blocks both button variants: the error is shown on the state
                    // search view and nothing is sent or advanced.
                    if (string.IsNullOrEmpty(StepHost.RequestDTO.State))
                    {
                        mStateSearchView.ErrorMessage = "Selecione o estado em que deseja realizar a consulta.";
                        return;
                    }

                    StepHost.RequestReport();
                });
            }
            else
            {
                advanceButton.SetText(Resource.String.accept_and_advance);
                advanceButton.SetGarmeroStyle(GarmeroButtonStyle.BLUE);

                ViewUtils.SetOnClickListener(advanceButton, () =>
                {
                    if (string.IsNullOrEmpty(StepHost.RequestDTO.State))
                    {
                        mStateSearchView.ErrorMessage = "Selecione o estado em que deseja realizar a consulta.";
                        return;
                    }

                    StepHost.NextStep();
                });
            }
        }

        public override void Init()
        {
            base.Init();

            // A pre-selected customer supplies the name and document. Otherwise the name row is
            // hidden and only the document already stored in the request DTO by the earlier steps
            // is shown.
            if (StepHost.SelectedCustomer != null)
            {
                // A blank or whitespace-only name hides the row instead of showing it empty.
                if (string.IsNullOrWhiteSpace(StepHost.SelectedCustomer.Name))
                {
                    ViewVisibilityUtils.SetVisible(mNameDisplayText, false);
                }
                else
                {
                    ViewVisibilityUtils.SetVisible(mNameDisplayText, true);
                    mNameDisplayText.Text = StepHost.SelectedCustomer.Name;
                }

                mCpfCnpjDisplayText.Text = CpfCnpjMaskViewModel.Mask(StepHost.SelectedCustomer.CpfCnpj);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mNameDisplayText, false);
                mCpfCnpjDisplayText.Text = CpfCnpjMaskViewModel.Mask(StepHost.RequestDTO.CpfCnpj);
            }

            mStateSearchView.ParentView = FindViewById<FrameLayout>(Resource.Id.summary_layout);

            // With no state yet, the picker is shown, and each selection writes the state's Uf
            // into the request DTO and its full name into the field. With a state already set,
            // only its full name is displayed.
            if (string.IsNullOrEmpty(StepHost.RequestDTO.State))
            {
                ViewVisibilityUtils.SetVisible(mStateDisplayText, false);
                ViewVisibilityUtils.SetVisible(mStateInformationLayout, true);

                mStateSearchView.OnItemSelected += (StateDTO state) =>
                {
                    mStateSearchView.Text = state.FullName;
                    StepHost.RequestDTO.State = state.Uf;
                };
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mStateDisplayText, true);
                ViewVisibilityUtils.SetVisible(mStateInformationLayout, false);

                mStateDisplayText.Text = CityUtils.GetStateByUf(StepHost.RequestDTO.State).FullName;
            }

            // A free first request replaces the price with a highlighted first-request-free label;
            // otherwise the fee is picked by person type, the same way as on the information step.
            if (StepHost.WizardIndex.HasFirstRequestForFree)
            {
                mValueDisplayText.Text = "~color-PRIMARY!1ª consulta gratuita!color~";
            }
            else
            {
                mValueDisplayText.Text = StepHost.RequestDTO.PersonType.IsNaturalPerson() ?
                                            UserSharedSettings.AccountConfig.CreditBureauReportConfig.NaturalPersonFee.FormatWithCurrencySymbol() :
                                            UserSharedSettings.AccountConfig.CreditBureauReportConfig.LegalPersonFee.FormatWithCurrencySymbol();
            }
        }
    }
}
