/*
 * Customer contact and address data sent with a dunning request. It can start empty or be
 * prefilled from PaymentDunningLatestCustomerInfo.
 */
namespace Garmero.Core
{
    public class PaymentDunningRequestCustomerInfoModel
    {
        public string Name { get; set; }
        public string CpfCnpj { get; set; }
        public string PrimaryPhone { get; set; }
        public string SecondaryPhone { get; set; }
        public string PostalCode { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string Province { get; set; }
        public string Complement { get; set; }
        public CityModel City { get; set; }

        public PaymentDunningRequestCustomerInfoModel() {}

        /// <summary>
        /// Copies every field from the latest info, so customerInfo must be non-null. City is
        /// assigned as the same CityModel instance, so changing its properties through this object
        /// also changes them on the source.
        /// </summary>
        public PaymentDunningRequestCustomerInfoModel(PaymentDunningLatestCustomerInfo customerInfo)
        {
            Name = customerInfo.Name;
            CpfCnpj = customerInfo.CpfCnpj;
            PrimaryPhone = customerInfo.PrimaryPhone;
            SecondaryPhone = customerInfo.SecondaryPhone;
            PostalCode = customerInfo.PostalCode;
            Address = customerInfo.Address;
            AddressNumber = customerInfo.AddressNumber;
            Province = customerInfo.Province;
            Complement = customerInfo.Complement;
            City = customerInfo.City;
        }
    }
}
