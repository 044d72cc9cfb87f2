/*
 * Builds a request for ApiUrl.apiHome, awaits a GET typed as HomeInformations, and returns the
 * request object, not a model.
 */
using System.Threading.Tasks;
using Garmero.Core.Models.Home;

namespace Garmero.Core.Actions.Home
{
    public class ApiHomeActions
    {
        public static async Task<ApiGenericRequest> Get()
        {
            var request = new ApiGenericRequest(ApiUrl.apiHome);
            await request.Get<HomeInformations>();
            return request;
        }
    }
}
