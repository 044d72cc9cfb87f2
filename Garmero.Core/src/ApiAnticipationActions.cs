/*
 * Calls for receivable anticipation: listing, simulating, requesting, agreeing or disagreeing,
 * cancelling a scheduled one and reading a single anticipation. It also covers the batch flow,
 * which reads batch info and lists the payments and installments available for anticipation toward
 * a value. Each method builds its parameters, awaits one request against the anticipation
 * endpoints and returns the ApiGenericRequest. None of them keeps state between calls, so the
 * order of calls, such as simulate, then request, then agree, is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiAnticipationActions
    {
        public static async Task<ApiGenericRequest> List(int offset, int limit, Map searchMap)
        {
            var objGlobal = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReceivableAnticipation + "list");

            // Only the non-null values of the search map become parameters. A null map yields an
            // empty dictionary, so the paging keys can still be added.
            var objParametroRequest = searchMap?.GetNotNullValues();

            if (objParametroRequest == null)
            {
                objParametroRequest = new Dictionary<string, object>();
            }

            // An offset of -1 turns paging off and drops limit too. List(-1, 20, null) sends no
            // parameters, while List(0, 20, null) sends offset 0 and limit 20.
            if (offset != -1)
            {
                objParametroRequest.Add(objGlobal.offSet, offset);
                objParametroRequest.Add(objGlobal.limit, limit);
            }

            await objApiGenericRequest.List<AnticipationModel>(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Request(AnticipationRequestModel requestModel)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReceivableAnticipation, "request");
            // The request model is posted whole through PostModel rather than as a hand-built
            // dictionary.
            await objApiGenericRequest.PostModel<AnticipationModel>(requestModel);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Simulate(object obj)
        {
            var objGlobal = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReceivableAnticipation + "simulate");

            var objParametroRequest = new Dictionary<string, object>();

            // Simulation takes either a payment or an installment and sends only its Id, under the
            // matching key. Any other object, including null, posts an empty body.
            if (obj is PaymentModel)
            {
                var paymentModel = (PaymentModel)obj;
                objParametroRequest.Add(objGlobal.payment, paymentModel.Id);
            }
            else if (obj is InstallmentModel)
            {
                var installmentModel = (InstallmentModel)obj;
                objParametroRequest.Add(objGlobal.installment, installmentModel.Id);
            }

            await objApiGenericRequest.Post<AnticipationSimulationModel>(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Agree(string id, bool authorizeGarmeroExternalOptIn)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReceivableAnticipation + "agree");

            // These keys are literal strings rather than ApiGlobalParameters names. agreed is
            // always true, and the opt-in flag is passed through.
            var objParametroRequest = new Dictionary<string, object>
            {
                { "id", id },
                { "agreed", true },
                { "authorizeGarmeroExternalOptIn", authorizeGarmeroExternalOptIn }
            };

            await objApiGenericRequest.Post<AnticipationModel>(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Disagree(string id)
        {
            var objGlobal = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReceivableAnticipation + "disagree");

            var objParametroRequest = new Dictionary<string, object>
            {
                { objGlobal.id, id }
            };

            await objApiGenericRequest.Post<AnticipationModel>(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> CancelScheduled(string id)
        {
            var objGlobal = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReceivableAnticipation + "cancelScheduled");

            var objParametroRequest = new Dictionary<string, object>
            {
                { objGlobal.id, id }
            };

            await objApiGenericRequest.Post<AnticipationModel>(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Get(string id)
        {
            var objGlobal = new ApiGlobalParameters();

            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReceivableAnticipation + "show");

            var objParametroRequest = new Dictionary<string, object>
            {
                { objGlobal.id, id }
            };

            // Fetches one anticipation by id as a GET, unlike Agree, Disagree and CancelScheduled,
            // which POST the id.
            await objApiGenericRequest.Get<AnticipationModel>(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetBatchAnticipationInfo()
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiReceivableAnticipationV3, "getBatchAnticipationInfo");
            await apiGenericRequest.Get<BatchAnticipationInfoModel>();
            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> ListPaymentsAndInstallmentsAvailableForAnticipation(decimal value, BillingTypeEnum billingTypeEnum, BatchAnticipationPrioritizeType prioritizeType)
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiReceivableAnticipationV3, "listPaymentsAndInstallmentsAvailableForAnticipation");

            // The longer TimeOut applies only to this request object, because each call creates
            // its own.
            apiGenericRequest.TimeOut = 60_000;

            var globalModel = new ApiGlobalParameters();
            // orderBy carries the name of the prioritize enum value, and value carries the target
            // amount.
            var dict = new Dictionary<string, object>()
            {
                { "orderBy", prioritizeType.ToString() },
                { globalModel.value, value }
            };

            // UNDEFINED means no billing-type filter, so the key is left out rather than sent as
            // UNDEFINED.
            if (billingTypeEnum != BillingTypeEnum.UNDEFINED)
            {
                dict.Add(globalModel.billingType, billingTypeEnum.ToString());
            }

            await apiGenericRequest.Get<BatchAnticipationSearchResultModel>(dict);

            return apiGenericRequest;
        }
    }
}
