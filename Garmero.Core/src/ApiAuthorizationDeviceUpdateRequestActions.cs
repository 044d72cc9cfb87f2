/*
 * Calls the authorization-device update-request endpoints, all under
 * ApiUrl.authorizationDeviceUpdateRequest, with an optional action segment passed as the second
 * constructor argument. Each method builds a fresh request, sends parameters under literal key
 * names, awaits it and hands the request back for the caller to read; nothing here writes to
 * AuthorizationDeviceService. Get and Post parse an AuthorizationDeviceUpdateRequestModel. The
 * save and validate calls parse a single AuthorizationDeviceModel, ResendAuthorizationToken parses
 * a SuccessModel, and Cancel posts without a response type.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiAuthorizationDeviceUpdateRequestActions
    {
        public async static Task<ApiGenericRequest> Get()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.authorizationDeviceUpdateRequest);

            await objApiGenericRequest.Get<AuthorizationDeviceUpdateRequestModel>();

            return objApiGenericRequest;
        }

        /// <summary>
        /// Creates the update request for a device and links it to a temporary file by id; both
        /// values go into the dictionary as given, even when null.
        /// </summary>
        public async static Task<ApiGenericRequest> Post(string authorizationDeviceId, string temporaryFileId)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.authorizationDeviceUpdateRequest);

            var sendParameters = new Dictionary<string, object>();
            sendParameters.Add("authorizationDeviceId", authorizationDeviceId);
            sendParameters.Add("temporaryFileId", temporaryFileId);

            await objApiGenericRequest.Post<AuthorizationDeviceUpdateRequestModel>(sendParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> SaveSmsTokenAuthorizationDevice(string phoneNumber)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.authorizationDeviceUpdateRequest, "saveSmsTokenAuthorizationDevice");

            var sendParameters = new Dictionary<string, object>();
            // Only the result of StringUtils.RemoveAllExceptNumbers is sent, never the raw
            // phoneNumber text.
            sendParameters.Add("phoneNumber", StringUtils.RemoveAllExceptNumbers(phoneNumber));

            await objApiGenericRequest.Post<AuthorizationDeviceModel>(sendParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> SaveMobileAppTokenAuthorizationDevice()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.authorizationDeviceUpdateRequest, "saveMobileAppTokenAuthorizationDevice");

            // The name comes from Xamarin.Essentials DeviceInfo.Name, which the device user can
            // set freely, so it passes through RemoveEmojiAndSymbolFromString before being posted
            // as deviceModelName.
            var deviceName = StringUtils.RemoveEmojiAndSymbolFromString(Xamarin.Essentials.DeviceInfo.Name);

            var sendParameters = new Dictionary<string, object>();
            sendParameters.Add("deviceModelName", deviceName);

            await objApiGenericRequest.Post<AuthorizationDeviceModel>(sendParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> ResendAuthorizationToken(string authorizationDeviceId)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.authorizationDeviceUpdateRequest, "resendAuthorizationToken");

            var sendParameters = new Dictionary<string, object>();
            sendParameters.Add("authorizationDeviceId", authorizationDeviceId);

            await objApiGenericRequest.Post<SuccessModel>(sendParameters);

            return objApiGenericRequest;
        }

        /// <summary>
        /// Sends both the device id and the token, and parses the response as an
        /// AuthorizationDeviceModel rather than a SuccessModel.
        /// </summary>
        public async static Task<ApiGenericRequest> ValidateAuthorizationToken(string authorizationDeviceId, string authorizationToken)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.authorizationDeviceUpdateRequest, "validateAuthorizationToken");

            var sendParameters = new Dictionary<string, object>();
            sendParameters.Add("authorizationDeviceId", authorizationDeviceId);
            sendParameters.Add("authorizationToken", authorizationToken);

            await objApiGenericRequest.Post<AuthorizationDeviceModel>(sendParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> Cancel(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.authorizationDeviceUpdateRequest, "cancel");

            // Cancel is the only call here that uses the untyped Post, so no response model is
            // parsed; the id travels in the body, while the constructor gets only the cancel
            // action.
            await objApiGenericRequest.Post(new Dictionary<string, object>() { { "id", id } });

            return objApiGenericRequest;
        }
    }
}
