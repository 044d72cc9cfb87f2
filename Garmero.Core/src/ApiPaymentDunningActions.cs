/*
 * Handles payment dunnings through the apiPaymentDunning endpoint. It covers get, create, paged
 * list, cancel, document upload, and three helper queries: simulate, latest customer info, and
 * payments available for dunning. Each method builds a fresh ApiGenericRequest, sends one call and
 * returns the request. Sub-actions are passed as path segments after the base URL, sometimes after
 * a dunning id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

//CORE

namespace Garmero.Core
{
    public static class ApiPaymentDunningActions
    {
        /// <summary>
        /// The dunning id is sent as a parameter, not as a path segment.
        /// </summary>
        public static async Task<ApiGenericRequest> Get(string paymentDunningId)
        {
            ApiGlobalParameters ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDunning);

            var dictionary = new Dictionary<string, object>
            {
                { ApiGlobalParameters.id, paymentDunningId },
            };

            await objApiGenericRequest.Get<PaymentDunningModel>(dictionary);

            return objApiGenericRequest;
        }

        /// <summary>
        /// Posts the request model itself as the body and types the response as
        /// PaymentDunningModel.
        /// </summary>
        public static async Task<ApiGenericRequest> Post(PaymentDunningRequestModel paymentDunningRequest)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDunning);

            await objApiGenericRequest.PostModel<PaymentDunningModel>(paymentDunningRequest);
            
            return objApiGenericRequest;
        }

        /// <summary>
        /// Paged list that keeps only the non-null search values, plus offset and limit. Unlike the
        /// payment list, it adds no expandCustomer or date rewriting.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit, Map search)
        {
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDunning);

            var dictionary = search?.GetNotNullValues() ?? new Dictionary<string, object>();

            dictionary.Add(ApiGlobalParameters.offSet, offset);
            dictionary.Add(ApiGlobalParameters.limit, limit);

            await objApiGenericRequest.List<PaymentDunningModel>(dictionary);

            return objApiGenericRequest;
        }
        
        /// <summary>
        /// The dunning type is sent as its enum member name via ToString, so a member named X is
        /// sent as the string X.
        /// </summary>
        public static async Task<ApiGenericRequest> Simulate(string paymentId, PaymentDunningType dunningType)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDunning, "simulate");

            await objApiGenericRequest.Post<PaymentDunningSimulationModel>(new Dictionary<string, object>
            {
                { "payment", paymentId },
                { "type", dunningType.ToString() },
            });

            return objApiGenericRequest;
        }
        
        /// <summary>
        /// Sends the customer id in a Post to the getLatestCustomerInfo sub-path rather than using
        /// Get.
        /// </summary>
        public static async Task<ApiGenericRequest> GetLatestCustomerInfo(string customerId)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDunning, "getLatestCustomerInfo");

            await objApiGenericRequest.Post<PaymentDunningLatestCustomerInfo>(new Dictionary<string, object>
            {
                { "customer", customerId },
            });

            return objApiGenericRequest;
        }
        
        /// <summary>
        /// Cancels through the path dunning id/cancel with an empty body.
        /// </summary>
        public static async Task<ApiGenericRequest> Cancel(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDunning, id, "cancel");

            await objApiGenericRequest.Post<PaymentDunningModel>();

            return objApiGenericRequest;
        }

        /// <summary>
        /// Wraps the file ids in a JObject. For example, the list ["a","b"] becomes
        /// {"temporaryFileIdList":["a","b"]}, posted to dunning id/documents.
        /// </summary>
        public static async Task<ApiGenericRequest> SendDocuments(string paymentDunningId, List<string> temporaryFileIdList)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDunning, paymentDunningId, "documents");
                          
            var requestModel = new Newtonsoft.Json.Linq.JObject()
            {
                {"temporaryFileIdList", Newtonsoft.Json.Linq.JToken.FromObject(temporaryFileIdList)}
            };
            
            await objApiGenericRequest.PostModel<PaymentDunningModel>(requestModel);
            
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> ListPaymentsAvailableForDunning(int offset, int limit, string customerNameSearch)
        {
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDunning, "paymentsAvailableForDunning");

            var dictionary = new Dictionary<string, object>();

            dictionary.Add(ApiGlobalParameters.offSet, offset);
            dictionary.Add(ApiGlobalParameters.limit, limit);
            // customerNameOrEmail is always added, even when the search text is null or empty.
            dictionary.Add("customerNameOrEmail", customerNameSearch);

            await objApiGenericRequest.List<PaymentAvailableForDunningModel>(dictionary);

            return objApiGenericRequest;
        }
    }
}
