/*
 * Manages critical actions at ApiUrl.apiCriticalActions: listing them, grouping them, authorizing
 * with a token, cancelling actions, groups or expired ones, and resending the SMS token. Every
 * call is a POST to an action segment on a new ApiGenericRequest, which is returned after the
 * await. The overloads taking a string id parse it to a long and wrap it in a one-element list. A
 * single action therefore goes through the same path as many.
 */
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiCriticalActionActions
    {
        public static async Task<ApiGenericRequest> List()
        {
            // CriticalActionType.NONE stands for no type filter.
            return await List(CriticalActionType.NONE);
        }

        public static async Task<ApiGenericRequest> List(CriticalActionType criticalActionType)
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActions, "list");

            Dictionary<string, object> postDictionary = new Dictionary<string, object>();
            // With NONE the body stays empty, so no type key is sent.
            if (criticalActionType != CriticalActionType.NONE)
            {
                postDictionary.Add("type", criticalActionType);
            }

            await apiGenericRequest.Post<ObjectListModel<CriticalActionModel>>(postDictionary);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Group(string id)
        {
            // long.Parse throws FormatException for a non-numeric id and OverflowException beyond
            // the long range, before any request is made.
            return await Group(new System.Collections.Generic.List<long> { long.Parse(id) });
        }

        public static async Task<ApiGenericRequest> Group(List<long> criticalActionIdList)
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActions, "group");

            var postData = new CriticalActionGroupRequestModel(criticalActionIdList);

            await apiGenericRequest.PostModel<ObjectListModel<CriticalActionModel>>(postData);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GroupAndAuthorize(string id, string authorizationToken)
        {
            return await GroupAndAuthorize(new System.Collections.Generic.List<long> { long.Parse(id) }, authorizationToken);
        }

        public static async Task<ApiGenericRequest> GroupAndAuthorize(List<long> criticalActionIdList, string authorizationToken)
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActions, "groupAndAuthorize");
            // The authorizing calls, here and in AuthorizeGroup, get a one-minute timeout.
            apiGenericRequest.TimeOut = System.TimeSpan.FromMinutes(1).TotalMilliseconds;

            // The token is set on the same request model that Group sends, so AuthorizationToken
            // is the only addition to the body.
            var postData = new CriticalActionGroupRequestModel(criticalActionIdList)
            {
                AuthorizationToken = authorizationToken
            };

            await apiGenericRequest.PostModel<CriticalActionGroupModel>(postData);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Cancel(List<long> criticalActionIdList)
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActions, "cancel");

            // Cancel sends the id list under a literal "actions" key through a JsonObject rather
            // than a request model.
            JsonObject postData = new JsonObject("actions", criticalActionIdList);

            await apiGenericRequest.Post<ObjectListModel<CriticalActionModel>>(postData);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> AuthorizeGroup(string groupId, string authorizationToken)
        {
            var parameters = new ApiGlobalParameters();
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActions, "authorize");
            apiGenericRequest.TimeOut = System.TimeSpan.FromMinutes(1).TotalMilliseconds;

            var postDictionary = new Dictionary<string, object>();
            // The group id and token go as a flat dictionary under ApiGlobalParameters names.
            postDictionary.Add(parameters.id, groupId);
            postDictionary.Add(parameters.authorizationToken, authorizationToken);

            await apiGenericRequest.Post<CriticalActionGroupModel>(postDictionary);

            return apiGenericRequest;

        }

        public static async Task<ApiGenericRequest> CancelGroup(string groupId)
        {
            var parameters = new ApiGlobalParameters();

            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActions, "cancelGroup");

            var postDictionary = new Dictionary<string, object>();
            postDictionary.Add(parameters.id, groupId);

            await apiGenericRequest.Post<ObjectListModel<CriticalActionModel>>(postDictionary);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> CancelExpired()
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActions, "cancelExpired");

            await apiGenericRequest.Post<ObjectListModel<CriticalActionModel>>();

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> ResendAuthorizationTokenSms(string groupId)
        {
            var parameters = new ApiGlobalParameters();

            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActions, "resendAuthorizationTokenSMS");

            var postDictionary = new Dictionary<string, object>();
            postDictionary.Add(parameters.id, groupId);

            // The reply is typed as SuccessModel rather than an action list.
            await apiGenericRequest.Post<SuccessModel>(postDictionary);

            return apiGenericRequest;
        }
    }
}
