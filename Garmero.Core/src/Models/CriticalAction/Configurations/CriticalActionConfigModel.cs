/*
 * Holds one flag per operation kind, such as commercial data and bank account updates, transfers,
 * bills and card recharges, plus an awaiting-authorization flag and the list of critical actions.
 */
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core.Models.CriticalAction.Configurations
{
    public class CriticalActionConfigModel
    {
        public bool CommercialInfoUpdate { get; set; }
        public bool BankAccountUpdate { get; set; }
        public bool Transfer { get; set; }
        public bool Bill { get; set; }
        public bool AwaitingCriticalActionAuthorization { get; set; }
        public bool GarmeroCardRecharge { get; set; }
        public ObjectListModel<CriticalActionModel> CriticalActions { get; set; }
    }
}
