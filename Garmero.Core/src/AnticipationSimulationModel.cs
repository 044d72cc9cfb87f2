/*
 * Holds the result of an anticipation simulation, including fee, days, net value, dates and
 * whether documentation is required; the Status string maps to StatusEnum on each read.
 */
namespace Garmero.Core
{
    public class AnticipationSimulationModel : BaseAnticipationOriginModel
    {
        public decimal Fee { get; set; }
        public int AnticipationDays { get; set; }
        public decimal NetValue { get; set; }
        public decimal Value { get; set; }
        public string AnticipationDate { get; set; }
        public string DueDate { get; set; }
        public bool CustomerNotificationsWillBeEnabledAfterCredit { get; set; }
        public bool IsDocumentationRequired { get; set; }
        public string Status { get; set; }

        public StatusEnum StatusEnum => EnumUtils.GetEnum<StatusEnum>(Status);
    }
}
