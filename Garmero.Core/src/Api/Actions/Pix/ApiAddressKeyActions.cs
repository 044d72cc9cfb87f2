/*
 * Wraps the Pix address-key endpoints under ApiUrl.apiPixAddressKeys as static calls. Each method
 * builds a fresh ApiGenericRequest, sometimes with an action segment such as "findExternal" or
 * "delete". It awaits one typed Get, List, Post or PostModel call with the given parameters. It
 * then returns that request object so the caller can read the outcome from it. Delete takes an id,
 * group id and token from a SynchronousCriticalAction, while RequestDeleteToken posts only an id
 * and expects a CriticalActionGroupModel. No state is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.AddressKey.Request;

namespace Garmero.Core.Api.Actions.Pix
{
    public class ApiAddressKeyActions
    {
        /// <summary>
        /// Looks up a key by its value and type, with the type sent as its enum name. TimeOut is
        /// raised to 60000 for this request only.
        /// </summary>
        public static async Task<ApiGenericRequest> FindExternal(string key, PixAddressKeyType type)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeys, "findExternal")
            {
                TimeOut = 60000
            };
            await objApiGenericRequest.Get<PixExternalAddressKeyDTO>(new Dictionary<string, object>
            {
                { "key", key },
                { "type", type.ToString() }
            });
            return objApiGenericRequest;
        }

        /// <summary>
        /// Pages keys by offset and limit. The status filter is optional because statuses arrive as
        /// a params array.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit, params PixAddressKeyStatus[] addressKeyStatuses)
        {
            // ApiGlobalParameters supplies the parameter names used for offset and limit, so these
            // keys follow whatever it defines.
            var param = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeys);
            var dtRequest = new System.Collections.Generic.Dictionary<string, object>
            {
                { param.offSet, offset },
                { param.limit, limit }
            };
            // Calling with no statuses gives an empty array, and the filter is then left out
            // entirely. Passing null explicitly would make Any throw ArgumentNullException.
            if (addressKeyStatuses.Any())
            {
                // Enum values are joined by their names, so two statuses become "NAME1,NAME2" in a
                // single parameter.
                dtRequest.Add("statusList", string.Join(",", addressKeyStatuses));
            }
            await objApiGenericRequest.List<PixAddressKeyDTO>(dtRequest);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(PixAddressKeyRequestDTO pixAddressKeyRequestDTO)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeys);
            await objApiGenericRequest.PostModel<PixAddressKeyDTO>(pixAddressKeyRequestDTO);
            return objApiGenericRequest;
        }

        /// <summary>
        /// Posts the key and its type as an enum name, and expects a PixOwnershipConfirmationDTO
        /// back.
        /// </summary>
        public static async Task<ApiGenericRequest> RequestOwnershipConfirmation(string key, PixAddressKeyType type)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeys, "requestOwnershipConfirmation");
            await objApiGenericRequest.Post<PixOwnershipConfirmationDTO>(new Dictionary<string, object>
            {
                { "key", key },
                { "type", type.ToString() }
            });
            return objApiGenericRequest;
        }

        /// <summary>
        /// Sends only an id, and the reply is typed as a bare SuccessModel.
        /// </summary>
        public static async Task<ApiGenericRequest> ResendOwnershipConfirmation(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeys, "resendOwnershipConfirmation");
            await objApiGenericRequest.Post<SuccessModel>(new Dictionary<string, object>
            {
                { "id", id }
            });
            return objApiGenericRequest;
        }

        /// <summary>
        /// The critical action supplies all three fields: ObjectId is sent as "id", along with
        /// GroupId and Token. The reply is typed as PixAddressKeyDTO.
        /// </summary>
        public static async Task<ApiGenericRequest> Delete(SynchronousCriticalAction synchronousCriticalAction)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeys, "delete");
            await objApiGenericRequest.Post<PixAddressKeyDTO>(new Dictionary<string, object>
            {
                { "id", synchronousCriticalAction.ObjectId },
                { "groupId", synchronousCriticalAction.GroupId },
                { "token", synchronousCriticalAction.Token }
            });
            return objApiGenericRequest;
        }

        /// <summary>
        /// Posts only the key id and expects a CriticalActionGroupModel, which the caller then
        /// works with.
        /// </summary>
        public static async Task<ApiGenericRequest> RequestDeleteToken(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeys, "requestDeleteToken");
            await objApiGenericRequest.Post<CriticalActionGroupModel>(new Dictionary<string, object>
            {
                { "id", id }
            });
            return objApiGenericRequest;
        }

        /// <summary>
        /// A GET with no parameters whose answer is typed as PixRequestKeyValidationDTO.
        /// </summary>
        public static async Task<ApiGenericRequest> CanRequestKey()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeys, "canRequestKey");
            await objApiGenericRequest.Get<PixRequestKeyValidationDTO>();
            return objApiGenericRequest;
        }
    }
}
