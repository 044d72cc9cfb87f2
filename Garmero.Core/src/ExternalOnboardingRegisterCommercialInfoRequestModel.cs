/*
 * Flat request shape for registering commercial info, filled by
 * ExternalOnboardingDataModel.BuildCommercialInfo with enums already turned into strings.
 */
namespace Garmero.Core
{
    public class ExternalOnboardingRegisterCommercialInfoRequestModel
    {
        public string PersonType { get; set; }
        public string CompanyType { get; set; }
        public string CpfCnpj { get; set; }
        public string BirthDate { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        /// <summary>
        /// Holds only the activity id, not the full activity object.
        /// </summary>
        public string BusinessActivity { get; set; }
        public string BusinessActivityDescription { get; set; }
        public string PostalCode { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string Complement { get; set; }
        public string Province { get; set; }
        /// <summary>
        /// The only numeric field, copied straight from the address city id.
        /// </summary>
        public int CityId { get; set; }
        public string Uf { get; set; }
    }
}
