/*
 * Fetches account data from the API and caches it in UserSharedSettings: commercial info in one
 * method, account config and its authorization device in the other. Each returns true only when
 * the response parsed into the expected model; on failure the previously stored value is kept.
 */
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class AccountService
    {
        public static async Task<bool> FetchAndSaveAccountInfo()
        {
            var response = await ApiAccountActions.GetAccountInfo();
            if (response.GetResponse(out CommercialInfoDTO commercialInfoDTO))
            {
                UserSharedSettings.CommercialInfo = commercialInfoDTO;
                return true;
            }

            return false;
        }

        public static async Task<bool> FetchAndSaveAccountConfig()
        {
            var response = await ApiAccountActions.GetConfig();
            // GetResponse fills the model and reports success; a false result skips every write
            // below.
            if (response.GetResponse(out AccountConfigModel accountConfigModel))
            {
                UserSharedSettings.AccountConfig = accountConfigModel;
                // The config carries the account's authorization device; the side bar and the
                // critical action screens read it from the user settings.
                if (accountConfigModel.AuthorizationDevice != null)
                    AuthorizationDeviceService.SetCurrentAuthorizationDevice(accountConfigModel.AuthorizationDevice);
                return true;
            }

            return false;
        }
    }
}
