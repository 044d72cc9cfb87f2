/*
 * Summarizes a campaign payment: an optional value, the net value and the fee.
 */
namespace Garmero.Core.Models.PaymentCampaign.Request
{
    public class PaymentCampaignSummaryDTO
    {
        public decimal? Value { get; set; }
        public decimal NetValue { get; set; }
        public decimal FeeValue { get; set; }
    }
}
