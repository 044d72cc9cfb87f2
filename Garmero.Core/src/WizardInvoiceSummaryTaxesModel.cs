/*
 * Holds the tax figures of an invoice summary step and builds the retained-taxes sentence from the
 * CSRF, IR and INSS values only; the other fields do not enter that text.
 */
namespace Garmero.Core
{
    public class WizardInvoiceSummaryTaxesModel
    {
        public decimal IssTax { get; set; }

        public decimal CofinsPercentage { get; set; }

        public decimal CofinsValue { get; set; }

        public decimal CsllPercentage { get; set; }
        public decimal CsllValue { get; set; }

        public decimal InssPercentage { get; set; }
        public decimal InssValue { get; set; }

        public decimal IrPercentage { get; set; }
        public decimal IrValue { get; set; }

        public decimal PisPercentage { get; set; }
        public decimal PisValue { get; set; }

        public decimal CsrfRetainedTaxesValue { get; set; }

        public decimal TotalRetainedTaxesValue { get; set; }

        public bool RetainIss { get; set; }

        public string BuildRetainedTaxesInfoText()
        {
            string retainedTaxesText = "Nota fiscal sujeita a retenções federais:";

            // Each tax is listed only when non-zero, in the order CSRF, IRRF, INSS; the IRRF entry
            // is taken from IrValue.
            if (!DecimalUtils.IsZero(CsrfRetainedTaxesValue))
            {
                retainedTaxesText += " CSRF(" + ValueFormat.FormatWithCurrencySymbol(CsrfRetainedTaxesValue, false) + "),";
            }

            if (!DecimalUtils.IsZero(IrValue))
            {
                retainedTaxesText += " IRRF(" + ValueFormat.FormatWithCurrencySymbol(IrValue, false) + "),";
            }

            if (!DecimalUtils.IsZero(InssValue))
            {
                retainedTaxesText += " INSS(" + ValueFormat.FormatWithCurrencySymbol(InssValue, false) + ")";
            }

            // CSRF and IRRF entries end with a comma and INSS does not, so only a text without
            // INSS has a trailing comma to drop before the period. E.g. CSRF 10 with IR and INSS
            // at zero gives the prefix plus " CSRF(…)."; with all three at zero the text is the
            // prefix plus ".".
            if (retainedTaxesText.EndsWith(","))
            {
                retainedTaxesText = retainedTaxesText.Substring(0, retainedTaxesText.Length - 1);
            }

            retainedTaxesText += ".";

            return retainedTaxesText;
        }
    }
}
