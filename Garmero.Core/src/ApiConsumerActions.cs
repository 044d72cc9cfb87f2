using System.Threading.Tasks;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core
{
    /// <summary>
    /// Requests made on behalf of the account holder outside the usual screens' services.
    /// </summary>
    public static class ApiConsumerActions
    {
        /// <summary>
        /// Sends the code the user received for a critical action (its authorization key and the
        /// code) so the server can validate it and carry the action out.
        /// </summary>
        public static async Task<ApiGenericRequest> CriticalActionsValidate(CriticalActionAuthorizationResponseModel authorizationResponse)
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActions, "validate");

            await apiGenericRequest.PostModel<CriticalActionModel>(authorizationResponse);

            return apiGenericRequest;
        }
    }
}
