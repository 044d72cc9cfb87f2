/*
 * Calls the Pix QR code endpoints to decode a payload, save a new code, pay one, and request the
 * authorization token for a payment. Decode, Save and Pay raise TimeOut to 60000, while
 * RequestTokenToPay keeps the default. Only Decode checks its result: after a successful response
 * it raises a mobile alert when the payload lacks the br.gov.bcb.pix marker. Pay and
 * RequestTokenToPay post the same PixPayQrCodeRequestDTO to different segments. The token call
 * expects a CriticalActionGroupModel and the payment expects a PixTransactionDTO.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.Pix.QrCode;
using Garmero.Core.Models.Pix.QrCode.Create;
using Garmero.Core.Models.Pix.QrCode.Create.Request;
using Garmero.Core.Models.Pix.QrCode.Pay.Request;
using Garmero.Core.Models.Pix.Transactions;

namespace Garmero.Core.Api.Actions.Pix
{
    public class ApiQrCodeActions
    {
        public static async Task<ApiGenericRequest> Decode(string payload)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixQrCode, "decode")
            {
                TimeOut = 60000
            };
            await objApiGenericRequest.Post<PixDecodedQrCodeDTO>(new Dictionary<string, object>
            {
                { "payload", payload }
            });

            // The check runs only when ResponseRequest is true, so a failed decode raises no
            // alert. ToLower makes the match case-insensitive, so "BR.GOV.BCB.PIX" still counts. A
            // null payload reaches ToLower only on success.
            if (objApiGenericRequest.ResponseRequest && !payload.ToLower().Contains("br.gov.bcb.pix"))
            {
                // The alert does not change the outcome, and the same request object is still
                // returned to the caller.
                MobileAlertManager.Alert("ApiQrCodeActions.Decode", "QrCode decoded sem possuir assinatura do bacen");
            }

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Save(PixCreateQrCodeRequestDTO pixCreateQrCodeRequestDTO)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixQrCode, "save")
            {
                TimeOut = 60000
            };
            await objApiGenericRequest.PostModel<PixQrCodeDTO>(pixCreateQrCodeRequestDTO);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Pay(PixPayQrCodeRequestDTO pixPayQrCodeRequestDTO)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixQrCode, "pay")
            {
                TimeOut = 60000
            };
            await objApiGenericRequest.PostModel<PixTransactionDTO>(pixPayQrCodeRequestDTO);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> RequestTokenToPay(PixPayQrCodeRequestDTO pixPayQrCodeRequestDTO)
        {
            // The segment nests under "pay", and the body is the same DTO that Pay later posts.
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPixQrCode, "pay/requestToken");
            await objApiGenericRequest.PostModel<CriticalActionGroupModel>(pixPayQrCodeRequestDTO);
            return objApiGenericRequest;
        }
    }
}
