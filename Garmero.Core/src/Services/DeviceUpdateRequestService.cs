/*
 * Supports asking for a new authorization device through an analysis request. CanRequestWithSelfie
 * reads the shared registration status. CreateAnalysis posts the device id and file id, and on
 * success for a token-app device records that device in the shared customer config as under
 * analysis.
 */
using System.Threading.Tasks;
using Garmero.Core.Api.Actions;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;

namespace Garmero.Core.Services
{
    public static class DeviceUpdateRequestService
    {
        public static bool CanRequestWithSelfie()
        {
            var status = SharedUserConfig.CustomerRegisterStatus;

            // The customer qualifies when the general status is currently approved or when the
            // status shows a past general approval.
            return PaymentStatusMethods.IsApproved(status.GeneralStatusEnum) || status.HadGeneralApproval;
        }

        public static async Task<ApiGenericRequest> CreateAnalysis(string authorizationDeviceId, string fileId)
        {
            var requestData = await ApiAuthorizationDeviceUpdateRequestActions.Post(authorizationDeviceId, fileId);
            // The request is returned whether or not it succeeded, so the caller checks it for
            // errors. The shared config changes only on a successful token-app response.
            if (requestData.GetResponse(out AuthorizationDeviceUpdateRequestModel updateRequest))
            {
                if (updateRequest.AuthorizationDevice.IsTokenApp)
                {
                    SharedAppCustomerConfig.TokenAppAuthorizationDeviceInAnalysis = updateRequest.AuthorizationDevice;
                }
            }

            return requestData;
        }
    }
}
