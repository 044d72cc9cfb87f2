/*
 * Describes a group of critical actions with its authorization attempt counts and device; the
 * status string is parsed by EnumUtils.ParseStatus on each read, unlike the GetEnum calls used
 * elsewhere.
 */
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Newtonsoft.Json;

namespace Garmero.Core.Models.CriticalAction.Authorization
{
    public class CriticalActionGroupModel
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public int AuthorizationAttempts { get; set; }
        public int RemainingAuthorizationAttempts { get; set; }
        public AuthorizationDeviceModel AuthorizationDevice { get; set; }
        public StatusEnum StatusEnum => EnumUtils.ParseStatus(Status);
    }
}
