/*
 * Describes one group of critical actions: an id, a status, its subgroups, an authorization device
 * and the view that shows it.
 */
using Android.Views;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Configuration.Fragments;
using System.Collections.Generic;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Views
{
    public class CriticalActionGroupLayout
    {
        public string Id { get; set; }

        public StatusEnum Status { get; set; }

        public List<CriticalActionSubGroupLayout> CriticalActionGroupTypes { get; set; }

        public AuthorizationDeviceModel AuthorizationDevice { get; set; }

        public View Layout { get; set; }

        /// <summary>
        /// Id and Status come from the action's group when it has one. Otherwise an action whose
        /// status string is "APPROVED" gets Id "APPROVED" and Status APPROVED. Any other status
        /// string, for example "PENDING", gets Id "PENDING" but Status AWAITING_AUTHORIZATION, so
        /// Id and Status can differ here. The subgroup list always starts empty.
        /// </summary>
        public CriticalActionGroupLayout(CriticalActionModel criticalAction)
        {
            if (criticalAction.Group != null)
            {
                Id = criticalAction.Group.Id;
                Status = EnumUtils.GetEnum<StatusEnum>(criticalAction.Group.Status);
            }
            else if (criticalAction.Status == StatusEnum.APPROVED.ToString())
            {
                Id = StatusEnum.APPROVED.ToString();
                Status = StatusEnum.APPROVED;
            }
            else
            {
                Id = StatusEnum.PENDING.ToString();
                Status = StatusEnum.AWAITING_AUTHORIZATION;
            }

            CriticalActionGroupTypes = new List<CriticalActionSubGroupLayout>();
        }
    }
}
