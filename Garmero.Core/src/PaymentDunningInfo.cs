/*
 * Summarizes a dunning: its id, its number, its start date, and whether a received-in-cash fee
 * applies, with the start date formatted through DateFormat.
 */
namespace Garmero.Core
{
    public class PaymentDunningInfo
    {
        public string PaymentDunningId { get; set; }
        public string DunningNumber { get; set; }
        public bool ShouldChargeReceivedInCashFee { get; set; }
        public string StartDate { get; set; }
        public string StartDateFormatted => DateFormat.GetDateStringFormatted(StartDate);
    }
}
