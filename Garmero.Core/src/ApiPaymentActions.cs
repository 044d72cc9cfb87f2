/*
 * Wraps the payment endpoints of the remote API: each static method builds a fresh
 * ApiGenericRequest, fills a dictionary, JsonObject or model with the request data, awaits one
 * call, and hands the same request object back so the caller can read its outcome. Some calls use
 * the apiPayment base and others apiPaymentV3, and sub-actions such as refund or restore go on as
 * extra path segments. The two Post overloads also update the shared
 * UserSharedSettings.ShouldAskAcquisitionChannel flag from a successful response.
 * ApiPaymentWithCreditCardParameters supplies the flat key names used by the credit-card charge.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garmero.Core.Models.Payment;
using Garmero.Core.Models.CriticalAction.Authorization;

//CORE

namespace Garmero.Core
{
    /// <summary>
    /// Holds no state of its own: each method creates its own request object, so calls do not share
    /// anything except the UserSharedSettings flag written by the Post overloads.
    /// </summary>
    public static class ApiPaymentActions
    {
        /// <summary>
        /// Fetches one payment. The id travels as a parameter rather than a path segment, and
        /// expandCustomer asks for the customer to come back inside the PaymentModel.
        /// </summary>
        public static async Task<ApiGenericRequest> Get(string paymentId)
        {
            // The local is named like its type; its instance fields supply the parameter key names
            // used below.
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPayment);
			
			var dictionary = new Dictionary<string, object>
			{
				{ ApiGlobalParameters.id, paymentId },
                { ApiGlobalParameters.expandCustomer, true },
			};

            await objApiGenericRequest.Get<PaymentModel>(dictionary);

			return objApiGenericRequest;
        }

        /// <summary>
        /// Sends a delete on the apiPayment base with no extra parameters, unlike the two-argument
        /// overload further down, which uses apiPaymentV3 and a notifyCustomer flag.
        /// </summary>
        public static async Task<ApiGenericRequest> Delete(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPayment);

            await objApiGenericRequest.Delete(id);

            return objApiGenericRequest;
        }

        /// <summary>
        /// Creates or updates a payment from a JsonObject body. Id, billing type, due date, value
        /// and expandCustomer are always sent; description, gross value and the interest, fine and
        /// discount settings depend on the inputs.
        /// </summary>
        public static async Task<ApiGenericRequest> Post(PaymentModel payment, Map interestFineMap) 
		{
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPayment);

			var objJsonObject = new JsonObject();

            objJsonObject.AddAttribute(ApiGlobalParameters.id, payment.Id);
			objJsonObject.AddAttribute(ApiGlobalParameters.billingType, payment.BillingType);
			objJsonObject.AddAttribute(ApiGlobalParameters.dueDate, payment.DueDate);
			objJsonObject.AddAttribute(ApiGlobalParameters.value, payment.Value);
            objJsonObject.AddAttribute(ApiGlobalParameters.expandCustomer, true);

			// The description key is always present: stripped of emoji and symbols when set, or an
			// empty string when null.
			if (ObjectUtils.IsNotNull(payment.Description))
			{
				objJsonObject.AddAttribute(ApiGlobalParameters.description, payment.Description.RemoveEmojiAndSymbolFromString());
			}
			else
			{
				objJsonObject.AddAttribute(ApiGlobalParameters.description, string.Empty);
			}

			// Gross value is sent only when GrossValueEnabled is true, whatever GrossValue holds.
			if (payment.GrossValueEnabled)
            {
				objJsonObject.AddAttribute(ApiGlobalParameters.grossValue, payment.GrossValue);
            }

			// A null map skips all three blocks. Each of interest, fine and discount is checked on
			// its own, so any subset can be sent.
			if (interestFineMap != null)
            {
				if (interestFineMap.GetValue("interest") != null)
                {
					// Each setting becomes a nested object built with BuildMap. For example, a map
					// with interest 2, fine 1 and fineType X yields an interest object holding
					// only value 2, and a fine object holding value 1 and type X.
					var objInterestJsonObject = new JsonObject("value", interestFineMap.GetValue("interest"));

					objJsonObject.AddAttribute("interest", objInterestJsonObject.BuildMap());
                }
				if (interestFineMap.GetValue("fine") != null)
				{
					var objFineJsonObject = new JsonObject("value", interestFineMap.GetValue("fine"));

					// fineType is read without a null check, so whatever GetValue returns for it
					// is stored as the type; the same holds for discountType below.
					objFineJsonObject.AddAttribute("type", interestFineMap.GetValue("fineType"));

					objJsonObject.AddAttribute("fine", objFineJsonObject.BuildMap());
                }
				if (interestFineMap.GetValue("discount") != null)
				{
					var objDiscountJsonObject = new JsonObject("value", interestFineMap.GetValue("discount"));

					objDiscountJsonObject.AddAttribute("type", interestFineMap.GetValue("discountType"));

					objJsonObject.AddAttribute("discount", objDiscountJsonObject.BuildMap());
                }
            }

            await objApiGenericRequest.Post<PaymentModel>(objJsonObject);
			
			// The flag changes only when GetResponse yields a PaymentModel; otherwise the previous
			// setting is kept.
			if (objApiGenericRequest.GetResponse<PaymentModel>(out var paymentModel))
            {
                UserSharedSettings.ShouldAskAcquisitionChannel = paymentModel.IsFirstPayment;
            }

            return objApiGenericRequest;
		}

		/// <summary>
		/// Charges a credit card, either as a subscription or as a single or installment payment.
		/// Everything is put in one flat dictionary, with dotted customer.* keys for the customer
		/// fields.
		/// </summary>
		public static async Task<ApiGenericRequest> Post(PaymentModel paymentModel, CreditCardModel creditCardModel)
        {
			var apiPaymentWithCreditCardParameters = new ApiPaymentWithCreditCardParameters();
			var apiGlobalParameters = new ApiGlobalParameters();

			// The six customer address fields fall back to the card holder's value when the
			// customer's is null or empty. For example, Customer.City "" with HolderInfo.City
			// "Recife" sends customer.city "Recife". Name, email, CPF/CNPJ and mobile phone have
			// no fallback.
			var postDictionary = new Dictionary<string, object>
            {
				{ apiPaymentWithCreditCardParameters.value, paymentModel.Value },
				{ apiPaymentWithCreditCardParameters.description, paymentModel.Description },
				{ apiPaymentWithCreditCardParameters.dueDate, paymentModel.DueDate },
				{ apiPaymentWithCreditCardParameters.billingType, paymentModel.BillingType },
				{ apiPaymentWithCreditCardParameters.installmentCount, paymentModel.InstallmentCount },
				{ apiPaymentWithCreditCardParameters.installmentValue, paymentModel.InstallmentValue },
				{ apiPaymentWithCreditCardParameters.creditCardHolderName, creditCardModel.HolderName },
				{ apiPaymentWithCreditCardParameters.creditCardNumber, creditCardModel.Number },
				{ apiPaymentWithCreditCardParameters.creditCardExpiryMonth, creditCardModel.ExpiryMonth },
				{ apiPaymentWithCreditCardParameters.creditCardExpiryYear, creditCardModel.ExpiryYear },
				{ apiPaymentWithCreditCardParameters.creditCardCcv, creditCardModel.Ccv },
				{ apiPaymentWithCreditCardParameters.creditCardHolderFullName, creditCardModel.HolderInfo.Name },
				{ apiPaymentWithCreditCardParameters.creditCardHolderAddress, creditCardModel.HolderInfo.Address },
				{ apiPaymentWithCreditCardParameters.creditCardHolderAddressNumber, creditCardModel.HolderInfo.AddressNumber },
				{ apiPaymentWithCreditCardParameters.creditCardHolderComplement, creditCardModel.HolderInfo.Complement },
				{ apiPaymentWithCreditCardParameters.creditCardHolderProvince, creditCardModel.HolderInfo.Province },
				{ apiPaymentWithCreditCardParameters.creditCardHolderCity, creditCardModel.HolderInfo.City },
				{ apiPaymentWithCreditCardParameters.creditCardHolderPostalCode, creditCardModel.HolderInfo.PostalCode },
				{ apiPaymentWithCreditCardParameters.creditCardHolderPhone, creditCardModel.HolderInfo.Phone },
				{ apiPaymentWithCreditCardParameters.creditCardHolderPhoneDDD, creditCardModel.HolderInfo.PhoneDDD },
				{ apiPaymentWithCreditCardParameters.creditCardHolderMobilePhoneDDD, creditCardModel.HolderInfo.MobilePhoneDDD },
				{ apiPaymentWithCreditCardParameters.customerId, paymentModel.Customer.Id },
				{ apiPaymentWithCreditCardParameters.customerName, paymentModel.Customer.Name },
				{ apiPaymentWithCreditCardParameters.customerEmail, paymentModel.Customer.Email },
				{ apiPaymentWithCreditCardParameters.customerCpfCnpj, paymentModel.Customer.CpfCnpj },
				{ apiPaymentWithCreditCardParameters.customerMobilePhone, paymentModel.Customer.MobilePhone },
				{ apiPaymentWithCreditCardParameters.customerAddress,
					!string.IsNullOrEmpty(paymentModel.Customer.Address) ?
					paymentModel.Customer.Address : creditCardModel.HolderInfo.Address
				},
				{ apiPaymentWithCreditCardParameters.customerAddressNumber,
					!string.IsNullOrEmpty(paymentModel.Customer.AddressNumber) ?
					paymentModel.Customer.AddressNumber : creditCardModel.HolderInfo.AddressNumber
				},
				{ apiPaymentWithCreditCardParameters.customerProvince,
					!string.IsNullOrEmpty(paymentModel.Customer.Province) ?
					paymentModel.Customer.Province : creditCardModel.HolderInfo.Province
				},
				{ apiPaymentWithCreditCardParameters.customerComplement,
					!string.IsNullOrEmpty(paymentModel.Customer.Complement) ?
					paymentModel.Customer.Complement : creditCardModel.HolderInfo.Complement
				},
				{ apiPaymentWithCreditCardParameters.customerPostalCode,
					!string.IsNullOrEmpty(paymentModel.Customer.PostalCode) ?
					paymentModel.Customer.PostalCode : creditCardModel.HolderInfo.PostalCode
				},
				{ apiPaymentWithCreditCardParameters.customerCity,
					!string.IsNullOrEmpty(paymentModel.Customer.City) ?
					paymentModel.Customer.City : creditCardModel.HolderInfo.City
				},
				{ apiPaymentWithCreditCardParameters.cycle, paymentModel.Cycle },
                { apiPaymentWithCreditCardParameters.expandCustomer, true },
            };
			// Adds the session id from GetSessionId under the galvoTroSessionId key taken from
			// ApiGlobalParameters.
			postDictionary.Add(apiGlobalParameters.galvoTroSessionId, ClearSaleUtils.GetSessionId());

			//O CPF/CNPJ do titular do cartão é obrigatório, porém se vir vazio em algum momento
			//ele será preenchido com o CPF/CNPJ do cliente
			if (!string.IsNullOrEmpty(creditCardModel.HolderInfo.CpfCnpj))
			{
				// The three holder fields switch together: if the holder's CpfCnpj is empty, the
				// customer's email and mobile phone are sent as well, even when the holder has
				// their own.
				postDictionary.Add(apiPaymentWithCreditCardParameters.creditCardHolderEmail, creditCardModel.HolderInfo.Email);
				postDictionary.Add(apiPaymentWithCreditCardParameters.creditCardHolderCpfCnpj, creditCardModel.HolderInfo.CpfCnpj);
				postDictionary.Add(apiPaymentWithCreditCardParameters.creditCardHolderMobilePhone, creditCardModel.HolderInfo.MobilePhone);
			}
			else
			{
                postDictionary.Add(apiPaymentWithCreditCardParameters.creditCardHolderEmail, paymentModel.Customer.Email);
                postDictionary.Add(apiPaymentWithCreditCardParameters.creditCardHolderCpfCnpj, paymentModel.Customer.CpfCnpj);
                postDictionary.Add(apiPaymentWithCreditCardParameters.creditCardHolderMobilePhone, paymentModel.Customer.MobilePhone);
			}

			// Builds the transaction-origin parameters for the CHARGE_NOW action and merges them
			// into the same dictionary before any request is made.
			var creditCardTransactionOriginParameters = await CreditCardTransactionOriginService.BuildRequestParameters(ApiMobileActionEnum.CHARGE_NOW);
			postDictionary.AddRange(creditCardTransactionOriginParameters);

			ApiGenericRequest objApiGenericRequest;
			
			//Para criar uma assinatura
			if (paymentModel.ChargeTypeEnum == ChargeTypeEnum.RECURRENT)
			{
				objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiSubscription)
				{
					TimeOut = 60000d
				};
				
				await objApiGenericRequest.Post<SubscriptionModel>(postDictionary);

				if (objApiGenericRequest.GetResponse<SubscriptionModel>(out var subscriptionModel))
				{
					UserSharedSettings.ShouldAskAcquisitionChannel = subscriptionModel.ShouldAskCustomerAcquisitionChannel;
				}
			}
			else //Para criar uma cobrança parcelada ou uma cobrança normal
			{
				objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPayment)
				{
					TimeOut = 60000d
				};
				
				await objApiGenericRequest.Post<PaymentModel>(postDictionary);

				if (objApiGenericRequest.GetResponse<PaymentModel>(out var responsePaymentModel))
				{
					UserSharedSettings.ShouldAskAcquisitionChannel = responsePaymentModel.IsFirstPayment;
				}
			}

            return objApiGenericRequest;
		}

        /// <summary>
        /// Asks the server to resend the payment notification. The payment id and
        /// resendNotification are path segments, and the call is a parameterless Get.
        /// </summary>
        public static async Task<ApiGenericRequest> SendDueDateWarning(string id) 
		{
            var objApiGenericRequest = new ApiGenericRequest(
                ApiUrl.apiPayment,
                id, "resendNotification"
			);

            await objApiGenericRequest.Get();

			return objApiGenericRequest;
		}

        /// <summary>
        /// Lists the payments of one installment. installmentModel must not be null, since its Id
        /// is read directly.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit, InstallmentModel installmentModel) 
		{
            return await List(offset, limit, null, installmentModel.Id, null);
        }
        
        /// <summary>
        /// Lists the payments of one subscription. subscription must not be null.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit, SubscriptionModel subscription) 
		{
            return await List(offset, limit, subscription.Id, null, null);
        }

        /// <summary>
        /// Lists payments filtered only by the search map, which may be null.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit, Map search) 
		{
            return await List(offset, limit, null, null, search);
        }

        /// <summary>
        /// Common list implementation. It starts from the non-null values of search, or an empty
        /// dictionary, then adds paging, expandCustomer and the optional subscription or
        /// installment filter, and finally rewrites the date keys into range filters.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit, string subscriptionId, string installmentId, Map search)
        {
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPayment);

			var dictionary = search?.GetNotNullValues() ?? new Dictionary<string, object>();

			dictionary.Add(ApiGlobalParameters.offSet, offset);
			dictionary.Add(ApiGlobalParameters.limit, limit);
            dictionary.Add(ApiGlobalParameters.expandCustomer, true);

            if (subscriptionId != null) 
			{
                dictionary.Add(ApiGlobalParameters.subscription, subscriptionId);
            }

            if (installmentId != null) 
			{ 
                dictionary.Add(ApiGlobalParameters.installment, installmentId);
            }

            // The filterDate value names the date field to range over. For example, filterDate
            // "dueDate" turns startDate and finishDate into dueDate[ge] and dueDate[le].
            var filterDate = dictionary.GetValue<object>(ApiGlobalParameters.filterDate);

            string startDateKey, endDateKey;
            if (filterDate != null)
            {
                startDateKey = filterDate + "[ge]";
                endDateKey = filterDate + "[le]";
            }
            else
            {
                // Without filterDate, startDate is sent as paymentDate and finishDate is dropped,
                // because endDateKey stays null.
                startDateKey = "paymentDate";
                endDateKey = null;
            }

            var startDate = dictionary.GetValue<object>("startDate");
            var endDate = dictionary.GetValue<object>("finishDate");

			// The literal startDate, finishDate and filterDate keys are removed so that only the
			// rewritten range keys reach the request.
			dictionary.Remove("startDate");
			dictionary.Remove("finishDate");
            dictionary.Remove("filterDate");

            if (startDateKey != null && startDate != null)
            {
                dictionary.Add(startDateKey, startDate);
            }

            if (endDateKey != null && endDate != null)
            {
                dictionary.Add(endDateKey, endDate);
            }

            await objApiGenericRequest.List<PaymentModel>(dictionary);

            return objApiGenericRequest;
		}

		/// <summary>
		/// Refunds through the v3 path payment id/refund, posting no body.
		/// </summary>
		public static async Task<ApiGenericRequest> Refund(PaymentModel paymentModel) 
		{
			var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentV3, paymentModel.Id, "refund");
			await objApiGenericRequest.Post<PaymentModel>();
			return objApiGenericRequest;
		}

		/// <summary>
		/// Marks a payment as received in cash. The id is both a path segment and a body field, and
		/// paymentDate is parsed from a string and then reformatted with DateFormat.ToApiRequest.
		/// </summary>
		public static async Task<ApiGenericRequest> ReceiveInCash(string paymentId, decimal value, string paymentDate, bool notifyCustomer)
		{
			var ApiGlobalParameters = new ApiGlobalParameters();
			var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentV3, paymentId, "receiveInCash");

			var dictionary = new Dictionary<string, object>
			{
				{ ApiGlobalParameters.id, paymentId },
				{ ApiGlobalParameters.paymentDate, DateFormat.ToApiRequest(DateFormat.GetDateFromString(paymentDate)) },
				{ ApiGlobalParameters.value, value },
				{ ApiGlobalParameters.notifyCustomer, notifyCustomer },
			};

			await objApiGenericRequest.Post<PaymentModel>(dictionary);

			return objApiGenericRequest;
		}

		/// <summary>
		/// Reverts a cash receipt; the id is again sent in both the path and the body.
		/// </summary>
		public static async Task<ApiGenericRequest> UndoReceivedInCash(string paymentId)
		{
			var ApiGlobalParameters = new ApiGlobalParameters();
			var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentV3, paymentId, "undoReceivedInCash");

			var dictionary = new Dictionary<string, object>
            {
                { ApiGlobalParameters.id, paymentId }
            };

            await objApiGenericRequest.Post<PaymentModel>(dictionary);

            return objApiGenericRequest;
		}

		/// <summary>
		/// Reads the anticipation data for a payment from the v3 anticipation sub-path, typed as
		/// AnticipationModel.
		/// </summary>
		public static async Task<ApiGenericRequest> GetAnticipation(string paymentId)
		{
			var apiGlobalParameters = new ApiGlobalParameters();
			var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentV3, paymentId, "anticipation");

			var dictionary = new Dictionary<string, object>
			{
				{ apiGlobalParameters.id, paymentId },
			};

			await objApiGenericRequest.Get<AnticipationModel>(dictionary);

			return objApiGenericRequest;
		}

		/// <summary>
		/// Deletes through apiPaymentV3, passing the customer-notification choice under the
		/// notifyCustomer key.
		/// </summary>
		public static async Task<ApiGenericRequest> Delete(string paymentId, bool notifyCustomerAccount)
		{
			var apiGlobalParameters = new ApiGlobalParameters();
			var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentV3);

			var dictionary = new Dictionary<string, object>
			{
				{ apiGlobalParameters.notifyCustomer, notifyCustomerAccount },
			};

			await apiGenericRequest.Delete(paymentId, dictionary);

			return apiGenericRequest;
		}

		/// <summary>
		/// Restores a payment. The notification choice goes under notifyCustomerAccount, not the
		/// notifyCustomer key used by Delete.
		/// </summary>
		public static async Task<ApiGenericRequest> Restore(string paymentId, string dueDate, bool notifyCustomerAccount)
		{
			var apiGlobalParameters = new ApiGlobalParameters();
			var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentV3, paymentId, "restore");

			var dictionary = new Dictionary<string, object>
			{
				{ apiGlobalParameters.notifyCustomerAccount, notifyCustomerAccount },
			};

			// A null or empty dueDate is left out; otherwise it is reformatted for the API with
			// GetDateStringFormattedToAPI.
			if (!string.IsNullOrEmpty(dueDate))
			{
				dictionary.Add(apiGlobalParameters.dueDate, dueDate.GetDateStringFormattedToAPI());
			}

			await apiGenericRequest.Post<PaymentModel>(dictionary);

			return apiGenericRequest;
		}

		/// <summary>
		/// Posts the PixRefundRequest itself as the body, with its ObjectId as the path segment.
		/// </summary>
		public static async Task<ApiGenericRequest> RefundPixPayment(PixRefundRequest pixRefundRequest)
		{
			var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentV3, pixRefundRequest.ObjectId, "refundPixPayment");

			await objApiGenericRequest.PostModel<PaymentModel>(pixRefundRequest);

			return objApiGenericRequest;
		}

		/// <summary>
		/// Uses the same path pattern and body as RefundPixPayment but on requestPixRefundToken,
		/// and types the response as CriticalActionGroupModel.
		/// </summary>
		public static async Task<ApiGenericRequest> RequestPixRefundToken(PixRefundRequest pixRefundRequest)
		{
			var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentV3, pixRefundRequest.ObjectId, "requestPixRefundToken");

			await objApiGenericRequest.PostModel<CriticalActionGroupModel>(pixRefundRequest);

			return objApiGenericRequest;
		}
	}

    /// <summary>
    /// Holds the parameter names for the credit-card charge as readonly instance fields, so an
    /// instance must be created to read them. The customer.* names carry the customer fields inside
    /// the single flat dictionary.
    /// </summary>
    public class ApiPaymentWithCreditCardParameters
    {
        public readonly string value = "value";
        public readonly string description = "description";
        public readonly string dueDate = "dueDate";
        public readonly string billingType = "billingType";
        public readonly string installmentCount = "installmentCount";
        public readonly string installmentValue = "installmentValue";

        public readonly string creditCardHolderName = "creditCardHolderName";
        public readonly string creditCardNumber = "creditCardNumber";
        public readonly string creditCardExpiryMonth = "creditCardExpiryMonth";
        public readonly string creditCardExpiryYear = "creditCardExpiryYear";
        public readonly string creditCardCcv = "creditCardCcv";

        public readonly string creditCardHolderFullName = "creditCardHolderFullName";
        public readonly string creditCardHolderEmail = "creditCardHolderEmail";
        public readonly string creditCardHolderCpfCnpj = "creditCardHolderCpfCnpj";
        public readonly string creditCardHolderAddress = "creditCardHolderAddress";
        public readonly string creditCardHolderAddressNumber = "creditCardHolderAddressNumber";
        public readonly string creditCardHolderComplement = "creditCardHolderComplement";
        public readonly string creditCardHolderProvince = "creditCardHolderProvince";
        public readonly string creditCardHolderCity = "creditCardHolderCity";
        public readonly string creditCardHolderPostalCode = "creditCardHolderPostalCode";
        public readonly string creditCardHolderPhone = "creditCardHolderPhone";
        public readonly string creditCardHolderPhoneDDD = "creditCardHolderPhoneDDD";
        public readonly string creditCardHolderMobilePhone = "creditCardHolderMobilePhone";
        public readonly string creditCardHolderMobilePhoneDDD = "creditCardHolderMobilePhoneDDD";

        public readonly string customerId = "customer.id";
        public readonly string customerName = "customer.name";
        public readonly string customerEmail = "customer.email";
        public readonly string customerCpfCnpj = "customer.cpfCnpj";
        public readonly string customerMobilePhone = "customer.mobilePhone";
        public readonly string customerAddress = "customer.address";
        public readonly string customerAddressNumber = "customer.addressNumber";
        public readonly string customerComplement = "customer.complement";
        public readonly string customerProvince = "customer.province";
        public readonly string customerCity = "customer.city";
        public readonly string customerPostalCode = "customer.postalCode";
        public readonly string cycle = "cycle";
        public readonly string expandCustomer = "expandCustomer";
    }
}
