/*
 * Wraps one critical action together with the view and status of the group it belongs to.
 */
using Android.Views;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Views
{
    public class CriticalActionItemLayout
    {
        public CriticalActionModel CriticalAction { get; set; }

        public View ParentGroupLayout { get; set; }

        public Core.StatusEnum ParentGroupStatus { get; set; }

        /// <summary>
        /// Only the action is set here; ParentGroupLayout and ParentGroupStatus keep their defaults
        /// until assigned.
        /// </summary>
        public CriticalActionItemLayout(CriticalActionModel criticalAction)
        {
            CriticalAction = criticalAction;
        }
    }
}
