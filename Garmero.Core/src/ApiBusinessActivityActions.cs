/*
 * Lists business activities from ApiUrl.apiBusinessActivity.
 */
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiBusinessActivityActions
    {
        public static async Task<ApiGenericRequest> List()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBusinessActivity);

            // When no user is logged in, the request switches to the mobile API token, so the list
            // can be fetched before sign-in.
            objApiGenericRequest.UseMobileApiToken = !SharedCurrentUser.Logged;

            await objApiGenericRequest.List<BusinessActivityModel>();

            return objApiGenericRequest;
        }
    }
}
