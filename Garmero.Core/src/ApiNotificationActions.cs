/*
 * Lists and updates notification settings at ApiUrl.apiNotifications. The one-argument List passes
 * an empty event array to the params overload. That overload always asks for the first 20 entries
 * and adds an event filter only when events are given. SaveOffset and Save each post the
 * notification id with one setting, and Save picks the flag key from the receiver and type pair.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiNotificationActions
    {
        public static async Task<ApiGenericRequest> List(string customer)
        {
            // An empty array means no event filter is added in the overload below.
            return await List(customer, new NotificationEventEnum[] {});
        }

        public static async Task<ApiGenericRequest> List(string customer, params NotificationEventEnum[] eventList)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiNotifications);

            // Offset 0 and limit 20 are fixed, so only the first page of up to 20 notifications is
            // requested.
            var postDictionary = new Dictionary<string, object>
            {
                {apiGlobalParameters.customer, customer},
                { apiGlobalParameters.offSet, 0 },
                { apiGlobalParameters.limit, 20 }
            };

            if (eventList.Any())
            {
                // Events are joined by their enum names, so two events give their two names
                // separated by a comma with no space.
                postDictionary.Add(apiGlobalParameters.mEvent, string.Join(",", eventList));
            }

            await objApiGenericRequest.List<NotificationModel>(postDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> SaveOffset(string id, int scheduleOffset)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiNotifications);

            Dictionary<string, object> postDictionary = new Dictionary<string, object>();
            postDictionary.Add(apiGlobalParameters.id, id);
            postDictionary.Add(apiGlobalParameters.scheduleOffset, scheduleOffset);

            await objApiGenericRequest.Post<NotificationModel>(postDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Save(string id, NotificationReceiver receiver, NotificationType type, bool enabled)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiNotifications);

            Dictionary<string, object> postDictionary = new Dictionary<string, object>();
            postDictionary.Add(apiGlobalParameters.id, id);

            // The pairs tested below are mutually exclusive, so at most one flag key is added. A
            // pair with no branch, such as PROVIDER with PHONE_CALL, posts only the id.
            if (receiver == NotificationReceiver.PROVIDER && type == NotificationType.EMAIL)
            {
                postDictionary.Add(apiGlobalParameters.emailEnabledForProvider, enabled);
            }

            if (receiver == NotificationReceiver.PROVIDER && type == NotificationType.SMS)
            {
                postDictionary.Add(apiGlobalParameters.smsEnabledForProvider, enabled);
            }

            if (receiver == NotificationReceiver.CUSTOMER && type == NotificationType.EMAIL)
            {
                postDictionary.Add(apiGlobalParameters.emailEnabledForCustomer, enabled);
            }

            if (receiver == NotificationReceiver.CUSTOMER && type == NotificationType.SMS)
            {
                postDictionary.Add(apiGlobalParameters.smsEnabledForCustomer, enabled);
            }

            if (receiver == NotificationReceiver.CUSTOMER && type == NotificationType.PHONE_CALL)
            {
                postDictionary.Add(apiGlobalParameters.phoneCallEnabledForCustomer, enabled);
            }

            await objApiGenericRequest.Post<NotificationModel>(postDictionary);

            return objApiGenericRequest;
        }
    }
}
