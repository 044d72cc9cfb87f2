/*
 * Holds a customer's contact and address data as last recorded for a dunning.
 * PaymentDunningRequestCustomerInfoModel copies it field by field to prefill a request.
 */
namespace Garmero.Core
{
    public class PaymentDunningLatestCustomerInfo
    {
        public string Name { get; set; }
        public string CpfCnpj { get; set; }
        public string PrimaryPhone { get; set; }
        public string SecondaryPhone { get; set; }
        public string PostalCode { get; set; }
        public string Address { get; set; }
        public string Province { get; set; }
        public string AddressNumber { get; set; }
        public string Complement { get; set; }
        public CityModel City { get; set; }
    }
}
