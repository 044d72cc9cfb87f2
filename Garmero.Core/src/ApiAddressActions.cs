/*
 * Looks up an address by postal code and falls back to the mobile API token when no user is logged
 * in, so the lookup also works before login.
 */
using System;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiAddressActions
    {
        public static async Task<ApiGenericRequest> Get(string postalCode)
        {
            var objGlobal = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPostalCode);
            objApiGenericRequest.UseMobileApiToken = !SharedCurrentUser.Logged;

            var objParametroRequest = new System.Collections.Generic.Dictionary<string, object>
            {
                { objGlobal.postalCode, postalCode }
            };

            await objApiGenericRequest.Get<PostalCodeSearchResponseModel>(objParametroRequest);

            // A successful request is narrowed by its payload: ResponseRequest becomes the
            // lookup's own Success flag and ErrorMessage takes its Message. As a result, callers
            // see a lookup that the payload marks unsuccessful as a failed request.
            if (objApiGenericRequest.ResponseRequest)
            {
                var postalCodeResult = (PostalCodeSearchResponseModel)objApiGenericRequest.ResponseGet;

                objApiGenericRequest.ResponseRequest = postalCodeResult.Success;
                objApiGenericRequest.ErrorMessage = postalCodeResult.Message;
            }

            return objApiGenericRequest;
        }
    }
}
