/*
 * Intro screen with no inputs; proceeding fetches the pending customer documents, and the boolean
 * result decides whether the flow advances.
 */
using System.Threading.Tasks;
using Android.Views;

namespace Garmero.Droid
{
    public class ExternalOnboardingDocumentIntroductionStepView : BaseExternalOnboardingStepView
    {
        public ExternalOnboardingDocumentIntroductionStepView(ExternalOnboardingHostActivity activity)
            : base(activity, Resource.Layout.external_onboarding_document_introduction_step_view)
        {
        }

        public override async Task<bool> Proceed()
        {
            return await GetPendingCustomerDocuments();
        }
    }
}
