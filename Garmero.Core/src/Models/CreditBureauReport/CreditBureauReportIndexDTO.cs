/*
 * Reports only whether any credit bureau reports exist.
 */
namespace Garmero.Core.Models.CreditBureauReport
{
    public class CreditBureauReportIndexDTO
    {
        public bool HasReports { get; set; }
    }
}
