/*
 * Card logic built on the cached account config and commercial info in UserSharedSettings: fee
 * text, the action menu for a card, statement grouping and totals, provider availability and PIN
 * validation. Several methods dereference UserSharedSettings.AccountConfig or CommercialInfo
 * directly, so they need AccountService to have fetched those first. PasswordIsValid runs the
 * private PIN rules in a fixed order and returns the message of the first rule that fails.
 */
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class GarmeroCardService
    {
        public static string BuildInternationalFeeDescription()
        {
            string message = null;

            // en-US number formatting with the currency symbol replaced by "U$"; e.g. a fee of 5.5
            // formatted with "C" gives "U$5.50".
            CultureInfo cultureInfo = new CultureInfo("en-US")
            {
                NumberFormat = { CurrencySymbol = "U$" }
            };

            // The text is the fixed fee, the fixed fee plus " + " and the percentage, or the
            // percentage alone; with neither value the method returns null.
            if (UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.InternationalCashWithdrawalExchangeFeeValue.HasValue)
            {
                message = UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.InternationalCashWithdrawalExchangeFeeValue.Value.ToString("C", cultureInfo);
                if (UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.InternationalCashWithdrawalProcessingFeePercentage.HasValue)
                {
                    message += " + " + ValueFormat.FormatPercentage(UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.InternationalCashWithdrawalProcessingFeePercentage.Value, 2);
                }
            }
            else if (UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.InternationalCashWithdrawalProcessingFeePercentage.HasValue)
            {
                message = ValueFormat.FormatPercentage(UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.InternationalCashWithdrawalProcessingFeePercentage.Value, 2);
            }

            return message;
        }

        public static List<GarmeroCardAction> BuildSupportedActions(GarmeroCardModel garmeroCardModel)
        {
            List<GarmeroCardAction> availableActions = new List<GarmeroCardAction>();

            // Elo cards, Paysmart or prepaid, may offer PIN change, unblock and activation, plus
            // balance insertion for prepaid cards; every other type can only offer password
            // recovery. Block and remove are checked for any type.
            if (GarmeroCardTypeMethods.IsPaysmartElo(garmeroCardModel.TypeEnum) || GarmeroCardTypeMethods.IsEloPrepaid(garmeroCardModel.TypeEnum))
            {
                if (garmeroCardModel.CanChangePin)
                {
                    availableActions.Add(GarmeroCardAction.CHANGE_PIN);
                }

                if (garmeroCardModel.CanUnblock)
                {
                    availableActions.Add(GarmeroCardAction.UNBLOCK);
                }

                if (garmeroCardModel.CanActivate)
                {
                    availableActions.Add(GarmeroCardAction.ACTIVATE);
                }

                // Unlike the actions above, balance insertion is derived from status and type
                // rather than from a Can flag on the model; a blocked card never gets it.
                if (garmeroCardModel.StatusEnum != GarmeroCardStatus.BLOCKED && GarmeroCardTypeMethods.IsEloPrepaid(garmeroCardModel.TypeEnum))
                {
                    availableActions.Add(GarmeroCardAction.INSERT_BALANCE);
                }
            }
            else
            {
                if (garmeroCardModel.CanRecoveryPin)
                {
                    availableActions.Add(GarmeroCardAction.FORGOT_PASSWORD);
                }
            }

            if (garmeroCardModel.CanBlock)
            {
                availableActions.Add(GarmeroCardAction.BLOCK);
            }

            if (garmeroCardModel.CanDelete)
            {
                availableActions.Add(GarmeroCardAction.REMOVE);
            }

            return availableActions;
        }

        public static bool CanRequestRecharge(this GarmeroCardModel garmeroCardModel, GarmeroCardExtraDataModel extraDataModel)
        {
            // Recharge needs an active card and the extra-data permission; extraDataModel must not
            // be null.
            return GarmeroCardStatusMethods.IsActive(garmeroCardModel.StatusEnum) && extraDataModel.CanUseGarmeroCard;
        }

        public static List<List<GarmeroCardStatementItemModel>> BuildGroups(List<GarmeroCardStatementItemModel> statementItems)
        {
            // Items are grouped by calendar day, each group sorted newest first by full timestamp,
            // and groups ordered newest day first by their first item; e.g. items at day 2 10:00,
            // day 1 09:00 and day 2 15:00 become [[day 2 15:00, day 2 10:00], [day 1 09:00]].
            var groupedList = statementItems.GroupBy(u => DateFormat.GetDateWithoutTimeFromString(u.Date)).Select(grp => grp.ToList().OrderByDescending(x => DateFormat.GetDateWithTimeFromString(x.Date)).ToList()).OrderByDescending(x => DateFormat.GetDateWithoutTimeFromString(x[0].Date));

            return groupedList.ToList();
        }

        public static decimal CalculateTotalSpending(this List<GarmeroCardStatementItemModel> statementItems)
        {
            // An empty list sums to zero.
            return statementItems.Sum(item => item.TotalAmount);
        }

        public static async Task<bool> IsAcessoAvailable()
        {
            var response = await ApiGarmeroCardActions.AcessoCardHealthCheck();

            return response.ResponseRequest;
        }

        public static async Task<bool> IsPaySmartAvailable()
        {
            return await Task.FromResult(true);
        }

        public static async Task<bool> IsServiceAvailable()
        {
            // EloCardEnabled picks which provider is probed; AccountConfig must already be loaded.
            if (UserSharedSettings.AccountConfig.GarmeroCardConfig.EloCardEnabled)
            {
                return await IsPaySmartAvailable();
            }
            else
            {
                return await IsAcessoAvailable();
            }
        }

        public static GarmeroCardModel CopySynchronizedDataTo(this GarmeroCardModel currentModel, GarmeroCardModel newModel)
        {
            // When the fresh model is unsynchronized but the current one is, the last synchronized
            // balance is carried over and the fresh model is marked synchronized, so the shown
            // balance does not fall back to unsynchronized data. newModel is changed in place and
            // also returned.
            if (!newModel.Synchronized && currentModel.Synchronized)
            {
                newModel.Balance = currentModel.Balance;
                newModel.Synchronized = true;
            }

            return newModel;
        }

        public static (string, string) BuildCriticalActionRequestText(CriticalActionType actionType)
        {
            // Each supported card action maps to a pair of texts; any other action type throws
            // ArgumentException, so callers must pass one of these four.
            if (actionType == CriticalActionType.GARMERO_CARD_ACTIVATE)
                return ("Para concluir a ativação do cartão", "Recebi meu cartão");
            else if (actionType == CriticalActionType.GARMERO_CARD_CHANGE_PIN)
                return ("Para concluir a alteração de senha", "Alterar senha");
            else if (actionType == CriticalActionType.GARMERO_CARD_UNBLOCK)
                return ("Para concluir o desbloqueio do cartão", "Desbloquear cartão");
            else if (actionType == CriticalActionType.GARMERO_CARD_DELETE)
                return ("Para remover o cartão", "Remover cartão");
            else
                throw new ArgumentException("Ação critica não suportada!");
        }

        public static bool PasswordIsValid(string pin, out string message)
        {
            // Rules run in order and stop at the first failure; the length check comes first so
            // the later rules always see exactly four characters. pin must not be null.
            if (pin.Length != 4)
            {
                message = "A senha precisa conter 4 dígitos.";
                return false;
            }

            // Any substring match counts, e.g. a phone containing "9876" rejects that PIN; an
            // empty or blank phone skips this rule.
            if (!StringUtils.IsNullOrWhiteSpace(UserSharedSettings.CommercialInfo.MobilePhone) && UserSharedSettings.CommercialInfo.MobilePhone.Contains(pin))
            {
                message = "A senha do cartão não pode conter trechos do seu número de telefone.";
                return false;
            }

            if (!ValidatePinWithBirthDate(pin))
            {
                message = "A senha do cartão não pode conter sua data de aniversário.";
                return false;
            }

            if (!ValidatePinWithDigitSequence(pin))
            {
                message = "A senha do cartão não pode conter números sequenciais.";
                return false;
            }

            if (!ValidatePinWithEqualsDigits(pin))
            {
                message = "A senha do cartão deve conter ao menos 3 números diferentes.";
                return false;
            }

            message = null;
            return true;
        }

        public static bool ConfirmPasswordIsValid(string pin, string pinConfirmation, out string message)
        {
            // Exact, case-sensitive comparison; pin must not be null.
            if (!pin.Equals(pinConfirmation))
            {
                message = "As senhas precisam ser iguais.";
                return false;
            }

            message = null;
            return true;
        }

        private static bool ValidatePinWithBirthDate(string pin)
        {
            // With no stored birth date there is nothing to compare, so the rule passes.
            if (StringUtils.IsNullOrWhiteSpace(UserSharedSettings.CommercialInfo.BirthDate))
            {
                return true;
            }

            // A birth date that does not parse also passes this rule.
            if (DateTime.TryParse(UserSharedSettings.CommercialInfo.BirthDate, out DateTime birthDate))
            {
                if (pin.Equals(birthDate.Year.ToString()))
                {
                    return false;
                }

                // Day followed by month; for a birth date of 7 March 1990 this is "0703".
                var monthAndDay = birthDate.Day.ToString("00") + birthDate.Month.ToString("00");
                if (pin.Equals(monthAndDay))
                {
                    return false;
                }

                // Month followed by the last two digits of the year; for 7 March 1990 this is
                // "0390", while the year check above rejects "1990".
                var dayWithYear = birthDate.Month.ToString("00") + birthDate.Year.ToString().Substring(2, 2);
                if (pin.Equals(dayWithYear))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool ValidatePinWithDigitSequence(string pin)
        {
            // Only ascending adjacent pairs are rejected: "2012" fails on "01", while "9753" and
            // "3210" pass.
            var sequenceRegex = @"(01|12|23|34|45|56|67|78|89)";
            return !Regex.IsMatch(pin, sequenceRegex);
        }

        private static bool ValidatePinWithEqualsDigits(string pin)
        {
            // Counts positions whose digit appears again later in the PIN; for four digits, at
            // most one such position means at least three distinct digits. E.g. "1123" counts 1
            // and passes, while "1122" and "1112" count 2 and fail.
            int equalsDigits = 0;

            for (int i = 0; i < pin.Length; i++)
            {
                var pinDigit = pin[i];
                if (pin.LastIndexOf(pinDigit) > i)
                {
                    equalsDigits += 1;
                }
            }

            return equalsDigits <= 1;
        }
    }
}
