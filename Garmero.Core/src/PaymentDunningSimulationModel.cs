/*
 * Result of simulating a dunning for a payment: value, fee, net value, terms and start date. The
 * payment id is read from the JSON key "payment", and the start date is formatted for display.
 */
using Newtonsoft.Json;

namespace Garmero.Core
{
    public class PaymentDunningSimulationModel
    {
        [JsonProperty("payment")]
        public string PaymentId { get; set; }
        public decimal Value { get; set; }
        public string StartDate { get; set; }
        public decimal FeeValue { get; set; }
        public decimal NetValue { get; set; }
        public string Terms { get; set; }
        
        public string StartDateFormatted => DateFormat.GetDateStringFormatted(StartDate);
    }
}
