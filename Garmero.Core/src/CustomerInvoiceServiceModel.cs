/*
 * Holds one customer-defined invoice service with its municipal code and ISS rate, and derives two
 * Portuguese display labels from them.
 */
namespace Garmero.Core
{
    public class CustomerInvoiceServiceModel
    {
        public string Id { get; set; }

        public string ServiceName { get; set; }

        public string MunicipalServiceCode { get; set; }

        public string MunicipalServiceDescription { get; set; }

        public string MunicipalServiceExternalId { get; set; }

        public decimal IssTax { get; set; }

        public bool IsDefaultService { get; set; }

        public bool CanDelete { get; set; }

        public string AliquotText
        {
            get
            {
                // The rate is formatted with 2 decimal places.
                return "Alíquota de ISS " + ValueFormat.FormatPercentage(IssTax, 2);
            }
        }

        public string MunicipalServiceCodeText
        {
            get
            {
                // A null code yields null so the label can be hidden; an empty code still produces
                // "Código " with nothing after it.
                if (ObjectUtils.IsNotNull(MunicipalServiceCode))
                {
                    return "Código " + MunicipalServiceCode;
                }

                return null;
            }
        }
    }
}
