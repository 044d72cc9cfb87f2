/*
 * Carries two invoice fee figures, an int and a decimal, with no behaviour.
 */
namespace Garmero.Core
{
    public class CustomerInvoiceInfoModel
    {
        public int NextInvoiceWithFeeNotCharged { get; set; }

        public decimal InvoiceFeeForecastForNextWeeks { get; set; }
    }
}
