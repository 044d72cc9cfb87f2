/*
 * Fetches account information from the getAccountInfo action and returns the request, whose
 * ResponseGet is read as an InformationsModel.
 */
using Garmero.Core.Models.AccountConfiguration.Information;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiInformationsActions
    {

        public static async Task<ApiGenericRequest> GetAccountInformation()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccount + "getAccountInfo");

            await objApiGenericRequest.Get<InformationsModel>();

            return objApiGenericRequest;
        }
    }
}
