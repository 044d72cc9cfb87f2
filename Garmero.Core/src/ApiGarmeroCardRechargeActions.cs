/*
 * Wraps the card recharge endpoints under ApiUrl.apiGarmeroCardRecharge: posting a recharge,
 * estimating its credit date and listing recharges. Each method builds its own request with a 60 *
 * 1000 TimeOut, awaits one call and returns the request for the caller to read.
 */
using Garmero.Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiGarmeroCardRechargeActions
    {
        public async static Task<ApiGenericRequest> Post(string id, decimal value)
        {
            var apiGlobalProperties = new ApiGlobalParameters();
            // The card id is concatenated directly onto the recharge base URL, and the decimal
            // value is posted unchanged under the value key.
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCardRecharge + id)
            {
                TimeOut = 60 * 1000
            };

            var postParameters = new Dictionary<string, object>
            {
                {apiGlobalProperties.value              , value },
            };

            await objApiGenericRequest.Post<GarmeroCardRechargeModel>(postParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> GetEstimatedCreditDate(decimal value, GarmeroCardType garmeroCardType)
        {
            var apiGlobalProperties = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCardRecharge + "getEstimatedCreditDate")
            {
                TimeOut = 60 * 1000
            };

            // Sent with a GET: the decimal value plus the enum member name of garmeroCardType as
            // produced by ToString.
            var getParameters = new Dictionary<string, object>
            {
                {apiGlobalProperties.value              , value },
                {"garmeroCardType"                        , garmeroCardType.ToString() }
            };

            await objApiGenericRequest.Get<EstimatedDaysInfoModel>(getParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> List(string garmeroCardId, int offSet, int limit)
        {
            var apiGlobalProperties = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest;

            // A null or empty garmeroCardId selects the bare base URL, and any other id is
            // appended to it. TimeOut is set once afterwards because the request is created in two
            // separate branches.
            if (string.IsNullOrEmpty(garmeroCardId))
                objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCardRecharge);
            else
                objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCardRecharge + garmeroCardId);

            objApiGenericRequest.TimeOut = 60 * 1000;

            var getParameters = new Dictionary<string, object>
            {
                {apiGlobalProperties.offSet             , offSet },
                {apiGlobalProperties.limit              , limit }
            };

            await objApiGenericRequest.List<GarmeroCardRechargeModel>(getParameters);

            return objApiGenericRequest;
        }
    }
}
