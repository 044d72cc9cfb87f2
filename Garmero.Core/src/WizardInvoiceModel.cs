namespace Garmero.Core
{
    /// <summary>
    /// The invoice (NFS-e) part of the payment wizard, or of an invoice made on its own.
    /// </summary>
    public class WizardInvoiceModel
    {
        public WizardInvoiceFiscalConfigModel Config { get; set; }
        public GenericInvoiceServiceModel Service { get; set; }
        /// <summary>
        /// Starts empty: the invoice screens set RetainIss and read the taxes before any is typed.
        /// </summary>
        public CustomerInvoiceTaxesModel Taxes { get; set; } = new CustomerInvoiceTaxesModel();
        public CustomerModel CustomerAccount { get; set; }
        public decimal Deductions { get; set; }
        public decimal InvoiceValue { get; set; }
        public string AdditionalObservations { get; set; }
        public bool UpdatePayment { get; set; }
        public bool InvoiceOnceForAllPayments { get; set; }

        /// <summary>
        /// One invoice for all payments only makes sense for installments.
        /// </summary>
        public bool ShouldInvoiceOnceForAllPayments(ChargeTypeEnum chargeType)
        {
            return chargeType == ChargeTypeEnum.INSTALLMENT && InvoiceOnceForAllPayments;
        }

        /// <summary>
        /// What the invoice refers to, for the screen texts ("da cobrança", "da parcela"...).
        /// </summary>
        public string GetVerb(ChargeTypeEnum chargeType)
        {
            switch (chargeType)
            {
                case ChargeTypeEnum.INSTALLMENT:
                    return InvoiceOnceForAllPayments ? "do parcelamento" : "da parcela";
                case ChargeTypeEnum.RECURRENT:
                    return "da assinatura";
                default:
                    return "da cobrança";
            }
        }
    }
}
