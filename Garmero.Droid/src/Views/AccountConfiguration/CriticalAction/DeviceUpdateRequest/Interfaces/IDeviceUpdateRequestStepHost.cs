/*
 * Host shared by device update steps: it holds the current and the new authorization device, which
 * steps can read and set. A step asks it to proceed through a plain call or through a generic
 * overload that takes a type argument T.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Interfaces
{
    public interface IDeviceUpdateRequestStepHost
    {
        AuthorizationDeviceModel CurrentAuthorizationDevice { get; set; }
        AuthorizationDeviceModel NewAuthorizationDevice { get; set; }
        void OnProceedRequested();
        void OnProceedRequested<T>();
    }
}
