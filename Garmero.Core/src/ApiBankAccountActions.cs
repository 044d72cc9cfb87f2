/*
 * Wraps the bank account information endpoint in static calls. Each method builds a fresh
 * ApiGenericRequest against ApiUrl.apiBankAccountInfo, fills a dictionary whose keys come from
 * ApiGlobalParameters or are literal strings, awaits one Get, Post, List or Delete, and hands the
 * request object back. No state is shared between calls. The caller reads the outcome from the
 * returned request once the await completes.
 */
using Garmero.Core;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiBankAccountActions
    {
        /// <summary>
        /// Fetches one account. The id goes into the dictionary under the ApiGlobalParameters id
        /// key, and the response is typed as BankAccountInfoModel.
        /// </summary>
        public static async Task<ApiGenericRequest> Get(string id)
        {
            var parameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBankAccountInfo);

            var getDictionary = new Dictionary<string, object>();
            getDictionary.Add(parameters.id, id);

            await objApiGenericRequest.Get<BankAccountInfoModel>(getDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetMainAccount()
        {
            var parameters = new ApiGlobalParameters();

            // No parameters are sent. The extra "mainAccount" argument passed with the base URL is
            // the only thing that sets this call apart from Get.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBankAccountInfo, "mainAccount");

            await objApiGenericRequest.Get<BankAccountInfoModel>();

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(BankAccountInfoModel objBankAccount)
        {
            var parameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBankAccountInfo);

            var postDictionary = new Dictionary<string, object>();
            // The main account id wins when set. The account's own id is used only when
            // MainBankAccountInfoId is null, so a model carrying both ids is sent under the main
            // one.
            var id = objBankAccount.MainBankAccountInfoId ?? objBankAccount.BankAccountInfoId;
            // Every field is added whether it is null or not, so the dictionary always holds
            // thirteen keys. Dictionary.Add throws if two parameter names resolve to the same
            // string.
            postDictionary.Add(parameters.accountName, objBankAccount.AccountName);
            postDictionary.Add(parameters.bankAccountInfoId, id);
            postDictionary.Add(parameters.thirdPartyAccount, objBankAccount.ThirdPartyAccount);
            postDictionary.Add(parameters.bank, objBankAccount.Bank);
            postDictionary.Add(parameters.agency, objBankAccount.Agency);
            postDictionary.Add(parameters.agencyDigit, objBankAccount.AgencyDigit);
            postDictionary.Add(parameters.account, objBankAccount.Account);
            postDictionary.Add(parameters.accountDigit, objBankAccount.AccountDigit);
            postDictionary.Add(parameters.bankAccountType, objBankAccount.BankAccountType);
            postDictionary.Add(parameters.name, objBankAccount.Name);
            postDictionary.Add(parameters.cpfCnpj, objBankAccount.CpfCnpj);
            postDictionary.Add(parameters.responsiblePhone, objBankAccount.ResponsiblePhone);
            postDictionary.Add(parameters.responsibleEmail, objBankAccount.ResponsibleEmail);

            await objApiGenericRequest.Post<BankAccountInfoModel>(postDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> List(int limit, int offset, List<StatusEnum> statusList = null)
        {
            var parameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBankAccountInfo);

            var listDictionary = new Dictionary<string, object>();
            // The paging keys are literal strings here. Offset is added before limit, although the
            // method takes limit first.
            listDictionary.Add("offset", offset);
            listDictionary.Add("limit", limit);

            // A null or empty status list adds no filter key. Otherwise the enum names are joined
            // with commas and no spaces, so a list of two statuses yields their two ToString names
            // separated by one comma.
            if (statusList != null && statusList.Any())
            {
                listDictionary.Add(parameters.statusList, string.Join(",", statusList.Select(arg => arg.ToString()).ToList()));
            }

            await objApiGenericRequest.List<BankAccountInfoModel>(listDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Delete(string id)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBankAccountInfo);

            // The id is passed straight to Delete, with no dictionary and no typed response model.
            await objApiGenericRequest.Delete(id);

            return objApiGenericRequest;
        }
    }
}
