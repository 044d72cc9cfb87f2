/*
 * Holds the server's invoice summary as plain properties with no logic of its own;
 * WizardSummaryModel carries one in its Invoice property, and a non-null one there is what makes
 * its HasInvoice true.
 */
namespace Garmero.Core
{
    /// <summary>
    /// The server's summary of an invoice about to be issued.
    /// </summary>
    public class WizardInvoiceSummaryModel
    {
        public decimal Value { get; set; }
        public decimal Deductions { get; set; }
        public decimal InvoiceCalculationBase { get; set; }
        public decimal CurrentPaymentValue { get; set; }
        public decimal UpdatedPaymentValue { get; set; }
        public bool PaymentValueNeedsToBeUpdated { get; set; }
        public string ServiceDescription { get; set; }
        public string EffectiveDate { get; set; }
        public string EstimatedEffectiveDateDescription { get; set; }
        public WizardInvoiceSummaryTaxesModel Taxes { get; set; }
    }
}
