/*
 * Drives the payment link endpoint ApiUrl.apiPaymentLink for PaymentCampaignDTO objects: reading,
 * creating, updating, paging with a search map, toggling the active state, restoring, listing
 * items and managing attached images. Each method builds a new ApiGenericRequest, sometimes with
 * the campaign id and an action segment, awaits one call and returns the request. Save and Update
 * post a whole model, while Post builds its JSON field by field and fills in defaults.
 * ToggleActive is the only method that writes back into the object passed to it.
 */
using Garmero.Core.Models.PaymentCampaign;
using Garmero.Core.Models.PaymentCampaign.Request;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiCampaignActions
    {
        public static async Task<ApiGenericRequest> Get(PaymentCampaignDTO paymentCampaign)
        {
            ApiGlobalParameters parameters = new ApiGlobalParameters();

            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink);

            // Only the campaign's Id is read from the DTO; its other fields play no part in the
            // lookup.
            var getDictionary = new System.Collections.Generic.Dictionary<string, object> { { parameters.id, paymentCampaign.Id } };

            await apiGenericRequest.Get<PaymentCampaignDTO>(getDictionary);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Save(PaymentCampaignRequestDTO paymentCampaignRequest)
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink);
            // Save and Update hand the model to PostModel, so its serialization decides the body's
            // shape. Post below builds each key by hand instead.
            await apiGenericRequest.PostModel<PaymentCampaignDTO>(paymentCampaignRequest);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Update(PaymentCampaignDTO paymentCampaign)
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink);
            await apiGenericRequest.PostModel<PaymentCampaignDTO>(paymentCampaign);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(PaymentCampaignDTO paymentCampaign)
        {
            ApiGlobalParameters parameters = new ApiGlobalParameters();

            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink);

            var postJson = new JsonObject();
            postJson.AddAttribute(parameters.value, paymentCampaign.Value);
            postJson.AddAttribute(parameters.name, paymentCampaign.Name);
            postJson.AddAttribute(parameters.description, paymentCampaign.Description);
            postJson.AddAttribute(parameters.billingType, paymentCampaign.BillingType);
            postJson.AddAttribute(parameters.chargeType, paymentCampaign.ChargeType);
            postJson.AddAttribute(parameters.endDate, DateFormat.GetDateStringFormattedToAPI(paymentCampaign.EndDate));
            // subscriptionCycle is keyed by a literal string and is added whatever the charge
            // type.
            postJson.AddAttribute("subscriptionCycle", paymentCampaign.SubscriptionCycle);

            // Charge types other than INSTALLMENT always send maxInstallmentCount 1. For example,
            // a non-installment campaign carrying MaxInstallmentCount 6 still sends 1.
            if (paymentCampaign.ChargeTypeEnum == ChargeTypeEnum.INSTALLMENT)
            {
                postJson.AddAttribute(parameters.maxInstallmentCount, paymentCampaign.MaxInstallmentCount);
            }
            else
            {
                postJson.AddAttribute(parameters.maxInstallmentCount, 1);
            }

            // Due-date days follow the same pattern. Only billing types for which IsBoleto is true
            // send DueDateLimitDays, and every other type sends 1.
            if(paymentCampaign.BillingTypeEnum.IsBoleto())
            {
                postJson.AddAttribute(parameters.dueDateLimitDays, paymentCampaign.DueDateLimitDays);
            }
            else
            {
                postJson.AddAttribute(parameters.dueDateLimitDays, 1);
            }

            // The id key is added only when the campaign has an id. A campaign without one is
            // posted without that key.
            if (paymentCampaign.Id.IsNotNull())
            {
                postJson.AddAttribute(parameters.id, paymentCampaign.Id);
            }

            // The null-conditional makes a null list compare as false, so both null and empty
            // lists skip the file block.
            if (paymentCampaign.TemporaryFileList?.Count > 0)
            {
                System.Collections.Generic.List<object> temporaryFileListMap = new System.Collections.Generic.List<object>();
                foreach (string temporaryFile in paymentCampaign.TemporaryFileList)
                {
                    JsonObject json = new JsonObject(parameters.tempFilePublicId, temporaryFile);

                    // Each file becomes a map holding its public id. The entry equal to MainFileId
                    // also gets main = true. If MainFileId matches no entry, no file is marked.
                    if (paymentCampaign.MainFileId.IsNotNull() && paymentCampaign.MainFileId == temporaryFile)
                    {
                        json.AddAttribute(parameters.main, true);
                    }

                    temporaryFileListMap.Add(json.BuildMap());
                }

                postJson.AddAttribute(parameters.temporaryFileList, temporaryFileListMap);
            }

            await apiGenericRequest.Post<PaymentCampaignDTO>(postJson);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> List(int offset, int limit, Map search)
        {
            ApiGlobalParameters parameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink);

            // The non-null search values form the base dictionary, and a null search starts empty.
            // The paging keys and expandCustomer are then added with Add, which throws if the
            // search already holds one of those keys.
            var listDictionary = search?.GetNotNullValues() ?? new System.Collections.Generic.Dictionary<string, object>();
            listDictionary.Add(parameters.offSet, offset);
            listDictionary.Add(parameters.limit, limit);
            listDictionary.Add(parameters.expandCustomer, true);

            await objApiGenericRequest.List<PaymentCampaignDTO>(listDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> ToggleActive(PaymentCampaignDTO paymentCampaign)
        {
            // The campaign id and the "toggleActive" segment go to the constructor, and the post
            // carries no body.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink, paymentCampaign.Id, "toggleActive");

            await objApiGenericRequest.Post<PaymentCampaignDTO>();

            // The caller picks its message from the link passed in, so it takes the state the server answers.
            if (objApiGenericRequest.GetResponse(out PaymentCampaignDTO toggled))
                paymentCampaign.Active = toggled.Active;

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Restore(PaymentCampaignDTO paymentCampaign)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink, paymentCampaign.Id, "restore");

            // Restore posts with no body and leaves the passed campaign unchanged.
            await objApiGenericRequest.Post<PaymentCampaignDTO>();

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetItems(PaymentCampaignDTO paymentCampaign, int offset, int limit, Map search)
        {
            ApiGlobalParameters parameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink, paymentCampaign.Id, "items");

            // Merges the search map with the paging keys the same way as List, without
            // expandCustomer, and reads the results as CampaignItemDTO.
            var listDictionary = search?.GetNotNullValues() ?? new System.Collections.Generic.Dictionary<string, object>();
            listDictionary.Add(parameters.offSet, offset);
            listDictionary.Add(parameters.limit, limit);

            await objApiGenericRequest.List<CampaignItemDTO>(listDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> UpdateMainFile(PaymentCampaignDTO paymentCampaign, string imageId)
        {
            // The path is concatenated by hand, with nothing added between ApiUrl.apiPaymentLink
            // and the id. For example, link "L1" and image "I9" give apiPaymentLink +
            // "L1/images/I9/setAsMain".
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink + paymentCampaign.Id + "/images/" + imageId + "/setAsMain");

            System.Collections.Generic.Dictionary<string, object> objDictionary = new System.Collections.Generic.Dictionary<string, object>() { { "paymentLinkId", paymentCampaign.Id } };

            // The body repeats the campaign id under the literal key paymentLinkId, and the Post
            // call is untyped.
            await objApiGenericRequest.Post(objDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> DeleteFile(string paymentLinkId, string imageId)
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentLink + paymentLinkId + "/images/" + imageId);

            // The image id is already in the URL and is also passed as Delete's argument.
            await apiGenericRequest.Delete(imageId);

            return apiGenericRequest;
        }
    }
}
