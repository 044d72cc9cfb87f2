/*
 * Opens a claim by posting a PixCreateAddressKeyClaimRequestDTO to
 * ApiUrl.apiPixAddressKeysGarmeroClaims. It returns the ApiGenericRequest, whose reply is typed as
 * PixAddressKeyGarmeroClaimDTO.
 */
using System.Threading.Tasks;
using Garmero.Core.Models.Pix.AddressKey.Claims;
using Garmero.Core.Models.Pix.AddressKey.Claims.Request;

namespace Garmero.Core.Api.Actions.Pix
{
    public class ApiGarmeroClaimActions
    {
        public static async Task<ApiGenericRequest> Post(PixCreateAddressKeyClaimRequestDTO pixCreateAddressKeyClaimRequestDTO)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixAddressKeysGarmeroClaims);
            await objApiGenericRequest.PostModel<PixAddressKeyGarmeroClaimDTO>(pixCreateAddressKeyClaimRequestDTO);
            return objApiGenericRequest;
        }
    }
}
