/*
 * Wraps four credit bureau report calls on ApiUrl.apiCreditBureauReport. Each builds an
 * ApiGenericRequest, awaits it and returns the request rather than a parsed model. Index and
 * RequestWizardIndex GET named sub-actions. List merges filter fields with paging into query
 * parameters. Save POSTs a report request with a longer timeout.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Garmero.Core.Models.CreditBureauReport;
using Newtonsoft.Json.Linq;

namespace Garmero.Core.API.Actions.CreditBureauReport
{
    public static class ApiCreditBureauReportActions
    {
        public static async Task<ApiGenericRequest> Index()
        {
            var request = new ApiGenericRequest(ApiUrl.apiCreditBureauReport, "index");
            await request.Get<CreditBureauReportIndexDTO>();
            return request;
        }

        public static async Task<ApiGenericRequest> List(int offset, int limit, CreditBureauReportFilterDTO filter)
        {
            var request = new ApiGenericRequest(ApiUrl.apiCreditBureauReport);

            var queryString = new Dictionary<string, object>();
            // Filter fields go in first, so the later Add of "offset" or "limit" throws
            // ArgumentException if BuildRequest already returned either key. A null filter throws
            // before any request is sent.
            CollectionUtils.AddRange(queryString, filter.BuildRequest());
            queryString.Add("offset", offset);
            queryString.Add("limit", limit);
            await request.List<CreditBureauReportDTO>(queryString);
            return request;
        }

        public static async Task<ApiGenericRequest> RequestWizardIndex()
        {
            var request = new ApiGenericRequest(ApiUrl.apiCreditBureauReport, "requestWizardIndex");
            await request.Get<CreditBureauReportRequestWizardIndexDTO>();
            return request;
        }

        public static async Task<ApiGenericRequest> Save(CreditBureauReportRequestDTO requestDTO)
        {
            var request = new ApiGenericRequest(ApiUrl.apiCreditBureauReport);
            // Only Save sets TimeOut (60000). The other calls keep whatever default
            // ApiGenericRequest uses.
            request.TimeOut = 60000;
            await request.PostModel<CreditBureauReportDTO>(requestDTO);
            return request;
        }
    }
}
