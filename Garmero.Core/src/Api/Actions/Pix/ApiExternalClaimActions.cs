/*
 * Lists, approves and cancels claims at ApiUrl.apiPixAddressKeysExternalClaims. Each call builds
 * its own ApiGenericRequest, awaits one typed call and returns the request for the caller to
 * inspect. Approve and Cancel post the whole claim DTO back and differ only in the action segment.
 */
using System.Threading.Tasks;
using Garmero.Core.Models.Pix.AddressKey.Claims;
using Garmero.Core.Models.Pix.AddressKey.Claims.Enums;

namespace Garmero.Core.Api.Actions.Pix
{
    public class ApiExternalClaimActions
    {
        /// <summary>
        /// Paging keys come from ApiGlobalParameters. Here the status is required and is sent by
        /// its enum name.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit, PixAddressKeyClaimStatus pixAddressKeyClaimStatus)
        {
            var param = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeysExternalClaims);
            var dtRequest = new System.Collections.Generic.Dictionary<string, object>
            {
                { param.offSet, offset },
                { param.limit, limit },
                { "status", pixAddressKeyClaimStatus.ToString() }
            };
            await objApiGenericRequest.List<PixAddressKeyExternalClaimDTO>(dtRequest);
            return objApiGenericRequest;
        }

        /// <summary>
        /// Posts the claim as received, so any field the caller changed goes with it. The reply is
        /// parsed as the same DTO type.
        /// </summary>
        public static async Task<ApiGenericRequest> Approve(PixAddressKeyExternalClaimDTO pixAddressKeyExternalClaimDTO)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeysExternalClaims, "approve");
            await objApiGenericRequest.PostModel<PixAddressKeyExternalClaimDTO>(pixAddressKeyExternalClaimDTO);
            return objApiGenericRequest;
        }

        /// <summary>
        /// Sends the same payload as Approve, routed to "cancel" instead.
        /// </summary>
        public static async Task<ApiGenericRequest> Cancel(PixAddressKeyExternalClaimDTO pixAddressKeyExternalClaimDTO)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeysExternalClaims, "cancel");
            await objApiGenericRequest.PostModel<PixAddressKeyExternalClaimDTO>(pixAddressKeyExternalClaimDTO);
            return objApiGenericRequest;
        }
    }
}
