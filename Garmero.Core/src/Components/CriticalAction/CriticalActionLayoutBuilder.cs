/*
 * Turns a flat list of critical actions into the layout model shown to the user, and produces
 * summary text for a single action. BuildGroups sorts actions into an expired section, a pending
 * section of actions without an authorization group, and one awaiting section per Group.Id.
 * BuildTypeGroups then splits each section into one group per action type, gathering every
 * disable-type action into a single trailing group. BuildPendingObjectInfo reads the object
 * attached to an action through CriticalActionService.TryGetPendingObject. It returns up to three
 * lines of text, or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core.Components.CriticalAction
{
    public class CriticalActionLayoutBuilder
    {
        /// <summary>
        /// Expired and pending may be null, while the awaiting list is empty when no action has a
        /// group. An expired action that has a group appears both in the expired section and in its
        /// group's awaiting section, because the two filters do not exclude each other.
        /// </summary>
        public static CriticalActionListComponent BuildGroups(List<CriticalActionModel> criticalActionModels)
        {
            return new CriticalActionListComponent
            {
                ExpiredComponent = BuildExpiredGroup(criticalActionModels),
                PendingComponent = BuildPendingGroup(criticalActionModels),
                AwaitingAuthorizationComponents = BuildAwaitingAuthorizationGroups(criticalActionModels),
            };
        }

        /// <summary>
        /// The checks run in order and the first hit wins: transfer, commercial info, bank account,
        /// bill, card recharge, then five types matched on TypeEnum alone. For example, a transfer
        /// of value V yields V with a currency symbol, "Banco: " followed by the bank name, and the
        /// agency and account text.
        /// </summary>
        public static (string mainInfo, string infoFirstLine, string infoSecondLine)? BuildPendingObjectInfo(CriticalActionModel criticalActionModel)
        {
            string GetBankText(string bank) => "Banco: " + BankService.GetBankNameById(bank);
            // Builds "Agência: <agency>; Conta: <account>" from the two digit-formatted fields.
            string GetAgencyAccountText(BankAccountInfoModel internalBankAccountInfoModel) => "Agência: " + internalBankAccountInfoModel.AgencyAndDigit + "; Conta: " + internalBankAccountInfoModel.AccountAndDigit;

            if (CriticalActionService.TryGetPendingObject<TransferModel>(criticalActionModel, out TransferModel transferModel))
                return (ValueFormat.FormatWithCurrencySymbol(transferModel.Value), GetBankText(transferModel.BankAccountInfo.Bank), GetAgencyAccountText(transferModel.BankAccountInfo));

            if (CriticalActionService.TryGetPendingObject<CommercialInfoDTO>(criticalActionModel, out CommercialInfoDTO commercialInfoDTO))
                return ("Dados comerciais alterados", null, null);

            if (CriticalActionService.TryGetPendingObject<BankAccountInfoModel>(criticalActionModel, out BankAccountInfoModel bankAccountInfoModel))
            {
                // If a bank account action has none of the three listed types, mainInfo stays
                // empty but the bank lines are still filled.
                var mainInfo = string.Empty;
                if (criticalActionModel.TypeEnum == CriticalActionType.BANK_ACCOUNT_INSERT) mainInfo = "Conta bancária adicionada";
                if (criticalActionModel.TypeEnum == CriticalActionType.BANK_ACCOUNT_DELETE) mainInfo = "Conta bancária removida";
                if (criticalActionModel.TypeEnum == CriticalActionType.BANK_ACCOUNT_UPDATE) mainInfo = "Conta bancária principal alterada";
                return (mainInfo, GetBankText(bankAccountInfoModel.Bank), GetAgencyAccountText(bankAccountInfoModel));
            }

            if (CriticalActionService.TryGetPendingObject<BillModel>(criticalActionModel, out BillModel billModel))
                return (ValueFormat.FormatWithCurrencySymbol(billModel.Value), null, null);

            // The second line carries the card's last digits and the third line is null.
            if (CriticalActionService.TryGetPendingObject<GarmeroCardRechargeModel>(criticalActionModel, out GarmeroCardRechargeModel garmeroCardRechargeModel))
                return (ValueFormat.FormatWithCurrencySymbol(garmeroCardRechargeModel.Value), "Cartão final: " + garmeroCardRechargeModel.GarmeroCard.LastDigits, null);

            // These type-only checks are reached only when no pending object matched above.
            if (criticalActionModel.TypeEnum == CriticalActionType.DISABLE_BILL)
                return ("Desativar autorização para pagamento de conta", null, null);

            if (criticalActionModel.TypeEnum == CriticalActionType.DISABLE_TRANSFER)
                return ("Desativar autorização para agendamento de transferência", null, null);

            if (criticalActionModel.TypeEnum == CriticalActionType.DISABLE_BANK_ACCOUNT_UPDATE)
                return ("Desativar autorização para alterações de contas bancárias", null, null);

            if (criticalActionModel.TypeEnum == CriticalActionType.DISABLE_COMMERCIAL_INFO_UPDATE)
                return ("Desativar autorização para alterações de dados comerciais", null, null);

            if (criticalActionModel.TypeEnum == CriticalActionType.DISABLE_GARMERO_CARD_RECHARGE)
                return ("Desativar autorização para recarga do cartão", null, null);

            // Any other action yields null, which callers must handle through the nullable tuple.
            return null;
        }

        /// <summary>
        /// Pending means not yet in an authorization group and not expired. The method returns null
        /// rather than an empty component when nothing qualifies.
        /// </summary>
        private static CriticalActionStatusGroupComponent BuildPendingGroup(List<CriticalActionModel> criticalActionModels)
        {
            var pendingCriticalActions = criticalActionModels.FindAll(criticalAction => criticalAction.Group == null && criticalAction.StatusEnum != StatusEnum.EXPIRED);

            if (pendingCriticalActions.Count > 0)
            {
                return new CriticalActionStatusGroupComponent
                {
                    TypeGroups = BuildTypeGroups(pendingCriticalActions),
                };
            }

            return null;
        }

        /// <summary>
        /// Takes every expired action regardless of its group. Setting IsExpired makes the section
        /// title "Eventos expirados".
        /// </summary>
        private static CriticalActionStatusGroupComponent BuildExpiredGroup(List<CriticalActionModel> criticalActionModels)
        {
            var pendingCriticalActions = criticalActionModels.FindAll(criticalAction => criticalAction.StatusEnum == StatusEnum.EXPIRED);

            if (pendingCriticalActions.Count > 0)
            {
                return new CriticalActionStatusGroupComponent
                {
                    TypeGroups = BuildTypeGroups(pendingCriticalActions),
                    IsExpired = true
                };
            }

            return null;
        }

        private static List<CriticalActionStatusGroupComponent> BuildAwaitingAuthorizationGroups(List<CriticalActionModel> criticalActionModels)
        {
            // GroupBy keeps the order in which each Group.Id first appears. Every action in a
            // bucket shares that Id, so the first one supplies GroupId and the phone number. The
            // phone number is null when that group has no AuthorizationDevice.
            return criticalActionModels.Where(criticalAction => criticalAction.Group != null).GroupBy(criticalAction => criticalAction.Group.Id).Select(criticalActions => criticalActions.ToList()).Select(criticalActions => new CriticalActionStatusGroupComponent()
            {
                TypeGroups = BuildTypeGroups(criticalActions),
                PhoneNumber = criticalActions.First().Group.AuthorizationDevice?.PhoneNumber,
                GroupId = criticalActions.First().Group.Id,
            }).ToList();
        }

        /// <summary>
        /// For example, [TRANSFER, D1, TRANSFER, BILL_INSERT, D2], where D1 and D2 have types in
        /// DisableTypes, gives TRANSFER(2), then BILL_INSERT(1), then one group holding D1 and D2
        /// even if their types differ. No group is ever empty, which
        /// CriticalActionTypeGroupComponent.Type relies on.
        /// </summary>
        private static List<CriticalActionTypeGroupComponent> BuildTypeGroups(List<CriticalActionModel> criticalActionModels)
        {
            List<CriticalActionTypeGroupComponent> list = criticalActionModels
                .Where(criticalAction => !CriticalActionTypeMethods.DisableTypes.Contains(criticalAction.TypeEnum))
                .GroupBy(criticalAction => criticalAction.TypeEnum)
                .Select(criticalActions => criticalActions.ToList())
                .Select(criticalActions => new CriticalActionTypeGroupComponent
                {
                    CriticalActions = criticalActions
                })
                .ToList();

            List<CriticalActionModel> disableCriticalActions = criticalActionModels.FindAll(criticalAction => CriticalActionTypeMethods.DisableTypes.Contains(criticalAction.TypeEnum));
            // The disable group is added only when it has members, and it always comes last.
            if (disableCriticalActions.Count > 0)
            {
                list.Add(new CriticalActionTypeGroupComponent
                {
                    CriticalActions = disableCriticalActions
                });
            }

            return list;
        }
    }
}
