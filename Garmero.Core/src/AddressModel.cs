/*
 * Carries a postal address; Newtonsoft.Json serializes Number as "addressNumber" and the integer
 * CityId as "city".
 */
using Newtonsoft.Json;

namespace Garmero.Core
{
	public class AddressModel
	{

		public string PostalCode { get; set; }
		public string Address { get; set; }
		[JsonProperty( "addressNumber" )]
		public string Number { get; set; }
		public string Province { get; set; }
		public string Complement { get; set; }
		[JsonProperty( "city" )]
		public int CityId { get; set; }
		public string Uf { get; set; }
		public string CityName { get; set; }
	}
}
