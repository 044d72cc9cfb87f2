/*
 * Authorizes one impersonation request by id: wraps the id in a DTO, POSTs it under "authorize"
 * expecting a loose JObject, and returns the request.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Garmero.Core.Actions.UserImpersonationRequest
{
    public class ApiUserImpersonationRequestActions
    {
        public static async Task<ApiGenericRequest> Authorize(long id)
        {
            var request = new ApiGenericRequest(ApiUrl.userImpersonationRequest, "authorize");
            await request.PostModel<JObject>(new UserImpersonationRequestRequestDTO
            {
                Id = id
            });
            return request;
        }
    }
}
