/*
 * Sends payment action events. OnActionSelected posts to a detail or list screen event, and
 * PaymentActionSelected posts under a Mobile::Cobranca:: prefix along with whether the action came
 * from the Fab options.
 */
using Segment.Model;

namespace Garmero.Core.Managers.Segment.Trackers
{
    
    public static class PaymentTracker
    {
        public static void OnActionSelected(PaymentModel paymentModel, PaymentActionEnum action, bool fromDetail)
        {
            string screenName = fromDetail ? "mobile_payment_detail" : "mobile_payment_list";

            var props = SegmentManager.CreateProp("action", "action_selected");
            props.Add("action_name", action.ToString());
            props.Add("paymentId", paymentModel.Id);
            SegmentManager.Track(screenName, props);
        }
        
        public static void PaymentActionSelected(PaymentActionEnum paymentActionEnum, bool isFromFab)
        {
            Track("Acao", new Dict().Add("isFromFabOptions", isFromFab).Add("action", paymentActionEnum.ToString()));
        }
        
        private static void Track(string eventName, Dict properties = null)
        {
            SegmentManager.Track("Mobile::Cobranca::" + eventName, properties);
        }
    }
}
