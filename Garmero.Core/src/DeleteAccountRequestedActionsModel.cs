/*
 * One flag per condition that blocks account deletion. Each flag has a same-named
 * DeleteAccountRequestedActionType member, eleven in all. There is no logic.
 */
namespace Garmero.Core
{
    public class DeleteAccountRequestedActionsModel
    {
        public bool BalanceBelowLimit { get; set; }

        public bool BalanceAboveLimit { get; set; }

        public bool ConfirmedOrRiskAnalisysPayments { get; set; }

        public bool ChargebackPayments { get; set; }

        public bool ScheduledAnticipations { get; set; }

        public bool PendingOrProcessedTransfers { get; set; }

        public bool DunningPayments { get; set; }

        public bool PendingOrAwaitingCriticalActionAuthorization { get; set; }

        public bool PendingBills { get; set; }

        public bool PendingGarmeroCardRecharges { get; set; }

        public bool PendingOrSyncInvoices { get; set; }
    }
}
