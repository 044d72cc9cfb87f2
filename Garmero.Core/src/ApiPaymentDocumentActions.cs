/*
 * Manages the documents attached to a payment through the apiPaymentDocument endpoint: listing
 * them by payment, updating name, type and visibility, switching visibility alone, and deleting by
 * id. Each method builds its own request. Every method except SetAvailableAfterPayment returns the
 * request object; that one returns the resulting flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

//CORE

namespace Garmero.Core
{
    public class ApiPaymentDocumentActions
    {
        public static async Task<ApiGenericRequest> List(string paymentId)
        {
            ApiGlobalParameters ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDocument);

			var dictionary = new Dictionary<string, object>
			{
				{ ApiGlobalParameters.paymentId, paymentId }
			};

			await objApiGenericRequest.List<PaymentDocumentModel>(dictionary);

			return objApiGenericRequest;
		}

		/// <summary>
		/// Sends the document's FullName under the name key together with its id, type and
		/// availability flag.
		/// </summary>
		public static async Task<ApiGenericRequest> Update(PaymentDocumentModel paymentDocument)
        {
            ApiGlobalParameters ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDocument);

            var dictionary = new Dictionary<string, object>
            {
                { ApiGlobalParameters.id, paymentDocument.Id },
                { ApiGlobalParameters.name, paymentDocument.FullName },
                { ApiGlobalParameters.availableAfterPayment, paymentDocument.AvailableAfterPayment },
                { ApiGlobalParameters.type, paymentDocument.Type }
            };

            await objApiGenericRequest.Post<PaymentDocumentModel>(dictionary);

            return objApiGenericRequest;
        }

        /// <summary>
        /// Returns the flag the server reports on success. On failure it returns the opposite of
        /// the requested value: asking for true returns false.
        /// </summary>
        public static async Task<bool> SetAvailableAfterPayment(PaymentDocumentModel paymentDocument, bool availableAfterPayment)
        {
            ApiGlobalParameters ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDocument);

            var dictionary = new Dictionary<string, object>
            {
                { ApiGlobalParameters.id, paymentDocument.Id },
                { ApiGlobalParameters.availableAfterPayment, availableAfterPayment },
            };

            await objApiGenericRequest.Post<PaymentDocumentModel>(dictionary);

            if (objApiGenericRequest.ResponseRequest)
            {
                // Casts ResponsePost to PaymentDocumentModel only after ResponseRequest reports
                // success.
                return ((PaymentDocumentModel)objApiGenericRequest.ResponsePost).AvailableAfterPayment;
            }
            else
            {
                return !availableAfterPayment;
            }
        }

        /// <summary>
        /// Deletes the document by id, with no extra parameters.
        /// </summary>
        public static async Task<ApiGenericRequest> Remove(string id)
        {
            ApiGlobalParameters ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPaymentDocument);

            await objApiGenericRequest.Delete(id);

            return objApiGenericRequest;
        }
    }
}
