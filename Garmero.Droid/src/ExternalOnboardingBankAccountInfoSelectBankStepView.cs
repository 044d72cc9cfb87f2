/*
 * Lets the user choose a bank for the account. Tapping the field opens the bank selection
 * activity, whose callback stores the chosen bank id in Data.BankAccountInfo.Bank, shows its code
 * and name, and calls OnDataChanged. FillFields restores the text from a saved id, and proceeding
 * needs the field text to be non-empty.
 */
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class ExternalOnboardingBankAccountInfoSelectBankStepView : BaseExternalOnboardingStepView
    {
        private CrossEditText mBankText;

        public ExternalOnboardingBankAccountInfoSelectBankStepView(ExternalOnboardingHostActivity activity) : base(activity, Resource.Layout.external_onboarding_bank_account_info_select_bank_step)
        {
        }

        protected override void OnInitialize(Android.Views.View view)
        {
            mBankText = FindViewById<CrossEditText>(Resource.Id.bank_text);
            mBankText.OnClick = () =>
            {
                ExternalOnboardingBankSelectActivity.Start(bankModel =>
                {
                    mBankText.Text = bankModel.CodeWithName;
                    Data.BankAccountInfo.Bank = bankModel.Id;
                    OnDataChanged();
                });
            };
        }

        public override void FillFields()
        {
            base.FillFields();
            if (!Data.BankAccountInfo.Bank.IsNullOrEmpty())
            {
                // A saved id is looked up through BankService so the field shows the bank's code
                // and name instead of the raw id.
                mBankText.Text = BankService.GetBankById(Data.BankAccountInfo.Bank).CodeWithName;
            }
        }

        public override bool IsAbleToProceed()
        {
            return !mBankText.Text.IsNullOrEmpty();
        }
    }
}
