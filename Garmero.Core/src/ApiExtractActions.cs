/*
 * Fetches a page of financial transactions, turning an ExtractPeriod choice into request
 * parameters. The Map overload pulls the custom dates out of a search map and calls the string
 * overload, which sends the request. Results come back through the returned request object.
 */
using Garmero.Core.Models.FinancialTransaction;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiExtractActions
    {
        public static async Task<ApiGenericRequest> List(ExtractPeriod extractFilter, int offset, int limit, string startDate, string finishDate)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiFinancialTransaction);

            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // Fixed periods send only a period name, and SELECT sends the two dates instead. Any
            // other value adds no date filter, leaving just limit and offset.
            if (extractFilter == ExtractPeriod.TODAY)
            {
                parameters.Add(apiGlobalParameters.period, "today");
            }
            else if (extractFilter == ExtractPeriod.LAST_7_DAYS)
            {
                parameters.Add(apiGlobalParameters.period, "last7Days");
            }
            else if (extractFilter == ExtractPeriod.LAST_15_DAYS)
            {
                parameters.Add(apiGlobalParameters.period, "last15Days");
            }
            else if (extractFilter == ExtractPeriod.SELECT)
            {
                parameters.Add(apiGlobalParameters.startDate, startDate);
                parameters.Add(apiGlobalParameters.finishDate, finishDate);
            }

            parameters.Add(apiGlobalParameters.limit, limit);
            parameters.Add(apiGlobalParameters.offSet, offset);

            await objApiGenericRequest.List<FinancialTransaction>(parameters);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> List(ExtractPeriod extractFilter, int offset, int limit, Map searchMap)
        {
            string startDate = string.Empty;
            string finishDate = string.Empty;

            // Dates are read only for SELECT. For other periods the empty strings passed on have
            // no effect, because the string overload reads its dates only in its SELECT branch.
            if (extractFilter == ExtractPeriod.SELECT)
            {
                startDate = searchMap.GetValue<string>("startDate");
                finishDate = searchMap.GetValue<string>("finishDate");
            }

            return await List(extractFilter, offset, limit, startDate, finishDate);
        }
    }
}
