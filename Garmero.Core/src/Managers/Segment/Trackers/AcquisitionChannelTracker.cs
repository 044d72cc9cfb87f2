/*
 * Sends two fixed event names through SegmentManager.Track, one when the acquisition-channel modal
 * opens and one when it is submitted.
 */
namespace Garmero.Core.Managers.Segment.Trackers
{
    public class AcquisitionChannelTracker
    {
        public static void Open()
        {
            SegmentManager.Track("customer_acquisition_channel__modal__open");
        }

        public static void Submit()
        {
            SegmentManager.Track("customer_acquisition_channel__modal__submit");
        }
    }
}
