/*
 * Models a phone contact with a name, phone numbers, emails and addresses, and picks usable values
 * from them. The derived properties recompute on every read and rely on the lists the constructor
 * creates staying non-null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public class ContactModel
    {
		#region [ PROPERTIES ]
        public string FullName { get; set; }
        public List<string> Phones { get; set; }
        public List<string> Emails { get; set; }
        public List<ContactAddressModel> Addresses { get; set; }

        /// <summary>
        /// List.Find returns the first email the validator accepts, or null when none does.
        /// </summary>
        public string ValidEmail => Emails.Find(EmailValidator.Validate);
        /// <summary>
        /// Each number is stripped with RemoveBrazilAreaCode before validation, so the result is
        /// the stripped form of the first valid number, or null.
        /// </summary>
        public string ValidMobilePhone => Phones.Select(MobilePhoneValidator.RemoveBrazilAreaCode).FirstOrDefault(MobilePhoneValidator.Validate);
        /// <summary>
        /// Takes the first number whose stripped form differs from ValidMobilePhone, which is
        /// recomputed for each element, and returns that number stripped.
        /// </summary>
        public string Phone => MobilePhoneValidator.RemoveBrazilAreaCode(Phones.Find(x => MobilePhoneValidator.RemoveBrazilAreaCode(x) != ValidMobilePhone));

        public bool NameIsSameThenNumber
        {
            get
            {
                if (string.IsNullOrEmpty(FullName)) return false;
                if (CollectionUtils.IsEmpty(Phones)) return false;
                // True only when some phone string equals FullName exactly, case included.
                return Phones.Any(phone => phone.Equals(FullName));
            }
        }
    	#endregion

        #region [ CONSTRUCTOR ]
        public ContactModel() {
            this.Addresses      = new List<ContactAddressModel>();
            this.Phones         = new List<string>();
            this.Emails         = new List<string>();
        }
        #endregion
    }

    public class ContactAddressModel
    {
		#region [ PROPERTIES ]
        public string Street { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Neighborhood { get; set; }

        #endregion
        #region [ CONSTRUCTOR ]
        public ContactAddressModel( string street, string postCode, string country, string state, string city, string neighborhood ) {
            this.Street			= street;
            this.PostalCode		= postCode;
            this.Country		= country;
            this.State			= state;
            this.City			= city;
            this.Neighborhood	= neighborhood;
        }
        #endregion
    }
}
