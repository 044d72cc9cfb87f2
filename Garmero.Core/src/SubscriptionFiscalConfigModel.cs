
/*
 * Holds fiscal invoice settings: municipal service code and name, deductions, taxes, observations,
 * creation period and timing. The creation period is stored as a string and exposed as
 * InvoiceCreationPeriodEnum, whose setter writes the enum's name back into InvoiceCreationPeriod.
 */
namespace Garmero.Core
{
    public class SubscriptionFiscalConfigModel
    {
        public string MunicipalServiceCode { get; set; }
        public string MunicipalServiceName { get; set; }
        public decimal Deductions { get; set; }
        public string InvoiceCreationPeriod { get; set; }
        public int DaysBeforeDueDate { get; set; }
        public bool ReceivedOnly { get; set; }
        public string Observations { get; set; }
        public decimal NextRecurrentInvoiceValue { get; set; }
        public CustomerInvoiceTaxesModel Taxes { get; set; }

        #region Computed Propierties

        public InvoiceCreationPeriodEnum InvoiceCreationPeriodEnum
        {
            get
            {
                return EnumUtils.GetEnum<InvoiceCreationPeriodEnum>(InvoiceCreationPeriod);
            }
            set
            {
                InvoiceCreationPeriod = value.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Puts the service code and a dash before the name when the code passes IsNotNull; for
        /// example, code "X1" with name "Y" gives "X1 - Y". Otherwise only the name is returned.
        /// </summary>
        public string GetServiceName()
        {
            if (MunicipalServiceCode.IsNotNull())
                return MunicipalServiceCode + " - " + MunicipalServiceName;

            return MunicipalServiceName;
        }
    }
}
