/*
 * Requests a user auth token from the community endpoint's generateUserAuthToken action and reads
 * the reply as an untyped JObject.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiCommunityActions
    {
        public static async Task<ApiGenericRequest> GenerateUserAuthToken()
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCommunity, "generateUserAuthToken");
            // The timeout is raised to one minute, 60000 milliseconds, for this request only.
            apiGenericRequest.TimeOut = TimeSpan.FromMinutes(1).TotalMilliseconds;
            await apiGenericRequest.Post<JObject>();

            return apiGenericRequest;
        }
    }
}
