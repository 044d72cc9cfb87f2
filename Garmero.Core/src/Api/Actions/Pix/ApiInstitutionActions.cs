/*
 * Searches institutions at ApiUrl.apiPixInstitutions by name with paging. It returns the
 * ApiGenericRequest, whose list is typed as PixInstitutionDTO.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Garmero.Core.Models.Pix;

namespace Garmero.Core.Api.Actions.Pix
{
    public static class ApiInstitutionActions
    {
        public static async Task<ApiGenericRequest> List(int offset, int limit, string name)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixInstitutions);
            // The parameter keys are literal strings here. The name is put into the parameters
            // even when it is null or empty.
            await objApiGenericRequest.List<PixInstitutionDTO>(new Dictionary<string, object>
            {
                { "offset", offset },
                { "limit", limit },
                { "name", name }
            });
            return objApiGenericRequest;
        }
    }
}
