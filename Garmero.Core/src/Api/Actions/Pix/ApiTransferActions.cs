/*
 * Two Pix transfer calls share the PixTransferRequestDTO body. Save POSTs it to
 * ApiUrl.apiPixTransfers expecting a PixTransactionDTO. RequestToken POSTs the same DTO under
 * "requestToken" expecting a CriticalActionGroupModel. Both return the request object.
 */
using System;
using Garmero.Core.Models.Pix.Transactions;
using System.Threading.Tasks;
using Garmero.Core.Models.Pix.Transfer.Request;

namespace Garmero.Core.Api.Actions.Pix
{
    public class ApiTransferActions
    {
        public static async Task<ApiGenericRequest> Save(PixTransferRequestDTO pixTransferRequestDTO)
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixTransfers);
            await apiGenericRequest.PostModel<PixTransactionDTO>(pixTransferRequestDTO);
            return apiGenericRequest;
        }
        
        public static async Task<ApiGenericRequest> RequestToken(PixTransferRequestDTO pixTransferRequestDTO)
        {
            // Same body as Save, but the response is parsed as a critical action group model, not
            // a transaction.
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixTransfers, "requestToken");
            await apiGenericRequest.PostModel<Models.CriticalAction.Authorization.CriticalActionGroupModel>(pixTransferRequestDTO);
            return apiGenericRequest;
        }
    }
}
