/*
 * Sends sidebar events under one event name. The action separates item selection from promotion
 * clicks, and the tab or promotion type is sent as its enum name.
 */
using Segment.Model;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public static class SidebarTracker
    {
        public static void OnItemSelected(SideBarTabId tabId)
        {
            var props = SegmentManager.CreateProp("action", "item_selected");
            props.Add("item", tabId.ToString());
            SegmentManager.Track("mobile_sidebar", props);
        }

        public static void OnPromotionClicked(DrawerPromotionType promotionType)
        {
            var props = SegmentManager.CreateProp("action", "promotion_clicked");
            props.Add("type", promotionType.ToString());
            SegmentManager.Track("mobile_sidebar", props);
        }
    }
}
