/*
 * Carries invoice and payment figures for an update summary. Its one derived property formats
 * EffectiveDate through DateFormat; nothing here computes or checks the other values.
 */
namespace Garmero.Core
{
    public class CustomerInvoiceUpdateSummaryModel
    {
        public string EffectiveDate { get; set; }

        public decimal Value { get; set; }

        public bool PaymentValueNeedsToBeUpdated { get; set; }

        public bool InvoiceOnceForAllPayments { get; set; }

        public decimal UpdatedPaymentValue { get; set; }

        public decimal CurrentPaymentValue { get; set; }

        public decimal InvoiceCalculationBase { get; set; }

        public string EffectiveDateFormatted
        {
            get
            {
                return DateFormat.GetDateStringFormatted(this.EffectiveDate);
            }
        }
    }
}
