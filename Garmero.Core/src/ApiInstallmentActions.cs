/*
 * Builds the installment requests: fetching one or a page, saving, deleting, paying by credit card
 * and refunding. Each method creates its own ApiGenericRequest and fills a parameter dictionary
 * keyed by ApiGlobalParameters or ApiCreditCardInfoParameters names. It then awaits one call and
 * returns the request, so the caller can read ResponseRequest and the parsed model. No state is
 * kept between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiInstallmentActions
    {
        public static async Task<ApiGenericRequest> Get(string installmentId)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiInstallments);

            Dictionary<string, object> dictionaryRequestGet = new Dictionary<string, object>();
            // The id goes in the parameter dictionary, not in the URL segments that
            // DeleteRemainingPayments and PayWithCreditCard use.
            dictionaryRequestGet.Add(apiGlobalParameters.id, installmentId);

            await objApiGenericRequest.Get<InstallmentModel>(dictionaryRequestGet);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> List(int offset, int limit, Map searchMap)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiInstallments);

            // Starts from the non-null search filters, or an empty dictionary when there are none.
            // searchMap must not already hold the offset or limit keys, because Dictionary.Add
            // throws on a duplicate key.
            Dictionary<string, object> parameters = (searchMap.GetNotNullValues()) ?? new Dictionary<string, object>();
            parameters.Add(apiGlobalParameters.offSet, offset);
            parameters.Add(apiGlobalParameters.limit, limit);

            await objApiGenericRequest.List<InstallmentModel>(parameters);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Delete(string id)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiInstallments);

            // Deletes the installment by id. DeleteRemainingPayments instead posts to the
            // id/deleteRemainingPayments action.
            await objApiGenericRequest.Delete(id);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> DeleteRemainingPayments(string id)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiInstallments, id, "deleteRemainingPayments");

            await objApiGenericRequest.Post<DeleteModel>();

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Save(InstallmentModel installment)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiInstallments);

            Dictionary<string, object> dictionaryRequestPost = new Dictionary<string, object>();
            // CustomerId is sent under customerAccountId and PaymentValue under value.
            dictionaryRequestPost.Add(apiGlobalParameters.id, installment.Id);
            dictionaryRequestPost.Add(apiGlobalParameters.customerAccountId, installment.CustomerId);
            dictionaryRequestPost.Add(apiGlobalParameters.value, installment.PaymentValue);
            dictionaryRequestPost.Add(apiGlobalParameters.billingType, installment.BillingType);
            dictionaryRequestPost.Add(apiGlobalParameters.description, installment.Description);
            dictionaryRequestPost.Add(apiGlobalParameters.expirationDay, installment.ExpirationDay);
            // Always asks the server to update pending payments along with the installment.
            dictionaryRequestPost.Add(apiGlobalParameters.updatePendingPayments, true);

            // The postal service flag is sent only when true; false is expressed by leaving the
            // key out.
            if (installment.PostalService)
            {
                dictionaryRequestPost.Add(apiGlobalParameters.postalService, true);
            }

            await objApiGenericRequest.Post<InstallmentModel>(dictionaryRequestPost);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> PayWithCreditCard(string publicId, CreditCardModel objCreditCard)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();
            ApiCreditCardInfoParameters apiCreditCardInfoParameters = new ApiCreditCardInfoParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiInstallments, publicId, "payWithCreditCard");
            // Card charges get a TimeOut of 60000, four times the 15000 used for the revenue
            // lookup.
            objApiGenericRequest.TimeOut = 60000;

            // Card fields come from CreditCardModel and holder fields from its HolderInfo, which
            // must be non-null or the reads below throw.
            Dictionary<string, object> postDictionary = new Dictionary<string, object>();
            postDictionary.Add(apiCreditCardInfoParameters.cardHolderName, objCreditCard.HolderName);
            postDictionary.Add(apiCreditCardInfoParameters.cardNumber, objCreditCard.Number);
            postDictionary.Add(apiCreditCardInfoParameters.cardExpiryMonth, objCreditCard.ExpiryMonth);
            postDictionary.Add(apiCreditCardInfoParameters.cardExpiryYear, objCreditCard.ExpiryYear);
            postDictionary.Add(apiCreditCardInfoParameters.cardCcv, objCreditCard.Ccv);

            postDictionary.Add(apiCreditCardInfoParameters.holderName, objCreditCard.HolderInfo.Name);
            postDictionary.Add(apiCreditCardInfoParameters.holderEmail, objCreditCard.HolderInfo.Email);
            postDictionary.Add(apiCreditCardInfoParameters.holderCpfCnpj, objCreditCard.HolderInfo.CpfCnpj);
            postDictionary.Add(apiCreditCardInfoParameters.holderPhone, objCreditCard.HolderInfo.Phone);
            postDictionary.Add(apiCreditCardInfoParameters.holderPhoneDDD, objCreditCard.HolderInfo.PhoneDDD);
            postDictionary.Add(apiCreditCardInfoParameters.holderMobilePhone, objCreditCard.HolderInfo.MobilePhone);
            postDictionary.Add(apiCreditCardInfoParameters.holderMobilePhoneDDD, objCreditCard.HolderInfo.MobilePhoneDDD);
            postDictionary.Add(apiCreditCardInfoParameters.holderPostalCode, objCreditCard.HolderInfo.PostalCode);
            postDictionary.Add(apiCreditCardInfoParameters.holderAddress, objCreditCard.HolderInfo.Address);
            postDictionary.Add(apiCreditCardInfoParameters.holderAddressNumber, objCreditCard.HolderInfo.AddressNumber);
            postDictionary.Add(apiCreditCardInfoParameters.holderComplement, objCreditCard.HolderInfo.Complement);
            postDictionary.Add(apiCreditCardInfoParameters.holderProvince, objCreditCard.HolderInfo.Province);
            postDictionary.Add(apiCreditCardInfoParameters.holderCity, objCreditCard.HolderInfo.City);
            postDictionary.Add(apiCreditCardInfoParameters.holderUf, objCreditCard.HolderInfo.State);

            postDictionary.Add(apiCreditCardInfoParameters.expandCustomer, true);

            // Attaches the value from GetSessionId under the galvoTroSessionId key.
            postDictionary.Add(apiGlobalParameters.galvoTroSessionId, ClearSaleUtils.GetSessionId());

            // Extra parameters for the CHARGE_NOW action are built asynchronously and merged last,
            // after every card and holder field is in place.
            Dictionary<string, object> extraRequestParameters = await CreditCardTransactionOriginService.BuildRequestParameters(ApiMobileActionEnum.CHARGE_NOW);

            postDictionary.AddRange(extraRequestParameters);

            await objApiGenericRequest.Post<PaymentModel>(postDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Refund(InstallmentModel installmentModel)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();
            // Builds the path by hand from api/v2/installments, the installment Id and refund,
            // without ApiUrl. It posts no body parameters and reads the reply as an
            // InstallmentModel.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest("api/v2/installments/" + installmentModel.Id + "/refund");
            objApiGenericRequest.TimeOut = 60000;

            await objApiGenericRequest.Post<InstallmentModel>();

            return objApiGenericRequest;
        }
    }
}
