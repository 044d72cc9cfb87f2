/*
 * Wraps the bill endpoint ApiUrl.apiBill: lookup by id, a "simulate" call that reads a bank slip
 * from a typed line, a barcode or a file, creation of a bill, paging and deletion. Each method
 * creates its own ApiGenericRequest, awaits one call and returns the request for the caller to
 * inspect. Post takes the same BillSimulationModel type that GetIdentificationFieldInfo requests
 * and builds a BillModel request from it.
 */
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiBillActions
    {
        public static async Task<ApiGenericRequest> Get(string id)
        {
            var parameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBill);

            var getDictionary = new System.Collections.Generic.Dictionary<string, object> { { parameters.id, id } };

            await objApiGenericRequest.Get<BillModel>(getDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetIdentificationFieldInfo(string value)
        {
            var parameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBill, "simulate");

            // The checks run in order. A value matching IsBarCode is always sent under the barcode
            // key, even if it would also pass the identification-field or utility-bill tests.
            if (StringUtils.IsBarCode(value))
            {
                var getDictionary = new System.Collections.Generic.Dictionary<string, object> { { parameters.barcode, value } };

                await objApiGenericRequest.Get<BillSimulationModel>(getDictionary);
            }
            else if (StringUtils.IsIdentificationField(value) || StringUtils.IsUtilityBill(value))
            {
                var getDictionary = new System.Collections.Generic.Dictionary<string, object> { { parameters.identificationField, value } };

                await objApiGenericRequest.Get<BillSimulationModel>(getDictionary);
            }
            else
            {
                var postDictionary = new System.Collections.Generic.Dictionary<string, RequestTypeAndValue>() { { parameters.bankSlipFile, new RequestTypeAndValue(ValueTypeEnum.FILE, value) } };

                await objApiGenericRequest.Post<BillSimulationModel>(postDictionary);
            }

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(BillSimulationModel linhaDigitavelModel)
        {
            var parameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBill);

            // BankSlipInfo supplies the line, due date, value and bank. Discount, schedule date,
            // description and the notify flag come from the model itself. Both dates pass through
            // DateFormat.GetDateStringFormattedToAPI before sending.
            var postDictionary = new System.Collections.Generic.Dictionary<string, object>(){
                                                                                              { parameters.linhaDigitavel, linhaDigitavelModel.BankSlipInfo.IdentificationField },
                                                                                              { parameters.dueDate, DateFormat.GetDateStringFormattedToAPI(linhaDigitavelModel.BankSlipInfo.DueDate) },
                                                                                              { parameters.value, linhaDigitavelModel.BankSlipInfo.Value },
                                                                                              { parameters.discount, linhaDigitavelModel.Discount },
                                                                                              { parameters.scheduleDate, DateFormat.GetDateStringFormattedToAPI(linhaDigitavelModel.ScheduleDate) },
                                                                                              { parameters.bankId, linhaDigitavelModel.BankSlipInfo.Bank },
                                                                                              { parameters.description, linhaDigitavelModel.Description },
                                                                                              { parameters.notifyThirdPartyOnConfirmation, linhaDigitavelModel.NotifyThirdPartyOnConfirmation }
                                                                                          };

            // The third-party contact fields are added only when notification is on. With the flag
            // false, the payload holds just the eight base keys.
            if (linhaDigitavelModel.NotifyThirdPartyOnConfirmation)
            {
                postDictionary.Add(parameters.thirdPartyName, linhaDigitavelModel.ThirdPartyName);
                postDictionary.Add(parameters.thirdPartyPhone, linhaDigitavelModel.ThirdPartyPhone);
                postDictionary.Add(parameters.thirdPartyEmail, linhaDigitavelModel.ThirdPartyEmail);
                // Only the message goes through StringUtils.ReturnNullCaseEmpty. Name, phone and
                // email are sent as they are.
                postDictionary.Add(parameters.message, StringUtils.ReturnNullCaseEmpty(linhaDigitavelModel.ThirdPartyMessage));
            }

            await objApiGenericRequest.Post<BillModel>(postDictionary);

            return objApiGenericRequest;
        }

        /// <summary>
        /// Unlike the bank-account List, this method takes offset first and uses
        /// ApiGlobalParameters names for both paging keys.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit)
        {
            var parameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBill);

            var listDictionary = new System.Collections.Generic.Dictionary<string, object>();
            listDictionary.Add(parameters.offSet, offset);
            listDictionary.Add(parameters.limit, limit);

            await objApiGenericRequest.List<BillModel>(listDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Delete(string id)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiBill);

            // Delete is called with the BillDeleteModel type argument, unlike the untyped call
            // used for bank accounts.
            await objApiGenericRequest.Delete<BillDeleteModel>(id);

            return objApiGenericRequest;
        }
    }
}
