using System;

namespace Garmero.Core
{
    /// <summary>
    /// When and how the invoice of a charge is issued.
    /// </summary>
    public class WizardInvoiceFiscalConfigModel
    {
        /// <summary>
        /// API date text.
        /// </summary>
        public string EffectiveDate { get; set; }
        public int DaysBeforeDueDate { get; set; }
        public InvoiceCreationPeriodEnum InvoiceCreationPeriodEnum { get; set; }
        public bool InvoiceFirstPaymentOnCreation { get; set; }
        public bool ReceivedOnly { get; set; }
        public string ReplacedInvoiceId { get; set; }

        public bool OnlyReceivedPayments()
        {
            return ReceivedOnly;
        }

        /// <summary>
        /// An invoice with no charge behind it: issued today unless the user schedules it.
        /// </summary>
        public static WizardInvoiceFiscalConfigModel Standalone()
        {
            return new WizardInvoiceFiscalConfigModel
            {
                EffectiveDate = DateTime.Today.ToApiRequest(),
                InvoiceCreationPeriodEnum = InvoiceCreationPeriodEnum.ON_PAYMENT_CREATION
            };
        }
    }
}
