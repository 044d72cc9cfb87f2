/*
 * Proceeding first asks for camera permission and only then fetches pending documents. If
 * permission is refused, the step returns false and the flow stays put.
 */
using System.Threading.Tasks;
using Android.Views;

namespace Garmero.Droid
{
    public class ExternalOnboardingDocumentSelfieIntroductionStepView : BaseExternalOnboardingStepView
    {
        public ExternalOnboardingDocumentSelfieIntroductionStepView(ExternalOnboardingHostActivity activity)
            : base(activity, Resource.Layout.external_onboarding_document_selfie_introduction_step_view)
        {
        }

        public override async Task<bool> Proceed()
        {
            if (await RequestCameraPermission())
            {
                return await GetPendingCustomerDocuments();
            }

            return await Task.FromResult(false);
        }
    }
}
