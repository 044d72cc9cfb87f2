/*
 * Collects the company name and type, and its behaviour depends on whether the CNPJ lookup
 * returned data. Without that data, the name is typed freely. With it, the name is picked from the
 * returned names and the type field is hidden when the server already supplied a type. Every
 * change writes into Data and calls OnDataChanged, and Proceed copies Company into Name before
 * saving.
 */
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class ExternalOnboardingCompanyStepView : BaseExternalOnboardingStepView
    {
        private CrossEditText mCompanyNameText;
        private CrossEditText mCompanyTypeText;

        public ExternalOnboardingCompanyStepView(ExternalOnboardingHostActivity activity)
            : base(activity, Resource.Layout.external_onboarding_company_step_view)
        {
        }

        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);
            
            mCompanyNameText = FindViewById<CrossEditText>(Resource.Id.company_name_text);
            mCompanyTypeText = FindViewById<CrossEditText>(Resource.Id.company_type_text);
        }

        public override void FillFields()
        {
            base.FillFields();

            mCompanyNameText.Text = Data.Company;
            mCompanyNameText.Hint = AndroidString.Get(Resource.String.company_name_title);

            // Handlers are assigned with =, so refilling the step replaces them rather than
            // stacking them.
            if (ObjectUtils.IsNull(Data.RevenueService))
            {
                mCompanyNameText.SetInputType(CrossEditTextInputType.COMPANY_NAME);
                mCompanyNameText.OnTextChanged = () =>
                {
                    mCompanyNameText.ErrorMessage = null;

                    Data.Company = mCompanyNameText.Text;
                    OnDataChanged();
                };
            }
            else
            {
                mCompanyNameText.SetInputType(CrossEditTextInputType.SELECT);
                mCompanyNameText.OnClick = () =>
                {
                    ExternalOnboardingCompanyNameActivity.Start(companyName =>
                    {
                        mCompanyNameText.ErrorMessage = null;

                        mCompanyNameText.Text = companyName;

                        Data.Company = companyName;
                        OnDataChanged();
                    });
                };
            }

            // The type picker is shown when there is no lookup data or the lookup lacks a type.
            if (ObjectUtils.IsNull(Data.RevenueService) || ObjectUtils.IsNull(Data.RevenueService.CompanyType))
            {
                ViewVisibilityUtils.SetVisible(mCompanyTypeText, true);
                mCompanyTypeText.OnClick = () =>
                {
                    ExternalOnboardingCompanyTypeSelectActivity.Start(item =>
                    {
                        mCompanyTypeText.ErrorMessage = null;

                        mCompanyTypeText.Text = item.Translate();
                        Data.CompanyType = item;

                        OnDataChanged();
                    });
                };

                // In this case, Go on the name keyboard opens the type picker.
                mCompanyNameText.OnActionGo = () =>
                {
                    mCompanyTypeText.OnClick();
                };
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mCompanyTypeText, false);
            }
            
            // Fills the type text even when the field is hidden. IsAbleToProceed checks that text,
            // so a server-supplied type must be reflected here for the step to pass.
            if (Data.GetCompanyType() != null)
            {
                mCompanyTypeText.Text = Data.GetCompanyType().Translate();
            }
        }

        public override async Task<bool> Proceed()
        {
            // Name is overwritten with the company name before saving, replacing whatever the name
            // step stored.
            Data.Name = Data.Company;

            return await SaveCommercialInfo();
        }
        
        public override bool IsAbleToProceed()
        {
            return StringUtils.IsNullOrEmpty(mCompanyNameText.Text) == false
                   && StringUtils.IsNullOrEmpty(mCompanyTypeText.Text) == false;
        }

        /// <summary>
        /// Both fields are checked independently, so both errors can appear at once.
        /// </summary>
        public override void NotAbleToProceedWarning()
        {
            if (StringUtils.IsNullOrEmpty(mCompanyNameText.Text))
            {
                mCompanyNameText.ErrorMessage = "É necessário informar o nome de sua empresa.";
            }

            if (StringUtils.IsNullOrEmpty(mCompanyTypeText.Text))
            {
                mCompanyTypeText.ErrorMessage = "É necessário selecionar o tipo de sua empresa.";
            }
        }
    }
}
