/*
 * Reads and updates the customer's alert notifications: a paged list, marking one as seen, and an
 * on-display trigger. Each call uses the alert notification base URL and returns its
 * ApiGenericRequest.
 */
using System;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiAlertNotificationActions
    {
        /// <summary>
        /// The parameters come as (limit, offset), the reverse of ApiAnticipationActions.List, and
        /// both are always sent.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int limit, int offset)
        {
            var objGlobal = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAlertNotification);

            var objParametroRequest = new System.Collections.Generic.Dictionary<string, object>
            {
                { objGlobal.limit, limit },
                { objGlobal.offSet, offset }
            };

            await objApiGenericRequest.List<AlertNotificationModel>(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> SetVisualized(long id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAlertNotification);
            var objGlobal = new ApiGlobalParameters();

            // Marking an alert as seen posts its id with visualized fixed to true; this class
            // offers no call to unmark it.
            var objParametroRequest = new System.Collections.Generic.Dictionary<string, object>
            {
                { objGlobal.id, id },
                { objGlobal.visualized, true }
            };

            await objApiGenericRequest.Post<SuccessModel>(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> ProcessCustomerAlertsOnDisplay()
        {
            // Posts with no body to the base URL with /onDisplay appended.
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiAlertNotification + "/onDisplay");
            await apiGenericRequest.Post<SuccessModel>();
            return apiGenericRequest;
        }
    }
}
