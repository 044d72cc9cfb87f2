/*
 * Tracks progress through the external onboarding flow in app settings: the current step, a
 * back-link per step and the collected data.
 */
namespace Garmero.Core {

    public class SharedExternalOnboarding {

        public static ExternalOnboadingStepId? CurrentStep {
            get {
                return AppSharedSettings.ExternalOnboardingCurrentStep;
            }
            set {
                AppSharedSettings.ExternalOnboardingCurrentStep = value;
            }
        }

        /// <summary>
        /// The previous step is stored under the current step, so CurrentStep must be set before
        /// PreviousStep is assigned. Example: with CurrentStep at B, assigning A records A as B's
        /// previous step, and reading PreviousStep while on B returns A.
        /// </summary>
        public static ExternalOnboadingStepId? PreviousStep {
            get {
                return AppSharedSettings.GetExternalOnboardingPreviousStep(CurrentStep);
            }
            set {
                AppSharedSettings.SaveExternalOnboardingPreviousStep(CurrentStep, value);
            }
        }

        public static ExternalOnboardingDataModel Data {
            get {
                return AppSharedSettings.ExternalOnboardingData;
            }
            set {
                AppSharedSettings.ExternalOnboardingData = value;
            }
        }

        /// <summary>
        /// Removes the back-links first, then empties the data and the current step, whose key the
        /// history removal does not match.
        /// </summary>
        public static void ResetExternalOnboardingData() {
            AppSharedSettings.RemoveExternalOnboardingStepHistory();

            Data = new ExternalOnboardingDataModel();
            CurrentStep = null;
        }
    }
}
