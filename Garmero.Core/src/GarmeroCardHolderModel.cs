/*
 * Holds a card holder's name, embossing name, contacts and postal address, with the city as a
 * nested CityModel rather than an id.
 */
namespace Garmero.Core
{
	public class GarmeroCardHolderModel
    {
		public string Name { get; set; }
		public string EmbossingName { get; set; }
		public string MobilePhone { get; set; }
		public string Email { get; set; }
		public string PostalCode { get; set; }
		public string Address { get; set; }
		public string AddressNumber { get; set; }
		public string Province { get; set; }
		public string Complement { get; set; }
        public CityModel City { get; set; }
    }
}
