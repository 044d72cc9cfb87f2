/*
 * Read-only confirmation step that shows the onboarding data collected so far. OnInitialize binds
 * six display fields. FillFields fills them from Data each time it runs and uses PersonType to
 * choose between the person set and the company set. No input is taken here, so this file
 * overrides neither IsAbleToProceed nor Proceed.
 */
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class ExternalOnboardingDataConfirmationStepView : BaseExternalOnboardingStepView
    {
        private CrossDisplayText mNameText, mCpfText, mBirthDateText, mEmailText, mCompanyNameText, mCompanyTypeText;

        #region Construtores
        public ExternalOnboardingDataConfirmationStepView(ExternalOnboardingHostActivity activity) 
            : base(activity, Resource.Layout.ExternalOnboardingDataConfirmationStep)
        {
        }
        #endregion

        #region Funções Públicas
        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);
            mNameText = this.FindViewById<CrossDisplayText>(Resource.Id.nameText);
            mCpfText = this.FindViewById<CrossDisplayText>(Resource.Id.cpfText);
            mBirthDateText = this.FindViewById<CrossDisplayText>(Resource.Id.birthDateText);
            mEmailText = this.FindViewById<CrossDisplayText>(Resource.Id.emailText);
            mCompanyNameText = this.FindViewById<CrossDisplayText>(Resource.Id.companyNameText);
            mCompanyTypeText = this.FindViewById<CrossDisplayText>(Resource.Id.companyTypeText);
        }

        /// <summary>
        /// Companies see CNPJ, company name and company type; persons see CPF, name and birth date.
        /// The same field shows CPF or CNPJ, so its hint is switched too.
        /// </summary>
        public override void FillFields()
        {
            // Both person types show the e-mail, so it is set before the branch.
            mEmailText.Text = Data.Email;
            // Only JURIDICA counts as a company. FISICA, or a PersonType that is still null, shows
            // the person fields.
            var isCompany = Data.PersonType == PersonTypeEnum.JURIDICA;
            ViewVisibilityUtils.SetVisible(mNameText, !isCompany);
            ViewVisibilityUtils.SetVisible(mBirthDateText, !isCompany);
            ViewVisibilityUtils.SetVisible(mCompanyNameText, isCompany);
            ViewVisibilityUtils.SetVisible(mCompanyTypeText, isCompany);
            if (isCompany)
            {
                mCpfText.Hint = AndroidString.Get(Resource.String.external_onboarding_account_validation_text_field_cnpj_hint);
                // CPF and CNPJ both pass through CpfCnpjMaskViewModel.Mask, so one display field
                // and one masking call serve both documents.
                mCpfText.Text = CpfCnpjMaskViewModel.Mask(Data.Cnpj);
                mCompanyNameText.Text = Data.Company;
                // The value from GetCompanyType goes through Locales.Translate, so the translated
                // label is shown, not the raw value.
                mCompanyTypeText.Text = Locales.Translate(Data.GetCompanyType());
            }
            else
            {
                mCpfText.Hint = AndroidString.Get(Resource.String.external_onboarding_account_validation_text_field_cpf_hint);
                mCpfText.Text = CpfCnpjMaskViewModel.Mask(Data.Cpf);
                mNameText.Text = Data.Name;
                // The birth date is shown as stored, without the masking that the document number
                // gets.
                mBirthDateText.Text = Data.BirthDate;
            }
            // This step has no input fields, so the keyboard left open by earlier steps is hidden.
            Keyboard.Hide(null);
        }
        #endregion
    }
}
