/*
 * Plain data holder for dashboard figures. Customer and payment counts are strings, and each
 * payment group pairs its count with a decimal total value.
 */
namespace Garmero.Core
{
    public class ApiDashboardStatistics
    {
        public string TotalCustomers { get; set; }
        public string PayingCustomers { get; set; }
        public string OverdueCustomers { get; set; }

        public string EstimatedPayments { get; set; }
        public decimal EstimatedPaymentsValue { get; set; }

        public string OverduePayments { get; set; }
        public decimal OverduePaymentsValue { get; set; }

        public string ReceivedPayments { get; set; }
        public decimal ReceivedPaymentsValue { get; set; }

        public string ConfirmedPayments { get; set; }
        public decimal ConfirmedPaymentsValue { get; set; }
    }
}
