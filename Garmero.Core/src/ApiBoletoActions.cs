/*
 * Reads and saves the boleto information block at ApiUrl.apiBoletoInfo, typing both replies as
 * InformationsModel.
 */
using Garmero.Core.Models.AccountConfiguration.Information;
using System;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiBoletoActions
    {
        public static async Task<ApiGenericRequest> Get()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBoletoInfo);

            await objApiGenericRequest.Get<InformationsModel>();

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(Map map)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBoletoInfo);

            // Posts what map.GetNotNullValues returns rather than the map itself.
            await objApiGenericRequest.Post<InformationsModel>(map.GetNotNullValues());

            return objApiGenericRequest;
        }
    }
}
