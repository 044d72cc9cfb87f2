/*
 * Carries person, contact, address and city data plus lists of company names and company-type
 * options, the same kinds of values CommercialInfoDTO keeps for the revenue service; here City is
 * a typed CityModel.
 */
using System.Collections.Generic;

namespace Garmero.Core.Models.AccountConfiguration.Information.Commercial
{
    public class RevenueRegisterServiceDTO
    {
        public string Name { get; set; }
        public string PersonType { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string Complement { get; set; }
        public string Province { get; set; }
        public string PostalCode { get; set; }
        public CityModel City { get; set; }
        public string CompanyType { get; set; }
        public List<string> CompanyNames { get; set; }
        public List<string> CompanyTypeOptions { get; set; }
    }
}
