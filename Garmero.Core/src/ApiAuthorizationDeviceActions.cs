/*
 * Wraps the SMS authorization-device endpoints. Each method builds a fresh ApiGenericRequest,
 * awaits a GET or POST, and returns the request object so the caller can read the response or
 * error itself. Get, ActivateDevice and AuthorizeDeviceUpdate also pass a device from the parsed
 * AuthorizationDeviceModels to AuthorizationDeviceService.SetCurrentAuthorizationDevice. That is
 * the only state these calls share, and the two update-flow calls in between leave it untouched.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiAuthorizationDeviceActions
    {
        /// <summary>
        /// Refreshes the stored current device from the server. GetResponse must return true before
        /// the parsed model is used, so a failed call leaves the stored device as it was.
        /// </summary>
        public async static Task<ApiGenericRequest> Get()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAuthorizationDevice);

            await objApiGenericRequest.Get<AuthorizationDeviceModels>();

            if (objApiGenericRequest.GetResponse(out AuthorizationDeviceModels authorizationDeviceModels))
            {
                // ActiveDevice takes precedence over PendingDevice; when both are null, null is
                // passed to the service.
                AuthorizationDeviceService.SetCurrentAuthorizationDevice(authorizationDeviceModels.ActiveDevice ?? authorizationDeviceModels.PendingDevice);
            }

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> ActivateDevice(string token)
        {
            var apiGlobalProperties = new ApiGlobalParameters();
            // The action name is appended by plain concatenation, so the trailing separator of the
            // base URL decides the final path.
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAuthorizationDevice + "activateSmsDevice");

            var sendParameters = new Dictionary<string, object>();
            sendParameters.Add(apiGlobalProperties.token, token);

            await objApiGenericRequest.Post<AuthorizationDeviceModels>(sendParameters);

            if (objApiGenericRequest.GetResponse(out AuthorizationDeviceModels authorizationDeviceModels))
            {
                // The device is stored only when the server reports Authorized or an ActiveDevice
                // that is Locked; any other response leaves the current device unchanged.
                if (authorizationDeviceModels.Authorized || authorizationDeviceModels.ActiveDevice.Locked)
                {
                    AuthorizationDeviceService.SetCurrentAuthorizationDevice(authorizationDeviceModels.ActiveDevice);
                }
            }

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> UpdateCurrentSmsDevice(string phoneNumber)
        {
            var apiGlobalProperties = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAuthorizationDevice + "updateSmsDevice");

            var sendParameters = new Dictionary<string, object>();
            sendParameters.Add(apiGlobalProperties.phoneNumber, phoneNumber);

            // Neither this method nor CancelCurrentSmsDeviceUpdate reads the response, so the
            // stored device stays as it was until Get or AuthorizeDeviceUpdate runs.
            await objApiGenericRequest.Post<AuthorizationDeviceModels>(sendParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> CancelCurrentSmsDeviceUpdate()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAuthorizationDevice + "cancelCurrentSmsDeviceUpdate");
            await objApiGenericRequest.Post<AuthorizationDeviceModels>();

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> AuthorizeDeviceUpdate(string oldDeviceToken, string newDeviceToken)
        {
            var apiGlobalProperties = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAuthorizationDevice + "authorizeSmsDeviceUpdate");

            var sendParameters = new Dictionary<string, object>();
            sendParameters.Add(apiGlobalProperties.oldDeviceToken, oldDeviceToken);
            sendParameters.Add(apiGlobalProperties.newDeviceToken, newDeviceToken);

            await objApiGenericRequest.Post<AuthorizationDeviceModels>(sendParameters);

            if (objApiGenericRequest.GetResponse(out AuthorizationDeviceModels authorizationDeviceModels))
            {
                // A successful authorization and a MaxAttemptsExceeded response both replace the
                // stored device with ActiveDevice, so the service is updated after the attempt
                // limit is hit too.
                if (authorizationDeviceModels.Authorized || authorizationDeviceModels.MaxAttemptsExceeded)
                {
                    AuthorizationDeviceService.SetCurrentAuthorizationDevice(authorizationDeviceModels.ActiveDevice);
                }
            }

            return objApiGenericRequest;
        }
    }
}
