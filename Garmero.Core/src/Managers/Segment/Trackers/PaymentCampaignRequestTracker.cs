/*
 * Sends payment campaign wizard events through one private Track under a single event name, each
 * holding a section and an action. Opening a step sends changeStep for that step's section, and
 * submitting sends submit for the summary section.
 */
using Segment.Model;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public static class PaymentCampaignRequestTracker
    {
        public static void OnInitialStepOpen()
        {
            Track("initial step", "changeStep");
        }

        public static void OnConfigurationStepOpen()
        {
            Track("configuration step", "changeStep");
        }

        public static void OnImagesStepOpen()
        {
            Track("images step", "changeStep");
        }

        public static void OnSummaryStepOpen()
        {
            Track("summary step", "changeStep");
        }

        public static void OnSubmitSuccess()
        {
            Track("summary step", "submit");
        }

        public static void OnSubmitError()
        {
            Track("summary step", "submit");
        }

        private static void Track(string section, string action)
        {
            Dict properties = new Dict
            {
                { "section", section },
                { "action", action }
            };

            SegmentManager.Track("mobile_wizard_payment_campaign", properties);
        }

    }
}
