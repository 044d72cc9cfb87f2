/*
 * Builds the checklist shown before an account is deleted. BuildRequestedActions reads the flags
 * of a DeleteAccountRequestedActionsModel and produces the balance, checkout, payment and
 * critical-action groups in that order. Each group lists one pending item per set flag, or a
 * single done item with a fixed Portuguese message when no flag in the group is set.
 * GetInfoMessages returns the fixed warning texts. A null model throws a NullReferenceException on
 * the first flag read.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public class DeleteAccountHelper
    {
        /// <summary>
        /// Returns a new list of two fixed Portuguese warnings on each call, so changes by a caller
        /// do not affect later calls.
        /// </summary>
        public static List<string> GetInfoMessages()
        {
            return new List<string>()
            {
                "Ao excluir a sua conta no Garmero, você perderá o acesso ao sistema e todos os seus dados serão removidos, incluindo cobranças, clientes e documentos.",
                "Não será possível recuperar a sua conta após o exclusão. Caso queira voltar a utilizar o Garmero, será necessário um novo cadastro."
            };
        }

        /// <summary>
        /// The result always has at least four items, one or more per group. Example: with only
        /// BalanceAboveLimit set it is Pending(BALANCE_ABOVE_LIMIT), then done items for checkout,
        /// payment and critical actions. The checkout group is added before the payment group,
        /// which differs from the order in which the builders are declared.
        /// </summary>
        public static List<DeleteAccountRequestActionModel> BuildRequestedActions(DeleteAccountRequestedActionsModel requestedActionsModel)
        {
            var requestedActions = new List<DeleteAccountRequestActionModel>();

            requestedActions.AddRange(BuildBalanceActions(requestedActionsModel));
            requestedActions.AddRange(BuildCheckoutActions(requestedActionsModel));
            requestedActions.AddRange(BuildPaymentActions(requestedActionsModel));
            requestedActions.AddRange(BuildCriticalActions(requestedActionsModel));

            return requestedActions;
        }

        private static List<DeleteAccountRequestActionModel> BuildBalanceActions(DeleteAccountRequestedActionsModel requestedActionsModel)
        {
            var balanceActions = new List<DeleteAccountRequestActionModel>();

            // Both balance flags are checked independently, so when both are set both pending
            // items appear.
            if (requestedActionsModel.BalanceBelowLimit)
            {
                balanceActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.BALANCE_BELOW_LIMIT));
            }

            if (requestedActionsModel.BalanceAboveLimit)
            {
                balanceActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.BALANCE_ABOVE_LIMIT));
            }

            // The done item is added only when no balance flag produced a pending one.
            if (CollectionUtils.IsEmpty(balanceActions))
            {
                balanceActions.Add(DeleteAccountRequestActionModel.Done("Não possuir pendências no saldo"));
            }

            return balanceActions;
        }

        private static List<DeleteAccountRequestActionModel> BuildPaymentActions(DeleteAccountRequestedActionsModel requestedActionsModel)
        {
            var paymentActions = new List<DeleteAccountRequestActionModel>();

            // Four payment-related flags, each adding its own pending item in this fixed order.
            if (requestedActionsModel.ConfirmedOrRiskAnalisysPayments)
            {
                paymentActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.CONFIRMED_OR_RISK_ANALISYS_PAYMENTS));
            }

            if (requestedActionsModel.ChargebackPayments)
            {
                paymentActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.CHARGEBACK_PAYMENTS));
            }

            if (requestedActionsModel.ScheduledAnticipations)
            {
                paymentActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.SCHEDULED_ANTICIPATIONS));
            }

            if (requestedActionsModel.DunningPayments)
            {
                paymentActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.DUNNING_PAYMENTS));
            }

            if (CollectionUtils.IsEmpty(paymentActions))
            {
                paymentActions.Add(DeleteAccountRequestActionModel.Done("Não possuir cobranças pendentes"));
            }

            return paymentActions;
        }

        /// <summary>
        /// Covers transfers, bills, card recharges and invoices, with each set flag adding one
        /// pending item.
        /// </summary>
        private static List<DeleteAccountRequestActionModel> BuildCheckoutActions(DeleteAccountRequestedActionsModel requestedActionsModel)
        {
            var checkoutActions = new List<DeleteAccountRequestActionModel>();

            if (requestedActionsModel.PendingOrProcessedTransfers)
            {
                checkoutActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.PENDING_OR_PROCESSED_TRANSFERS));
            }

            if (requestedActionsModel.PendingBills)
            {
                checkoutActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.PENDING_BILLS));
            }

            if (requestedActionsModel.PendingGarmeroCardRecharges)
            {
                checkoutActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.PENDING_GARMERO_CARD_RECHARGES));
            }

            if (requestedActionsModel.PendingOrSyncInvoices)
            {
                checkoutActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.PENDING_OR_SYNC_INVOICES));
            }

            if (CollectionUtils.IsEmpty(checkoutActions))
            {
                checkoutActions.Add(DeleteAccountRequestActionModel.Done("Não possuir saques ou notas fiscais agendadas"));
            }

            return checkoutActions;
        }

        /// <summary>
        /// Has a single flag, so the if/else always yields exactly one item: pending when an
        /// authorization is outstanding, done otherwise.
        /// </summary>
        private static List<DeleteAccountRequestActionModel> BuildCriticalActions(DeleteAccountRequestedActionsModel requestedActionsModel)
        {
            var criticalActions = new List<DeleteAccountRequestActionModel>();

            if (requestedActionsModel.PendingOrAwaitingCriticalActionAuthorization)
            {
                criticalActions.Add(DeleteAccountRequestActionModel.Pending(DeleteAccountRequestedActionType.PENDING_OR_AWAITING_CRITICAL_ACTION_AUTHORIZATION));
            }
            else
            {
                criticalActions.Add(DeleteAccountRequestActionModel.Done("Não possuir eventos críticos pendentes"));
            }

            return criticalActions;
        }
    }
}
