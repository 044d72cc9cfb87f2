
/*
 * Sends dunning events whose names get a dunning__ prefix from the private Track. Each event
 * carries the payment id, and type submission also carries the chosen dunning type as its enum
 * name.
 */
namespace Garmero.Core.Managers.Segment.Trackers
{
    public static class PaymentDunningTracker
    {
        public static void OnWizardOpened(PaymentModel paymentModel = null)
        {
            // The payment is optional. Without it, payment_id is still sent, with a null value.
            Track("modal_opened", SegmentManager.CreateProp("payment_id", paymentModel?.Id));
        }

        public static void OnTypeSubmit(PaymentAvailableForDunningModel paymentAvailableForDunning, PaymentDunningType paymentDunningType)
        {
            // Inside this namespace, Segment resolves to the enclosing
            // Garmero.Core.Managers.Segment namespace, so global:: is needed to reach the
            // library's Dict. Its Add returns the Dict, which lets the calls chain.
            Track("type_selected__submit_step", new global::Segment.Model.Dict()
                .Add("payment_id", paymentAvailableForDunning.PaymentId)
                .Add("type", paymentDunningType.ToString())
            );
        }

        public static void OnPaymentSelected(PaymentAvailableForDunningModel paymentAvailableForDunningModel)
        {
            Track("payment_selected__submit_step",SegmentManager.CreateProp("payment_id", paymentAvailableForDunningModel.PaymentId));
        }

        private static void Track(string eventName, global::Segment.Model.Dict properties = null)
        {
            SegmentManager.Track("dunning__" + eventName, properties);
        }
    }
}
