/*
 * Holds the tax rates for one invoice and turns them into amounts for a given invoice value. Every
 * amount comes from DecimalUtils.CalculateValueFromPercentageWithRoundUp, called with the value
 * and one rate. The two totals add those separately computed amounts. Iss and RetainIss take part
 * in no calculation here.
 */
namespace Garmero.Core
{
    public class CustomerInvoiceTaxesModel
    {
        public bool RetainIss { get; set; }

        public decimal Iss { get; set; }

        public decimal Cofins { get; set; }

        public decimal Csll { get; set; }

        public decimal Inss { get; set; }

        public decimal Ir { get; set; }

        public decimal Pis { get; set; }

        public decimal CalculateCsll(decimal invoiceValue)
        {
            return DecimalUtils.CalculateValueFromPercentageWithRoundUp(invoiceValue, this.Csll);
        }

        public decimal CalculateCofins(decimal invoiceValue)
        {
            return DecimalUtils.CalculateValueFromPercentageWithRoundUp(invoiceValue, this.Cofins);
        }

        public decimal CalculateInss(decimal invoiceValue)
        {
            return DecimalUtils.CalculateValueFromPercentageWithRoundUp(invoiceValue, this.Inss);
        }

        public decimal CalculateIr(decimal invoiceValue)
        {
            return DecimalUtils.CalculateValueFromPercentageWithRoundUp(invoiceValue, this.Ir);
        }

        public decimal CalculatePis (decimal invoiceValue)
        {
            return DecimalUtils.CalculateValueFromPercentageWithRoundUp(invoiceValue, this.Pis);
        }

        /// <summary>
        /// CSRF is COFINS plus CSLL plus PIS, and the total below also adds INSS and IR. Each part
        /// goes through the helper on its own before summing, so any rounding applies per tax, not
        /// to the sum.
        /// </summary>
        public decimal CalculateCsrfRetainedTaxesValue(decimal invoiceValue)
        {
            return this.CalculateCofins(invoiceValue) + this.CalculateCsll(invoiceValue) + this.CalculatePis(invoiceValue);
        }

        public decimal CalculateTotalRetainedTaxesValue(decimal invoiceValue)
        {
            return this.CalculateCofins(invoiceValue) + this.CalculateCsll(invoiceValue) + this.CalculateInss(invoiceValue) + this.CalculateIr(invoiceValue) + this.CalculatePis(invoiceValue);
        }
    }
}
