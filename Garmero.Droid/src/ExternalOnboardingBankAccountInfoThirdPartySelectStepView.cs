/*
 * Records whether the payout account is the applicant's own or a third party's. OnInitialize finds
 * the radios and re-evaluates the proceed state on every selection. FillFields only relabels the
 * two radios according to person and company type. Proceed writes the choice into Data, where the
 * bank account data step reads it to pick its fields, its title and its validations.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Step where the user chooses between their own account and a third party's account. The radio
    /// labels depend on the person and company type.
    /// </summary>
    public class ExternalOnboardingBankAccountInfoThirdPartySelectStepView : BaseExternalOnboardingStepView
    {
        private CrossRadioButton mNotThirdPartyAccountRadio;
        private CrossRadioButton mThirdPartyAccountRadio;
        private CrossRadioGroup mCrossRadioGroup;

        public ExternalOnboardingBankAccountInfoThirdPartySelectStepView(ExternalOnboardingHostActivity activity) : base(activity, Resource.Layout.external_onboarding_bank_account_info_type_step)
        {
        }

        protected override void OnInitialize(Android.Views.View view)
        {
            mCrossRadioGroup = FindViewById<CrossRadioGroup>(Resource.Id.cross_radio_group);
            mNotThirdPartyAccountRadio = FindViewById<CrossRadioButton>(Resource.Id.corrente_radio);
            // Whatever the resource IDs suggest, Proceed reads this second radio as the
            // third-party choice and the first as own account.
            mThirdPartyAccountRadio = FindViewById<CrossRadioButton>(Resource.Id.poupanca_radio);
            mCrossRadioGroup.OnRadioSelected = (radioButton) =>
            {
                // A selection only triggers the change notification. The choice is stored in Data
                // only when Proceed runs.
                OnDataChanged();
            };
        }

        public override void FillFields()
        {
            base.FillFields();

            if (Data.PersonType == PersonTypeEnum.FISICA)
            {
                FillForFisica();
            }
            else
            {
                FillForJuridica();
            }
        }

        public override bool IsAbleToProceed()
        {
            // Proceeding requires an explicit choice. Nothing is preselected here.
            return !mCrossRadioGroup.IsSelectionEmpty;
        }

        public override Task<bool> Proceed()
        {
            // Both flags get the same value. The data step reads IsThirdPartyBankAccountInfo,
            // while its own Proceed may still force ThirdPartyAccount to true for limited
            // companies.
            bool isThirdParty = mThirdPartyAccountRadio.Checked;
            Data.BankAccountInfo.ThirdPartyAccount = isThirdParty;
            Data.IsThirdPartyBankAccountInfo = isThirdParty;
            // A third party's document starts empty for the user to fill in on the data step. An
            // own account reuses the applicant's CpfCnpj.
            Data.BankAccountInfo.CpfCnpj = isThirdParty ? null : Data.CpfCnpj;

            // Nothing is sent to the server here, so this step never fails.
            return Task.FromResult(true);
        }

        private void FillForFisica()
        {
            mNotThirdPartyAccountRadio.SetTitle("Minha conta");
            mNotThirdPartyAccountRadio.SetSubtitle("Essa opção agiliza a aprovação da conta");

            mThirdPartyAccountRadio.SetTitle("Conta de terceiro");
            mThirdPartyAccountRadio.SetSubtitle("Conta vinculada a outro CPF");
        }

        private void FillForJuridica()
        {
            // An association labels the third-party option as the president's account. An
            // individual company labels it as the partner's account.
            if (Data.GetCompanyType() == CompanyType.ASSOCIATION)
            {
                mNotThirdPartyAccountRadio.SetTitle("Minha conta empresarial");
                mNotThirdPartyAccountRadio.SetSubtitle("Conta vinculada ao CNPJ");

                mThirdPartyAccountRadio.SetTitle("Conta do presidente");
                mThirdPartyAccountRadio.SetSubtitle("Conta vinculada ao CPF");

                return;
            }

            if (Data.GetCompanyType() == CompanyType.INDIVIDUAL)
            {
                mNotThirdPartyAccountRadio.SetTitle("Minha conta empresarial");
                mNotThirdPartyAccountRadio.SetSubtitle("Conta vinculada ao CNPJ");

                mThirdPartyAccountRadio.SetTitle("Conta do sócio");
                mThirdPartyAccountRadio.SetSubtitle("Conta vinculada ao CPF");

                return;
            }

            // Company types other than the two above reuse the natural-person labels.
            FillForFisica();
        }
    }
}
