/*
 * Sends promotional box events under one event name, each with an action text and the origin as
 * its enum name.
 */
using Segment.Model;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class GarmeroCardPromotionBoxTracker 
    {
        public static void OnShow(GarmeroCardPromotionBoxTrackerOrigin origin)
        {
            Track("show box", origin);
        }

        /// <summary>
        /// The caller passes no origin for a close click, so it is always reported as coming from
        /// the dashboard.
        /// </summary>
        public static void OnCloseClicked()
        {
            Track("clicked to close box", GarmeroCardPromotionBoxTrackerOrigin.DASHBOARD);
        }

        public static void OnRequestClicked(GarmeroCardPromotionBoxTrackerOrigin origin)
        {
            Track("clicked to request", origin);
        }

        private static void Track(string action, GarmeroCardPromotionBoxTrackerOrigin origin)
        {
            Dict properties = new Dict
            {
                { "action", action },
                { "openOrigin", origin.ToString() }
            };

            SegmentManager.Track("mobile_garmero_card_promotional_box", properties);
        }

    }
}
