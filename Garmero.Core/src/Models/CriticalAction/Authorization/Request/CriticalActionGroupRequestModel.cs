/*
 * Carries the ids of critical actions to authorize together and the token for them; the list
 * passed in is stored by reference.
 */
using System.Collections.Generic;

namespace Garmero.Core.Models.CriticalAction.Authorization.Request
{
    public class CriticalActionGroupRequestModel
    {
        public CriticalActionGroupRequestModel(List<long> actions)
        {
            this.Actions = actions;
        }

        public List<long> Actions { get; set; }
        public string AuthorizationToken { get; set; }
    }
}
