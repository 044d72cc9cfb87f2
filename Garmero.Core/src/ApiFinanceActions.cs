/*
 * Reads the account balance. GetDetailedBalance returns the raw request holding a
 * DetailedBalanceModel. GetBalance reduces that to its Balance value, or to null when the request
 * failed.
 */
using Garmero.Core;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiFinanceActions
    {
        public static async Task<ApiGenericRequest> GetDetailedBalance()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiFinance + "getDetailedBalance");

            await objApiGenericRequest.Get<DetailedBalanceModel>();

            return objApiGenericRequest;
        }

        public static async Task<decimal?> GetBalance()
        {
            ApiGenericRequest request = await ApiFinanceActions.GetDetailedBalance();

            if (request.ResponseRequest)
            {
                return request.ResponseGet.Cast<DetailedBalanceModel>().Balance;
            }

            return null;
        }
    }
}
