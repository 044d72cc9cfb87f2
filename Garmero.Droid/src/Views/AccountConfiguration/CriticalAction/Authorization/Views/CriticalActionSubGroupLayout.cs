/*
 * Groups item layouts under a single critical-action type, keeping the parent group's view and
 * status alongside them.
 */
using Android.Views;
using Garmero.Core;
using System;
using System.Collections.Generic;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Views
{
    public class CriticalActionSubGroupLayout
    {
        public List<CriticalActionItemLayout> CriticalActionsItemsLayout { get; set; }

        public CriticalActionType Type { get; set; }

        public View ParentGroupLayout { get; set; }

        public StatusEnum ParentGroupStatus { get; set; }

        /// <summary>
        /// The item list starts empty; the parent view and status are left at their defaults.
        /// </summary>
        public CriticalActionSubGroupLayout(CriticalActionType type)
        {
            Type = type;
            CriticalActionsItemsLayout = new List<CriticalActionItemLayout>();
        }
    }
}
