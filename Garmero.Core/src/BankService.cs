/*
 * Looks up and caches the bank list held in AppSharedSettings.Banks. FetchAndSaveBanks refreshes
 * that list from the API at most once a day, and the lookup methods read it afterwards, so they
 * depend on a fetch having run. Every lookup catches its own exceptions, reports them through
 * MobileAlertManager and returns an empty or null result instead of throwing.
 */
using Garmero.Core.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class BankService
    {
        public static string GetBankNameById(string id)
        {
            try
            {
                // Single throws when the id matches no bank, matches several, or Banks is null;
                // each case lands in the catch and yields an empty string.
                return AppSharedSettings.Banks.Where(arg => arg.Id == id).Select(arg => arg.Name).Single();
            }
            catch (Exception error)
            {
                MobileAlertManager.Alert(error, "BankService.GetBankNameById", MobileAlertManager.ValidateParameters(id, JsonUtils.TrySerializeObject(AppSharedSettings.Banks)));
                return string.Empty;
            }
        }

        public static BankModel GetBankById(string id)
        {
            try
            {
                return AppSharedSettings.Banks.Single(bank => bank.Id == id);
            }
            catch (Exception ex)
            {
                // The id, the list and its count are tracked before the alert so the failed lookup
                // can be reproduced; the caller gets null.
                MobileAlertManager.TrackAction("BankService.GetBankById", MobileAlertManager.ValidateParameters(id, AppSharedSettings.Banks, AppSharedSettings.Banks?.Count));
                MobileAlertManager.Alert(ex, $"BankService.GetBankById + {id}");

                return null;
            }
        }

        public static async Task<bool> FetchAndSaveBanks()
        {
            // The "banks" key timestamps the last successful refresh; a cached list younger than
            // one day is returned as success without a network call, while a null list always
            // forces a fetch.
            bool canFetch = AppSharedSettings.CanExecuteAfterPeriod("banks", TimeSpan.FromDays(1));
            if (AppSharedSettings.Banks != null && !canFetch)
            {
                return true;
            }

            var response = await ApiBankActions.List();
            if (response.GetResponse(out ObjectListModel <BankModel > bankList))
            {
                // An empty list from the server keeps the old cache and leaves the timestamp
                // unchanged, so the next call retries, yet the method still reports true.
                if (CollectionUtils.IsEmpty(bankList.Data))
                {
                    MobileAlertManager.Alert("BankService.FetchAndSaveBanks", "Banks empty");
                }
                else
                {
                    AppSharedSettings.Banks = bankList.Data;
                    AppSharedSettings.SetExecuteDateToNow("banks");
                }

                return true;
            }

            return false;
        }

        public static List<BankModel> GetBanks()
        {
            try
            {
                // Names must equal BankModel.Name exactly for a bank to count as priority.
                List<string> priorityBankNameList = new List<string>()
                {
                    "Caixa Econômica Federal",
                    "Banco do Brasil",
                    "Itau",
                    "Bradesco",
                    "Santander",
                    "Intermedium S.A.",
                    "Nu Pagamentos S.A."
                };

                // Result order is matched priority banks alphabetically, then all others
                // alphabetically; e.g. [Bradesco, Zeta, Banco do Brasil, Alpha] gives Banco do
                // Brasil, Bradesco, Alpha, Zeta.
                List<BankModel> priorityBanks = AppSharedSettings.Banks.Where(bank => priorityBankNameList.Contains(bank.Name)).OrderBy(bank => bank.Name).ToList();
                // priorityBanks holds the same instances taken from Banks, so Contains drops
                // exactly those entries from the second group.
                List<BankModel> banks = AppSharedSettings.Banks.Where(bank => !priorityBanks.Contains(bank)).OrderBy(bank => bank.Name).ToList();

                List<BankModel> result = new List<BankModel>();
                result.AddRange(priorityBanks);
                result.AddRange(banks);

                return result;
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, "BankService.GetBanks");
                // A null Banks list also ends up here and yields an empty list.
                return new List<BankModel>();
            }
        }
    }
}
