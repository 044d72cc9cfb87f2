/*
 * Describes one section of the list and picks its heading. An expired section comes first;
 * otherwise the heading says awaiting authorization when the section has a group or the token app
 * is enabled, and awaiting request when neither holds.
 */
using System.Collections.Generic;

namespace Garmero.Core.Components.CriticalAction
{
    public class CriticalActionStatusGroupComponent
    {
        public List<CriticalActionTypeGroupComponent> TypeGroups { get; set; }

        /// <summary>
        /// Set only for awaiting-authorization sections, and HasGroup tests it against null.
        /// </summary>
        public string GroupId { get; set; }

        public string PhoneNumber { get; set; }

        public bool IsExpired { get; set; }

        public string BuildTitle()
        {
            if (IsExpired) return "Eventos expirados";
            if (HasGroup() || TokenAppService.HasTokenAppEnabled()) return "Aguardando autorização";
            else return "Aguardando solicitação";
        }

        public bool HasGroup() => GroupId != null;
    }
}
