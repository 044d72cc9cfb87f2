/*
 * Lets the user choose between two radio buttons for the bank account type and writes the choice
 * to Data.BankAccountInfo.BankAccountTypeEnum. OnInitialize wires the group callback, FillFields
 * restores a saved choice, and IsAbleToProceed only needs the group to hold a selection.
 */
using Android.Views;
using Garmero.Core;

namespace Garmero.Droid
{
	public class ExternalOnboardingBankAccountInfoTypeBankStepView : BaseExternalOnboardingStepView
    {
        private CrossRadioButton mCorrenteRadio;
        private CrossRadioButton mPoupancaRadio;
        private CrossRadioGroup mCrossRadioGroup;

        #region Construtores
        public ExternalOnboardingBankAccountInfoTypeBankStepView(ExternalOnboardingHostActivity activity)
            : base(activity, Resource.Layout.ExternalOnboardingBankAccountInfoTypeBankStep)
        {
        }
        #endregion

        #region Funções Públicas
        protected override void OnInitialize(View view)
        {
            mCrossRadioGroup = this.FindViewById<CrossRadioGroup>(Resource.Id.cross_radio_group);
            mCorrenteRadio = this.FindViewById<CrossRadioButton>(Resource.Id.correntRadio);
            mPoupancaRadio = this.FindViewById<CrossRadioButton>(Resource.Id.poupanca_radio);
            // Any button other than mCorrenteRadio maps to CONTA_POUPANCA, so the group is
            // expected to hold just these two buttons.
            mCrossRadioGroup.OnRadioSelected = (CrossRadioButton radioButton) =>
            {
                if (radioButton == mCorrenteRadio)
                    Data.BankAccountInfo.BankAccountTypeEnum = BankAccountType.CONTA_CORRENTE;
                else
                    Data.BankAccountInfo.BankAccountTypeEnum = BankAccountType.CONTA_POUPANCA;
                OnDataChanged();
            };
        }

        public override void FillFields()
        {
            base.FillFields();
            // The saved choice is detected through the string BankAccountType, not the enum. When
            // that string is null or empty, no radio is set here.
            if (!StringUtils.IsNullOrEmpty(Data.BankAccountInfo.BankAccountType))
            {
                // Any non-empty value whose enum is not CONTA_CORRENTE restores the poupança
                // radio.
                if (Data.BankAccountInfo.BankAccountTypeEnum == BankAccountType.CONTA_CORRENTE)
                    mCorrenteRadio.SetSelected(true);
                else
                    mPoupancaRadio.SetSelected(true);
            }
        }

        public override bool IsAbleToProceed() => !mCrossRadioGroup.IsSelectionEmpty;
        #endregion
    }
}
