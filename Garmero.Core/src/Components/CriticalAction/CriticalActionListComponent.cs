/*
 * Holds the three kinds of section that BuildGroups fills: expired actions, pending actions
 * without a group, and one entry per authorization group.
 */
using System.Collections.Generic;

namespace Garmero.Core.Components.CriticalAction
{
    public class CriticalActionListComponent
    {
        /// <summary>
        /// Null when no action is expired. PendingComponent is likewise null when there is nothing
        /// pending.
        /// </summary>
        public CriticalActionStatusGroupComponent ExpiredComponent { get; set; }

        public CriticalActionStatusGroupComponent PendingComponent { get; set; }

        public List<CriticalActionStatusGroupComponent> AwaitingAuthorizationComponents { get; set; }
    }
}
