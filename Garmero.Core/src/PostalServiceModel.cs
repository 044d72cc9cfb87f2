/*
 * Postal delivery state with a message, status, status description and estimated delivery date,
 * plus flags telling whether a send, resend or cancellation is possible.
 */
namespace Garmero.Core
{
    public class PostalServiceModel
    {
        public string Message { get; set; }
        public string Status { get; set; }
        public string StatusDescription { get; set; }
        public string EstimateDeliveryDate { get; set; }
        public bool CanBeSent { get; set; }
        public bool CanBeResent { get; set; }
        public bool CanCancelSend { get; set; }
    }
}
