/*
 * Sends one external onboarding event per step, carrying the step name. Only the data confirmation
 * step adds the person type, read from SharedExternalOnboarding.Data, so that data must be set at
 * that point.
 */
using static Garmero.Core.SharedExternalOnboarding;
using Segment.Model;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class ExternalOnboardingTracker
    {
        public static void Track(ExternalOnboadingStepId stepId)
        {
            Dict properties = new Dict();
            properties.Add("step", stepId.ToString());
            
            if (stepId == ExternalOnboadingStepId.DATA_CONFIRMATION)
            {
                properties.Add("personType", SharedExternalOnboarding.Data.PersonType.ToString());
            }

            SegmentManager.Track("external_onboarding", properties);
        }
    }
}
