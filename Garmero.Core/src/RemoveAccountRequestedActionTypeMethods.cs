/*
 * Sorts DeleteAccountRequestedActionType values into follow-up groups: critical action
 * authorization, transfers, card recharges, bills, invoices, anticipations and the account
 * manager. The seven predicates cover sets that share no member, so a type matches at most one
 * predicate, and a type outside all sets matches none.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public static class RemoveAccountRequestedActionTypeMethods
    {
        public static bool IsAwaitingCriticalAction(this DeleteAccountRequestedActionType type)
        {
            return type == DeleteAccountRequestedActionType.PENDING_OR_AWAITING_CRITICAL_ACTION_AUTHORIZATION;
        }

        /// <summary>
        /// Balance above the limit is grouped with pending transfers and confirmed payments, while
        /// balance below the limit goes to IsAccountManagerAction.
        /// </summary>
        public static bool IsTranferAction(this DeleteAccountRequestedActionType type)
        {
            var transferActionTypeList = new List<DeleteAccountRequestedActionType>
            {
                DeleteAccountRequestedActionType.BALANCE_ABOVE_LIMIT,
                DeleteAccountRequestedActionType.PENDING_OR_PROCESSED_TRANSFERS,
                DeleteAccountRequestedActionType.CONFIRMED_OR_RISK_ANALISYS_PAYMENTS
            };

            return transferActionTypeList.Contains(type);
        }

        public static bool IsGarmeroCardAction(this DeleteAccountRequestedActionType type)
        {
            return type == DeleteAccountRequestedActionType.PENDING_GARMERO_CARD_RECHARGES;
        }

        public static bool IsBillAction(this DeleteAccountRequestedActionType type)
        {
            return type == DeleteAccountRequestedActionType.PENDING_BILLS;
        }

        public static bool IsInvoiceAction(this DeleteAccountRequestedActionType type)
        {
            return type == DeleteAccountRequestedActionType.PENDING_OR_SYNC_INVOICES;
        }

        public static bool IsAnticipationAction(this DeleteAccountRequestedActionType type)
        {
            return type == DeleteAccountRequestedActionType.SCHEDULED_ANTICIPATIONS;
        }

        /// <summary>
        /// Like IsTranferAction, this builds its three-item list on each call.
        /// </summary>
        public static bool IsAccountManagerAction(this DeleteAccountRequestedActionType type)
        {
            var accountManagerActionTypeList = new List<DeleteAccountRequestedActionType>
            {
                DeleteAccountRequestedActionType.BALANCE_BELOW_LIMIT,
                DeleteAccountRequestedActionType.DUNNING_PAYMENTS,
                DeleteAccountRequestedActionType.CHARGEBACK_PAYMENTS
            };

            return accountManagerActionTypeList.Contains(type);
        }
    }
}
