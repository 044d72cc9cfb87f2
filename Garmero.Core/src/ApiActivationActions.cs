/*
 * Phone-based account activation. RequestCode posts the phone number to ask for a code, and
 * ValidateCode posts that code together with the device name. After a successful validation,
 * ValidateCode makes sure an authorization device is known, taking it from the validation response
 * or from a follow-up fetch.
 */
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Garmero.Core
{
    public class ApiActivationActions
    {
        public static async Task<ApiGenericRequest> RequestCode(string number)
        {
            var objGlobal = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccountActivationRequest);

            var objParametroRequest = new System.Collections.Generic.Dictionary<string, object>
            {
                { objGlobal.phone, number }
            };

            await objApiGenericRequest.Post(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> ValidateCode(string code)
        {
            var objGlobal = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccountValidateActivationCode);

            // DeviceInfo.Name comes from Xamarin.Essentials, and emoji and symbols are stripped
            // from it before it is sent as the device model name.
            var objParametroRequest = new System.Collections.Generic.Dictionary<string, object>
            {
                { objGlobal.activationCode, code },
                { "deviceModelName", StringUtils.RemoveEmojiAndSymbolFromString(DeviceInfo.Name) }
            };

            await objApiGenericRequest.Post<JObject>(objParametroRequest);

            if (objApiGenericRequest.GetResponse(out JObject responsePost))
            {
                AuthorizationDeviceModel authorizationDevice = JsonUtils.GetAttribute<AuthorizationDeviceModel>(responsePost, "authorizationDevice");

                // A token-app device is stored in both UserSharedSettings and
                // SharedAppCustomerConfig. When the attribute is missing or is not a token app,
                // ApiAuthorizationDeviceActions.Get is awaited instead. Its result is not merged
                // into the returned request, which reports only the validation call.
                if (ObjectUtils.IsNotNull(authorizationDevice) && authorizationDevice.IsTokenApp)
                {
                    UserSharedSettings.AuthorizationDevice = authorizationDevice;

                    SharedAppCustomerConfig.TokenAppAuthorizationDevice = authorizationDevice;
                }
                else
                {
                    await ApiAuthorizationDeviceActions.Get();
                }
            }

            return objApiGenericRequest;
        }
    }
}
