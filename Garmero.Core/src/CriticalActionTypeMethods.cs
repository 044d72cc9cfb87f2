/*
 * Names fixed groups of critical action types (transfer, bank account, bill and disable actions)
 * so callers can test membership against one list. Each property builds a new list on every read,
 * so a caller that changes the returned list affects nothing else.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public static class CriticalActionTypeMethods
    {
        public static List<CriticalActionType> TransferTypes
        {
            get => new List<CriticalActionType>()
            {
                CriticalActionType.TRANSFER,
                CriticalActionType.TRANSFER_CANCELLING
            };
        }

        public static List<CriticalActionType> BankAccountTypes
        {
            get => new List<CriticalActionType>()
            {
                CriticalActionType.BANK_ACCOUNT_INSERT,
                CriticalActionType.BANK_ACCOUNT_DELETE,
                CriticalActionType.BANK_ACCOUNT_UPDATE,
            };
        }

        public static List<CriticalActionType> BillTypes
        {
            get => new List<CriticalActionType>()
            {
                CriticalActionType.BILL_INSERT,
                CriticalActionType.BILL_DELETE,
            };
        }

        /// <summary>
        /// Holds the five disable actions, one per area: transfer, bank account update, bill,
        /// commercial info update and card recharge.
        /// </summary>
        public static List<CriticalActionType> DisableTypes
        {
            get => new List<CriticalActionType>()
            {
                CriticalActionType.DISABLE_TRANSFER,
                CriticalActionType.DISABLE_BANK_ACCOUNT_UPDATE,
                CriticalActionType.DISABLE_BILL,
                CriticalActionType.DISABLE_COMMERCIAL_INFO_UPDATE,
                CriticalActionType.DISABLE_GARMERO_CARD_RECHARGE
            };
        }
    }
}
