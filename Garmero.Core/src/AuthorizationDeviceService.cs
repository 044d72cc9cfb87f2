/*
 * Keeps the current authorization device in UserSharedSettings and reconciles it with the
 * token-app device awaiting analysis in SharedAppCustomerConfig. DeviceTypeName reads the stored
 * device, and SetCurrentAuthorizationDevice writes it, called by AccountService after a config
 * fetch.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using System;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class AuthorizationDeviceService
    {
        public static string DeviceTypeName
        {
            get
            {
                // Falls back to the literal "Token" while no device is stored.
                return UserSharedSettings.AuthorizationDevice != null ? UserSharedSettings.AuthorizationDevice.TypeName : "Token";
            }
        }

        public static async Task<bool> UpdateAuthorizationDevice()
        {
            var response = await ApiAuthorizationDeviceActions.Get();

            // Only the request's success flag is returned; nothing from the response is stored
            // here.
            return response.ResponseRequest;
        }

        public static void SetCurrentAuthorizationDevice(AuthorizationDeviceModel authorizationDeviceModel)
        {
            // The device is stored before the null check, so passing null clears it.
            UserSharedSettings.AuthorizationDevice = authorizationDeviceModel;


            if (authorizationDeviceModel == null)
            {
                return;
            }

            // When the device awaiting analysis has the same Id and is now ACTIVE, it is promoted
            // to the current token-app device and the analysis slot is emptied; otherwise both
            // slots stay as they are.
            if (SharedAppCustomerConfig.TokenAppAuthorizationDeviceInAnalysis?.Id == authorizationDeviceModel.Id && authorizationDeviceModel.StatusEnum == StatusEnum.ACTIVE)
            {
                SharedAppCustomerConfig.TokenAppAuthorizationDevice = SharedAppCustomerConfig.TokenAppAuthorizationDeviceInAnalysis;
                SharedAppCustomerConfig.TokenAppAuthorizationDeviceInAnalysis = null;
            }
        }
    }
}
