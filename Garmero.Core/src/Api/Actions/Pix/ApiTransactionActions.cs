/*
 * Fetches one Pix transaction by id from ApiUrl.apiPixTransactions, typed as PixTransactionDTO,
 * and returns the ApiGenericRequest.
 */
using System.Threading.Tasks;
using Garmero.Core.Models.Pix.Transactions;

namespace Garmero.Core.Api.Actions.Pix
{
    public class ApiTransactionActions
    {
        public static async Task<ApiGenericRequest> Find(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixTransactions);
            await objApiGenericRequest.Get<PixTransactionDTO>(id);
            return objApiGenericRequest;
        }
    }
}
