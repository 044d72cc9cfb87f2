/*
 * Runs after bank account data is saved. It asks the server whether customer documents are still
 * required and stores the answer in the shared onboarding Data to steer later steps.
 */
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    public class ExternalOnboardingBankAccountInfoSavedStepView : BaseExternalOnboardingStepView
    {
        public ExternalOnboardingBankAccountInfoSavedStepView(ExternalOnboardingHostActivity activity)
            : base(activity, Resource.Layout.external_onboarding_bank_account_info_saved_step_view)
        {
        }

        public override async Task<bool> Proceed()
        {
            SetNextButtonLoading(true);
            var shouldRequestCustomerDocumentsRequest = await ApiExternalOnboardingActions.ShouldRequestCustomerDocuments();
            SetNextButtonLoading(false);

            // Null means the request failed. Otherwise the two flags are set as opposites: true
            // asks for the identification document, while false turns on the request-document
            // message that the end step shows.
            if (shouldRequestCustomerDocumentsRequest != null)
            {
                Data.ShouldShowRequestDocumentMessage = !shouldRequestCustomerDocumentsRequest.Value;
                Data.ShouldRequestIdentificationDocument = shouldRequestCustomerDocumentsRequest.Value;
            }
            else
            {
                GarmeroSnackbar.Build(Activity)
                    .WithText(Resource.String.occurred_error)
                    .WithLength(GarmeroSnackbarLength.INDEFINITE).Show();
            }

            // Returning false keeps the flow on this step after an error.
            return shouldRequestCustomerDocumentsRequest != null;
        }
    }
}
