/*
 * Wraps the two A/B test calls to the server. Each method builds a parameter dictionary, posts it
 * and returns the ApiGenericRequest, from which callers read success and the parsed response.
 * ChooseVariant asks the server for a test's variant. SaveAnonymousUserVariant stores a variant
 * against the app's anonymous distinct id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiAbTestActions
    {
        public static async Task<ApiGenericRequest> ChooseVariant(string testName, string distinctId = null, string customerId = null)
        {
            var objGlobal = new ApiGlobalParameters();

            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiAbTest);
            // The mobile API token is used only when no user is logged in.
            apiGenericRequest.UseMobileApiToken = !SharedCurrentUser.Logged;

            var parametrosRequest = new Dictionary<string, object>
            {
                { objGlobal.abTestName, testName }
            };

            // Both ids are optional and are left out of the body when null, so a call with only
            // testName sends a single key.
            if (ObjectUtils.IsNotNull(distinctId))
            {
                parametrosRequest.Add("anonymousId", distinctId);
            }

            if (ObjectUtils.IsNotNull(customerId))
            {
                parametrosRequest.Add("provider", customerId);
            }

            await apiGenericRequest.Post<AbTestModel>(parametrosRequest);
            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> SaveAnonymousUserVariant(string testName, AbTestVariantEnum variant)
        {
            var objGlobal = new ApiGlobalParameters();

            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiAbTest, "saveAnonymousUserVariant");
            // This call always uses the mobile API token, whatever the login state, unlike
            // ChooseVariant.
            apiGenericRequest.UseMobileApiToken = true;

            var parametrosRequest = new Dictionary<string, object>
            {
                { objGlobal.abTestName, testName },
                { objGlobal.distinctId, AppSharedSettings.DistinctId },
                { objGlobal.variant, variant.ToString() },
            };

            await apiGenericRequest.Post<SuccessModel>(parametrosRequest);
            return apiGenericRequest;
        }
    }
}
