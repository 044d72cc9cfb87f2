/*
 * Builds credit card requests: paying an existing payment by its public id, and asking the server
 * to validate a value, optionally split into installments. ApiCreditCardInfoParameters and
 * ApiValidatePaymentParameters hold the wire names for these payloads. Post gathers card, holder,
 * session and origin fields into one dictionary before a single call. The ValidatePayment
 * overloads share one path, with -1 marking that no installments are given.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiCreditCardActions
    {
        public static async Task<ApiGenericRequest> Post(string publicId, CreditCardModel objCreditCard)
        {
            var creditCardInfoParameters = new ApiCreditCardInfoParameters();
            ApiGlobalParameters globalParameters = new ApiGlobalParameters();

            // The URL is apiPayment + publicId + "/payWithCreditCard"; for example, publicId "P1"
            // gives apiPayment followed by "P1/payWithCreditCard". The 60000 ms timeout is one
            // minute.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(string.Concat(ApiUrl.apiPayment, publicId, "/payWithCreditCard")) { TimeOut = 60000 };

            var postDictionary = new System.Collections.Generic.Dictionary<string, object>();

            postDictionary.Add(creditCardInfoParameters.cardHolderName, objCreditCard.HolderName);
            postDictionary.Add(creditCardInfoParameters.cardNumber, objCreditCard.Number);
            postDictionary.Add(creditCardInfoParameters.cardExpiryMonth, objCreditCard.ExpiryMonth);
            postDictionary.Add(creditCardInfoParameters.cardExpiryYear, objCreditCard.ExpiryYear);
            postDictionary.Add(creditCardInfoParameters.cardCcv, objCreditCard.Ccv);

            //holderInfo
            postDictionary.Add(creditCardInfoParameters.holderName, objCreditCard.HolderInfo.Name);
            postDictionary.Add(creditCardInfoParameters.holderEmail, objCreditCard.HolderInfo.Email);
            postDictionary.Add(creditCardInfoParameters.holderCpfCnpj, objCreditCard.HolderInfo.CpfCnpj);
            postDictionary.Add(creditCardInfoParameters.holderPhone, objCreditCard.HolderInfo.Phone);
            postDictionary.Add(creditCardInfoParameters.holderMobilePhone, objCreditCard.HolderInfo.MobilePhone);
            postDictionary.Add(creditCardInfoParameters.holderMobilePhoneDDD, objCreditCard.HolderInfo.MobilePhoneDDD);
            postDictionary.Add(creditCardInfoParameters.holderPostalCode, objCreditCard.HolderInfo.PostalCode);
            postDictionary.Add(creditCardInfoParameters.holderAddress, objCreditCard.HolderInfo.Address);
            postDictionary.Add(creditCardInfoParameters.holderAddressNumber, objCreditCard.HolderInfo.AddressNumber);
            postDictionary.Add(creditCardInfoParameters.holderComplement, objCreditCard.HolderInfo.Complement);
            postDictionary.Add(creditCardInfoParameters.holderProvince, objCreditCard.HolderInfo.Province);
            postDictionary.Add(creditCardInfoParameters.holderCity, objCreditCard.HolderInfo.City);
            // The State property is sent under the holderUf key.
            postDictionary.Add(creditCardInfoParameters.holderUf, objCreditCard.HolderInfo.State);
            postDictionary.Add(creditCardInfoParameters.expandCustomer, true);
            // The session id comes from ClearSaleUtils.GetSessionId and travels under the
            // galvoTroSessionId name.
            postDictionary.Add(globalParameters.galvoTroSessionId, ClearSaleUtils.GetSessionId());

            // The origin parameters for ApiMobileActionEnum.CHARGE_NOW are awaited and merged in
            // last with AddRange, after all card and holder keys.
            var messageParameterMaps = await CreditCardTransactionOriginService.BuildRequestParameters(ApiMobileActionEnum.CHARGE_NOW);
            postDictionary.AddRange(messageParameterMaps);

            await objApiGenericRequest.Post<PaymentModel>(postDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> ValidatePayment(decimal paymentValue)
        {
            // Passing -1 as both count and value is the marker the three-argument overload reads
            // as a payment without installments.
            return await ValidatePayment(paymentValue, -1, -1);
        }

        public static async Task<ApiGenericRequest> ValidatePayment(decimal paymentValue, int installmentCount, decimal installmentValue)
        {
            var parameters = new ApiValidatePaymentParameters();

            var postDictionary = new Dictionary<string, object>();
            postDictionary.Add(parameters.value, paymentValue);

            // Only installmentCount is tested. With any other count, both count and value are
            // sent; for example, (300, 3, 100) posts value 300, installmentCount 3 and
            // installmentValue 100.
            if(installmentCount != -1)
            {
                postDictionary.Add(parameters.installmentCount, installmentCount);
                postDictionary.Add(parameters.installmentValue, installmentValue);
            }

            // The action name is appended to ApiUrl.apiCreditCard with no separator added here.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCreditCard + "validatePayment");
            await objApiGenericRequest.Post<PaymentValidateModel>(postDictionary);

            return objApiGenericRequest;
        }
    }

    /// <summary>
    /// Maps the card payment fields to wire names. holderPhone and holderPhoneDDD carry a dotted
    /// creditCardHolderInfo prefix, while the other names are flat.
    /// </summary>
    public class ApiCreditCardInfoParameters
    {
        public string id = "id";
        public string cardHolderName = "creditCardHolderName";
        public string cardNumber = "creditCardNumber";
        public string cardExpiryMonth = "creditCardExpiryMonth";
        public string cardExpiryYear = "creditCardExpiryYear";
        public string cardCcv = "creditCardCcv";
        public string holderName = "creditCardHolderFullName";
        public string holderEmail = "creditCardHolderEmail";
        public string holderCpfCnpj = "creditCardHolderCpfCnpj";
        public string holderPhone = "creditCardHolderInfo.phone";
        public string holderPhoneDDD = "creditCardHolderInfo.phoneDDD";
        public string holderMobilePhone = "creditCardHolderMobilePhone";
        public string holderMobilePhoneDDD = "creditCardHolderMobilePhoneDDD";
        public string holderPostalCode = "creditCardHolderPostalCode";
        public string holderAddress = "creditCardHolderAddress";
        public string holderAddressNumber = "creditCardHolderAddressNumber";
        public string holderComplement = "creditCardHolderComplement";
        public string holderProvince = "creditCardHolderProvince";
        public string holderCity = "creditCardHolderCity";
        public string holderUf = "creditCardHolderUf";
        public string expandCustomer = "expandCustomer";
    }

    /// <summary>
    /// Key names for the ValidatePayment body. These fields are readonly, unlike those of the card
    /// parameters class.
    /// </summary>
    public class ApiValidatePaymentParameters
    {
        public readonly string value = "value";
        public readonly string installmentCount = "installmentCount";
        public readonly string installmentValue = "installmentValue";
    }
}
