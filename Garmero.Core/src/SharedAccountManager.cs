/*
 * Static read-only shortcuts to the account manager's email and phone numbers held in
 * SharedUserConfig. Each access reads the config again.
 */
namespace Garmero.Core
{
    public class SharedAccountManager
    {
        private static AccountManagerModel AccountManager
        {
            get => SharedUserConfig.AccountManager;
        }

        public static string Email
        {
            get => AccountManager.Email;
        }

        public static string MobilePhone
        {
            get => AccountManager.MobilePhone;
        }

        public static string MobilePhoneWithCountryCode
        {
            get => AccountManager.MobilePhoneWithCountryCode;
        }
    }
}
