/*
 * Introduces the bank account section of onboarding. Proceed fetches and saves the bank list
 * through BankService, with the next button in its loading state during the call. On failure it
 * shows a snackbar and sends an alert. It returns the fetch result.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    public class ExternalOnboardingBankAccountInfoIntroductionStepView : BaseExternalOnboardingStepView
    {
        public ExternalOnboardingBankAccountInfoIntroductionStepView(ExternalOnboardingHostActivity activity) : base(activity, Resource.Layout.external_onboarding_bank_account_info_introduction_step)
        {
        }

        public override async Task<bool> Proceed()
        {
            SetNextButtonLoading(true);

            var success = await BankService.FetchAndSaveBanks();

            // Loading is cleared before the result is checked, so the button recovers on both
            // success and failure.
            SetNextButtonLoading(false);

            if (!success)
            {
                GarmeroSnackbar.Build(Activity).WithText(Resource.String.unexpected_error_try_again).Show();
                MobileAlertManager.Alert($"{nameof(ExternalOnboardingBankAccountInfoIntroductionStepView)}.Procced", "Não foi possível recuperar as contas bancárias.");
            }

            return success;
        }
    }
}
