/*
 * Plain dashboard counters: three customer counts, and four payment buckets (estimated, overdue,
 * received, confirmed), each with an int count and a decimal total value.
 */
namespace Garmero.Core
{
    public class DashboardStatisticsModel
    {
        public int TotalCustomers { get; set; }

        public int PayingCustomers { get; set; }

        public int OverdueCustomers { get; set; }

        public int EstimatedPayments { get; set; }

        public decimal EstimatedPaymentsValue { get; set; }

        public int OverduePayments { get; set; }

        public decimal OverduePaymentsValue { get; set; }

        public int ReceivedPayments { get; set; }

        public decimal ReceivedPaymentsValue { get; set; }

        public int ConfirmedPayments { get; set; }

        public decimal ConfirmedPaymentsValue { get; set; }
    }
}
