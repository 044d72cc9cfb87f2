/*
 * Sends payment data to the postal-service endpoints to validate, send or cancel a postal
 * delivery. The two Validate overloads build the same three keys (city, due date, charge type)
 * from either a wizard model or a payment model, and add the cycle only for recurrent charges.
 * Send and Cancel address the payment by its public id under a literal paymentId key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

//CORE

namespace Garmero.Core
{
    public static class ApiPostalServiceActions
	{
		public static async Task<ApiGenericRequest> Validate(PaymentWizardModel objPayment)
		{
			var ApiGlobalParameters = new ApiGlobalParameters();
			var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPostalServiceValidate);

			var dictionary = new Dictionary<string, object>
			{
				{ ApiGlobalParameters.cityId, objPayment.City },
				{ ApiGlobalParameters.dueDate, objPayment.DueDate },
				{ ApiGlobalParameters.chargeType, objPayment.ChargeType }
			};

			// The cycle key is present only for RECURRENT charges, and here it is sent as a string
			// through ToString.
			if (objPayment.ChargeType == ChargeTypeEnum.RECURRENT)
			{
				dictionary.Add(ApiGlobalParameters.cycle, objPayment.SubscriptionCycle.ToString());
            }

			await objApiGenericRequest.Post<PostalServiceValidationModel>(dictionary);

			return objApiGenericRequest;
		}

		/// <summary>
		/// Reads the city from the payment's customer and formats DueDate with
		/// GetDateStringFormatted. For recurrent charges it sends SubscriptionCycle as it is,
		/// without ToString.
		/// </summary>
		public static async Task<ApiGenericRequest> Validate(PaymentModel paymentModel)
        {
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPostalServiceValidate);

            var dictionary = new Dictionary<string, object>
            {
                { ApiGlobalParameters.cityId, paymentModel.Customer.City },
                { ApiGlobalParameters.dueDate, paymentModel.DueDate.GetDateStringFormatted() },
                { ApiGlobalParameters.chargeType, paymentModel.ChargeTypeEnum }
            };

            if (paymentModel.ChargeTypeEnum == ChargeTypeEnum.RECURRENT)
            {
                dictionary.Add(ApiGlobalParameters.cycle, paymentModel.SubscriptionCycle);
            }

            await objApiGenericRequest.Post<PostalServiceValidationModel>(dictionary);

            return objApiGenericRequest;
        }

		/// <summary>
		/// The resend flag is passed through unchanged alongside the payment's public id.
		/// </summary>
		public static async Task<ApiGenericRequest> Send(string paymentPublicId, bool resend)
		{
			var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPostalServiceSend);

			var dictionary = new Dictionary<string, object>()
			{
				{ "paymentId", paymentPublicId },
				{ "resend", resend }
			};

			await objApiGenericRequest.Post<PostalServiceModel>(dictionary);

			return objApiGenericRequest;
		}

		public static async Task<ApiGenericRequest> Cancel(string paymentPublicId)
		{
			var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiPostalServiceCancel);

			var dictionary = new Dictionary<string, object>()
			{
				{ "paymentId", paymentPublicId }
			};

			await objApiGenericRequest.Post<PostalServiceModel>(dictionary);

			return objApiGenericRequest;
		}
	}
}
