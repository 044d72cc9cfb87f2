/*
 * Address data for one postal code: street, province, city id and name, state, and the code
 * itself, all as strings.
 */
namespace Garmero.Core
{
    public class PostalCodeModel
    {
        public string Address { get; set; }
        public string Province { get; set; }
        public string CityId { get; set; }
        public string CityName { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
    }
}
