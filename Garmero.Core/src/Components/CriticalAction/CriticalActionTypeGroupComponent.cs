/*
 * Holds the actions of one type, or all disable-type actions together, and builds a heading of the
 * form "<title> (<count>)".
 */
using System.Collections.Generic;
using System.Linq;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core.Components.CriticalAction
{
    public class CriticalActionTypeGroupComponent
    {
        public List<CriticalActionModel> CriticalActions { get; set; }

        /// <summary>
        /// Read from the first action, so an empty list makes First throw
        /// InvalidOperationException. In a disable group that mixes types, this is simply the first
        /// action's type.
        /// </summary>
        public CriticalActionType Type
        {
            get
            {
                return CriticalActions.First().TypeEnum;
            }
        }

        public string BuildTitle()
        {
            string Title()
            {
                // Checked before the switch so that a mixed disable group gets one generic
                // heading, whichever disable type comes first.
                if (CriticalActionTypeMethods.DisableTypes.Contains(Type)) return "Desativar autorização";
                switch (Type)
                {
                    case CriticalActionType.TRANSFER: return "Transferência";
                    case CriticalActionType.TRANSFER_CANCELLING: return "Cancelamento de transferência";
                    case CriticalActionType.GARMERO_CARD_RECHARGE: return "Recarga";
                    case CriticalActionType.BANK_ACCOUNT_INSERT: return "Inclusão de conta bancária";
                    case CriticalActionType.BANK_ACCOUNT_UPDATE: return "Alteração de conta bancária";
                    case CriticalActionType.BANK_ACCOUNT_DELETE: return "Exclusão de conta bancária";
                    case CriticalActionType.COMMERCIAL_INFO_UPDATE: return "Alteração de dados comerciais";
                    case CriticalActionType.BILL_INSERT: return "Pagamento de conta";
                    case CriticalActionType.BILL_DELETE: return "Cancelamento de pagamento de conta";
                    case CriticalActionType.ACCOUNT_DISABLE: return "Cancelamento da conta Garmero";
                    default: return null;
                }
            }

            // A null title interpolates as empty and gives " (2)" for two actions. Three transfers
            // give "Transferência (3)".
            return $"{Title()} ({CriticalActions.Count})";
        }
    }
}
