/*
 * Reads and updates the critical action configuration at ApiUrl.apiCriticalActionConfig, typing
 * both replies as CriticalActionConfigModel.
 */
using Garmero.Core.Models.CriticalAction.Configurations;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiCriticalActionConfigActions
    {
        public static async Task<ApiGenericRequest> Get()
        {
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActionConfig);

            await apiGenericRequest.Get<CriticalActionConfigModel>();

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(string config, bool configEnable)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCriticalActionConfig);

            // The setting name itself is the dictionary key, so each call changes one setting. For
            // example, ("someSetting", true) posts someSetting = true.
            var postDictionary = new Dictionary<string, object> { { config, configEnable } };

            await objApiGenericRequest.Post<CriticalActionConfigModel>(postDictionary);

            return objApiGenericRequest;
        }
    }
}
