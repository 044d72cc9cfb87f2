/*
 * Posts a whole mobile alert model to the server, always with the mobile API token, and returns
 * the request for the caller to inspect.
 */
using System;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiMobileAlert
    {
        public static async Task<ApiGenericRequest> Post(MobileAlertModel mobileAlertModel)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiMobileAlert + "sendMobileAlert") { UseMobileApiToken = true };
            await objApiGenericRequest.PostModel<SuccessModel>(mobileAlertModel);
            return objApiGenericRequest;
        }
    }
}
