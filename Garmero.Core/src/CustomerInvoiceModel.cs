/*
 * Represents one service invoice and derives display text, permissions and tax amounts from its
 * raw fields. Status, origin type and effective date arrive as strings and are turned into enums
 * or formatted text each time a property is read. Tax amounts come from passing Value to the
 * attached CustomerInvoiceTaxesModel. IsNecessaryDisplayConfirmUpdateSummary compares an edited
 * copy with its previous state, and HasInconsistencies builds an error text for display.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Garmero.Core
{
    public class CustomerInvoiceModel
    {
        public string Id { get; set; }

        public string Number { get; set; }

        public string ValidationCode { get; set; }

        public string RpsSerie { get; set; }

        public string RpsNumber { get; set; }

        public List<ErrorModel> BilledCustomerInconsistencies { get; set; }

        public string StatusDescription { get; set; }

        public string EffectiveDate { get; set; }

        public decimal Value { get; set; }

        public decimal Deductions { get; set; }

        public string Status { get; set; }

        public string OriginType { get; set; }

        /// <summary>
        /// The JSON names "customer", "payment" and "installment" map to the Id properties, so the
        /// payload carries these ids under the plain names.
        /// </summary>
        [JsonProperty("customer")]
        public string CustomerId { get; set; }

        public string CustomerName { get; set; }

        [JsonProperty("payment")]
        public string PaymentId { get; set; }

        public string PaymentDescription { get; set; }

        [JsonProperty("installment")]
        public string InstallmentId { get; set; }

        public string InstallmentDescription { get; set; }

        public string Observations { get; set; }

        public string ServiceDescription { get; set; }

        public string EstimatedTaxesDescription { get; set; }

        public string MunicipalServiceDescription { get; set; }

        public string PdfUrl { get; set; }

        public string XmlUrl { get; set; }

        public bool MunicipalSupportsCancellation { get; set; }

        public bool CanBeCanceled { get; set; }

        public bool CanBeSynchronized { get; set; }

        public bool CanEdit { get; set; }

        public bool ShouldDisplayEstimatedTaxesDescription { get; set; }

        [IgnoreCompare]
        public CustomerInvoiceTaxesModel Taxes { get; set; }

        /// <summary>
        /// Round-trips through Status: the getter parses the stored name through EnumUtils, and the
        /// setter writes the enum's name.
        /// </summary>
        [IgnoreCompare]
        public CustomerInvoiceStatusEnum StatusEnum { 
            get {
                return EnumUtils.GetEnum<CustomerInvoiceStatusEnum>(this.Status);
            }
            set
            {
                this.Status = value.ToString();
            }
        }

        [IgnoreCompare]
        public CustomerInvoiceOriginTypeEnum OriginTypeEnum
        {
            get
            {
                return EnumUtils.GetEnum<CustomerInvoiceOriginTypeEnum>(this.OriginType);
            }
        }

        /// <summary>
        /// Deductions may equal the value. With Value 100, Deductions of 100 is valid and 100.01 is
        /// not.
        /// </summary>
        [IgnoreCompare]
        public bool DeductionIsValid { 
            get {
                return this.Deductions <= this.Value; 
            }
        }

        [IgnoreCompare]
        public string EffectiveDateFormatted {
            get {
                return DateFormat.GetDateStringFormatted(this.EffectiveDate);
            }
        }

        [IgnoreCompare]
        public DateTime EffectiveDateTime
        {
            get
            {
                return DateFormat.GetDateFromString(this.EffectiveDate);
            }
        }

        [IgnoreCompare]
        public string EffectiveDateText {
            get { 
                return "Emissão em " + this.EffectiveDateFormatted; 
            }
        }

        [IgnoreCompare]
        public string OriginDescription
        {
            get
            {
                // A payment origin returns PaymentDescription even when it is null or empty. Only
                // an installment origin falls back when its description is empty. Any other
                // origin, including DETACHED, gets the fixed text.
                if (this.OriginTypeEnum.IsPayment())
                {
                    return this.PaymentDescription;
                }

                if (this.OriginTypeEnum.IsInstallment() && !string.IsNullOrEmpty(this.InstallmentDescription))
                {
                    return this.InstallmentDescription;
                }

                return "Descrição não informada";
            }
        }

        [IgnoreCompare]
        public string FileDownloadName
        {
            get
            {
                // For example, Number "123" gives "nota_fiscal_123". No file extension is added.
                if (!string.IsNullOrEmpty(this.Number))
                {
                    return "nota_fiscal_" + this.Number;
                }

                return "nota_fiscal";
            }
        }

        [IgnoreCompare]
        public string NumberText
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Number))
                {
                    return this.Number;
                }

                return "Sem número";
            }
        }

        [IgnoreCompare]
        public string ObservationsText {
            get {
                if (!string.IsNullOrEmpty(this.Observations))
                {
                    // Replace makes one left-to-right pass, so each pair collapses only once:
                    // "\n\n\n" becomes "\n\n", not "\n".
                    return this.Observations.Replace("\n\n", "\n");
                }

                return "Sem descrição";
            }
        }

        /// <summary>
        /// Only Value, Deductions and the Taxes object count as changes, so editing only the
        /// effective date or observations returns false. A null argument throws
        /// NullReferenceException when its Value is read.
        /// </summary>
        public bool IsNecessaryDisplayConfirmUpdateSummary(CustomerInvoiceModel oldCustomerInvoiceModel)
        {
            if (this.Value != oldCustomerInvoiceModel.Value)
            {
                return true;
            }

            if (this.Deductions != oldCustomerInvoiceModel.Deductions)
            {
                return true;
            }

            if (ObjectUtils.HasChanges(this.Taxes, oldCustomerInvoiceModel.Taxes))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decided by whether InstallmentId is set, whereas OriginTypeEnum.IsInstallment() reads
        /// OriginType.
        /// </summary>
        public bool IsInstallment() {

            return ObjectUtils.IsNotNull(this.InstallmentId);
        }

        /// <summary>
        /// Each tax method uses the full Value as its base, with Deductions not subtracted. A null
        /// Taxes throws NullReferenceException.
        /// </summary>
        public decimal CalculateCsll()
        {
            return Taxes.CalculateCsll(this.Value);
        }

        public decimal CalculateCofins()
        {
            return Taxes.CalculateCofins(this.Value);
        }

        public decimal CalculateInss()
        {
            return Taxes.CalculateInss(this.Value);
        }

        public decimal CalculateIr()
        {
            return Taxes.CalculateIr(this.Value);
        }

        public decimal CalculatePis()
        {
            return Taxes.CalculatePis(this.Value);
        }

        public decimal CalculateCsrfRetainedTaxesValue()
        {
            return Taxes.CalculateCsrfRetainedTaxesValue(this.Value);
        }

        public decimal CalculateTotalRetainedTaxesValue()
        {
            return Taxes.CalculateTotalRetainedTaxesValue(this.Value);
        }

        /// <summary>
        /// Appends a part for each nonzero amount: CSRF and IRRF with trailing commas, INSS
        /// without. It then drops one trailing comma and adds a full stop. For example, nonzero
        /// CSRF and IRRF with zero INSS give "...: CSRF(x), IRRF(y)." When all three amounts are
        /// zero the text ends with ":.".
        /// </summary>
        public string BuildRetainedTaxesMessageText()
        {
            decimal csrfTaxValue = this.CalculateCsrfRetainedTaxesValue();
            decimal irTaxValue = this.CalculateIr();
            decimal inssTaxValue = this.CalculateInss();

            string text = "Nota fiscal sujeita a retenções federais:";

            if (!DecimalUtils.IsZero(csrfTaxValue))
            {
                text += " CSRF(" + ValueFormat.FormatWithCurrencySymbol(csrfTaxValue, false) + "),";
            }

            if (!DecimalUtils.IsZero(irTaxValue))
            {
                text += " IRRF(" + ValueFormat.FormatWithCurrencySymbol(irTaxValue, false) + "),";
            }

            if (!DecimalUtils.IsZero(inssTaxValue))
            {
                text += " INSS(" + ValueFormat.FormatWithCurrencySymbol(inssTaxValue, false) + ")";
            }

            // Needed because the CSRF and IRRF parts always end in a comma. Without this step, a
            // message without INSS would end ",.".
            if (text.EndsWith(","))
            {
                text = text.Substring(0, text.Length - 1);
            }

            text += ".";

            return text;
        }

        /// <summary>
        /// The out parameter is always assigned, and it stays empty when nothing is found. The
        /// status error comes first, followed by the billed-customer items on new lines.
        /// </summary>
        public bool HasInconsistencies(out string inconsistencies)
        {
            inconsistencies = string.Empty;

            if (this.StatusEnum == CustomerInvoiceStatusEnum.ERROR && !string.IsNullOrEmpty(this.StatusDescription))
            {
                inconsistencies = "- " + this.StatusDescription;
            }

            if (ObjectUtils.IsNotNull(this.BilledCustomerInconsistencies))
            {
                if (!string.IsNullOrEmpty(inconsistencies))
                { 
                    inconsistencies += "\n";
                }

                // Joins the ErrorModel objects themselves, so each line is the result of
                // ErrorModel.ToString(), unlike CustomerFiscalValidationModel, which joins each
                // Message.
                inconsistencies += "- " + string.Join("\n- ", this.BilledCustomerInconsistencies);
            }

            return !string.IsNullOrEmpty(inconsistencies);
        }
    }

    /// <summary>
    /// Exact equality tests, so each origin value satisfies at most one of these predicates.
    /// </summary>
    public static class CustomerInvoiceOriginTypeMethods
    {
        public static bool IsPayment(this CustomerInvoiceOriginTypeEnum originTypeEnum)
        {
            return originTypeEnum == CustomerInvoiceOriginTypeEnum.PAYMENT;
        }

        public static bool IsInstallment(this CustomerInvoiceOriginTypeEnum originTypeEnum)
        {
            return originTypeEnum == CustomerInvoiceOriginTypeEnum.INSTALLMENT;
        }

        public static bool IsDetached(this CustomerInvoiceOriginTypeEnum originTypeEnum)
        {
            return originTypeEnum == CustomerInvoiceOriginTypeEnum.DETACHED;
        }
    }
}
