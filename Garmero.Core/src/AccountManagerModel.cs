/*
 * Holds an account manager's contact data; the phone getter puts Brazil's +55 country code and a
 * space before the stored number.
 */
namespace Garmero.Core
{
    public class AccountManagerModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }

        public string MobilePhoneWithCountryCode
        {
            get { return "+55 " + MobilePhone; }
        }
    }
}
