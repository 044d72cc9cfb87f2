/*
 * Fetches the bank list with a single List<BankModel> call on ApiUrl.apiBank and returns the
 * awaited request.
 */
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiBankActions
    {
        public async static Task<ApiGenericRequest> List()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBank);

            await objApiGenericRequest.List<BankModel>();

            return objApiGenericRequest;
        }
    }
}
