/*
 * Plain holder for a Facebook user's profile. Id is a long, Timezone an int, Updated_time a
 * DateTime and Verified a bool, while the other fields are strings.
 */
using System;

namespace Garmero.Core
{
    /// <summary>
    /// Facebook user model.
    /// </summary>
    public class FacebookUserModel
    {

		public long Id { get; set; }

		public string Email { get; set; }
		public String First_name { get; set; }
		public String Gender { get; set; }
		public String Last_name { get; set; }
		public String Link { get; set; }
		public String Locale { get; set; }
		public String Name { get; set; }
		public int Timezone { get; set; }
		public DateTime Updated_time { get; set; }
		public bool Verified { get; set; }
	}
}
