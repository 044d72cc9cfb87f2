/*
 * Period choices for filtering credit bureau reports, with ALL as the zero default.
 */
namespace Garmero.Core.Models.CreditBureauReport.Enums {
    public enum CreditBureauReportFilterPeriod {
        ALL,
        THIS_YEAR,
        THIS_MOUTH,
        CUSTOM
    }
}
