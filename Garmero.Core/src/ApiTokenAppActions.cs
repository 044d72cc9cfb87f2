/*
 * Wraps the authorization-device endpoints for the in-app token: requesting one for this device,
 * activating it, unlocking it and resending the activation token. Each method builds one
 * ApiGenericRequest, posts it and returns it, so callers read the outcome from the returned
 * object. Activate and Unlock write the returned device into UserSharedSettings and
 * SharedAppCustomerConfig, which this class shares with the rest of the app. Activate sends a
 * token passed in by the caller, while Unlock gets its token from TokenAppService.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    /// <summary>
    /// Calls for the in-app token used as an authorization device.
    /// </summary>
    public class ApiTokenAppActions
    {
        public async static Task<ApiGenericRequest> Request()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAuthorizationDevice, "requestMobileAppToken");

            // Emoji and symbols are stripped from the device name before it is posted as
            // deviceModelName. The exact cleaning rule lives in StringUtils.
            var deviceName = StringUtils.RemoveEmojiAndSymbolFromString(Xamarin.Essentials.DeviceInfo.Name);

            var sendParameters = new Dictionary<string, object>();
            sendParameters.Add("deviceModelName", deviceName);

            await objApiGenericRequest.Post<AuthorizationDeviceModel>(sendParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> Activate(string token)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAuthorizationDevice, "activateMobileAppToken");

            var sendParameters = new Dictionary<string, object>();
            sendParameters.Add("token", token);

            await objApiGenericRequest.Post<AuthorizationDeviceModel>(sendParameters);

            // When GetResponse returns false, nothing is cached and no reload happens. The request
            // is returned as it is.
            if (objApiGenericRequest.GetResponse(out AuthorizationDeviceModel authorizationDeviceModel))
            {
                // Only an ACTIVE device is cached, in both the user and customer settings, and the
                // two are kept the same.
                if (authorizationDeviceModel.StatusEnum == StatusEnum.ACTIVE)
                {
                    UserSharedSettings.AuthorizationDevice = authorizationDeviceModel;
                    SharedAppCustomerConfig.TokenAppAuthorizationDevice = authorizationDeviceModel;
                }
                else if (authorizationDeviceModel.Locked)
                {
                    // When the token is locked, the device state is reloaded so the current device
                    // reflects the lock.
                    await ApiAuthorizationDeviceActions.Get();
                }
            }

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> Unlock()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAuthorizationDevice, "unlockMobileAppToken");

            var postDictionary = new Dictionary<string, object>();
            // The token comes from the locally generated authorization token, not from user input.
            postDictionary.Add("token", await TokenAppService.GetAuthorizationToken());

            await objApiGenericRequest.Post<AuthorizationDeviceModel>(postDictionary);

            if (objApiGenericRequest.GetResponse(out AuthorizationDeviceModel authorizationDeviceModel))
            {
                // Unlike Activate, a result that is not ACTIVE is neither cached nor followed by a
                // reload of the device state.
                if (authorizationDeviceModel.StatusEnum == StatusEnum.ACTIVE)
                {
                    UserSharedSettings.AuthorizationDevice = authorizationDeviceModel;
                    SharedAppCustomerConfig.TokenAppAuthorizationDevice = authorizationDeviceModel;
                }
            }

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> ResendActivationToken()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAuthorizationDevice, "resendMobileAppTokenActivationToken");
            // No body is posted and the reply is a SuccessModel rather than a device, so no cached
            // settings change here.
            await objApiGenericRequest.Post<SuccessModel>();

            return objApiGenericRequest;
        }
    }
}
