/*
 * Result of deleting a bill, with the critical action when the deletion awaits authorization.
 */
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core
{
    public class BillDeleteModel
    {
        #region [ PROPERTIES ]
        public string Id { get; set; }
		public string Deleted { get; set; }
		public bool AwaitingCriticalActionAuthorization { get; set; }
		public CriticalActionModel CriticalAction { get; set; }
        #endregion
    }
}
