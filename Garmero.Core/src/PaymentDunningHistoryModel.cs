/*
 * One entry in a dunning's history, holding description, event date and status strings. The status
 * is parsed into an enum and the date formatted for display on each read.
 */
namespace Garmero.Core
{
    public class PaymentDunningHistoryModel
    {
        public string Description { get; set; }
        public string EventDate { get; set; }
        public string Status { get; set; }

        public PaymentDunningHistoryStatusEnum StatusEnum => EnumUtils.GetEnum<PaymentDunningHistoryStatusEnum>(Status);
        public string EventDateFormatted => DateFormat.GetDateStringFormatted(EventDate);
    }
}
