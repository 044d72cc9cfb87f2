/*
 * Fetches dashboard data as a DashboardModel, passing only the non-null entries of searchMap as
 * parameters, so searchMap itself must not be null.
 */
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiDashboardActions
    {
        public static async Task<ApiGenericRequest> Get(Map searchMap)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiDashboard);
            await objApiGenericRequest.Get<DashboardModel>(searchMap.GetNotNullValues());
            return objApiGenericRequest;
        }
    }
}
