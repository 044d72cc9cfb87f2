/*
 * Wraps the subscription endpoints. Each method builds a fresh ApiGenericRequest, usually fills a
 * dictionary or JsonObject from the caller's models, awaits one call and returns the request so
 * the caller can read the response or error from it. Nothing is shared between calls. The
 * invoice-settings methods address the v3 URL with the subscription id and an invoiceSettings
 * segment, and the rest use the base subscription URL. Only InvoiceSettings acts on the response
 * itself, sending a Segment tracking event after a successful post.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic; using System.Linq;
using System.Threading.Tasks;
using Garmero.Core.Managers.Segment.Trackers;
using Newtonsoft.Json.Linq;

namespace Garmero.Core
{
	public static class ApiSubscriptionActions
	{		
		/// <summary>
		/// Delegates with a null search map, so only offset, limit and the expandCustomer flag are
		/// sent.
		/// </summary>
		public static async Task<ApiGenericRequest> List(int offset, int limit)
		{
			return await List(offset, limit, null);
		}

		public static async Task<ApiGenericRequest> Get(string id)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiSubscription);

			// The id travels as a parameter on the base URL, not as a path segment; expandCustomer
			// is sent as true, as it is in List and Post.
			var parameters = new Dictionary<string, object> { { globalParameters.id, id }, { globalParameters.expandCustomer, true } };

			await request.Get<SubscriptionModel>(parameters);

			return request;
		}

        public static async Task<ApiGenericRequest> InvoiceSettings(CreateInvoiceModel createInvoiceModel)
        {
            var globalParameters = new ApiGlobalParameters();

            // Composed from the v3 base, the subscription id and the invoiceSettings segment;
            // GetInvoiceSettings and DeleteInvoiceSettings build the same address.
            var request = new ApiGenericRequest(ApiUrl.apiSubscriptionV3, createInvoiceModel.SubscriptionModel.Id, "invoiceSettings");

            var parameters = new JsonObject();

            // Every attribute comes from WizardInvoiceModel except the charge type handed to the
            // fiscal-config builder; a null WizardInvoiceModel or SubscriptionModel throws before
            // any request is sent.
            parameters.AddAttribute(globalParameters.taxes, CustomerInvoiceHelper.BuildTaxInfoJObject(createInvoiceModel.WizardInvoiceModel, false));
            parameters.AddAttribute(globalParameters.fiscalConfig, CustomerInvoiceHelper.BuildFiscalConfigJObject(createInvoiceModel.WizardInvoiceModel, createInvoiceModel.ChargeType));
            parameters.AddAttribute(globalParameters.customerProduct, CustomerInvoiceHelper.BuildCustomerProductJObject(createInvoiceModel.WizardInvoiceModel));
            parameters.AddAttribute(globalParameters.observations, createInvoiceModel.WizardInvoiceModel.AdditionalObservations);
            parameters.AddAttribute(globalParameters.deductions, createInvoiceModel.WizardInvoiceModel.Deductions);
            parameters.AddAttribute(globalParameters.updatePayment, createInvoiceModel.WizardInvoiceModel.UpdatePayment);
            parameters.AddAttribute(globalParameters.invoiceValue, createInvoiceModel.WizardInvoiceModel.InvoiceValue);

            await request.Post<SubscriptionFiscalConfigModel>(parameters);

            // Tracking runs only after a successful post; on failure the request is returned as it
            // is for the caller to inspect.
            if (request.ResponseRequest == true)
            {
                var responsePost = ObjectUtils.Cast<SubscriptionFiscalConfigModel>(request.ResponsePost);

                // HasFiscalConfig is read from the model passed in, that is the state before this
                // post, and it picks whether the event is recorded as an update or a creation.
                if (createInvoiceModel.SubscriptionModel.HasFiscalConfig)
                    SegmentInvoiceTracker.TrackSubscriptionInvoiceSettingsUpdated(createInvoiceModel.SubscriptionModel.Id, responsePost);
                else
                    SegmentInvoiceTracker.TrackSubscriptionInvoiceSettingsCreated(createInvoiceModel.SubscriptionModel.Id, responsePost);
            }

            return request;
        }

        public static async Task<ApiGenericRequest> List(int offset, int limit, Map search)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiSubscription);

			// With a search map, only its non-null entries are kept and the paging keys are added
			// to them; with no map an empty dictionary is used.
			var parameters = search?.GetNotNullValues() ?? new Dictionary<string, object>();

			parameters.Add(globalParameters.offSet, offset);
			parameters.Add(globalParameters.limit, limit);
			parameters.Add(globalParameters.expandCustomer, true);

			await request.List<SubscriptionModel>(parameters);

			return request;
		}

		public static async Task<ApiGenericRequest> Post(SubscriptionModel subscription, Map interestFineMap)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiSubscription);

			var parameters = new JsonObject();

			parameters.AddAttribute(globalParameters.id, subscription.Id);
			parameters.AddAttribute(globalParameters.value, subscription.Value);
			// NextDueDate is formatted through DateFormat, while EndDate is passed as it is.
			parameters.AddAttribute(globalParameters.nextDueDate, DateFormat.GetDateStringFormatted(subscription.NextDueDate));
			parameters.AddAttribute(globalParameters.endDate, subscription.EndDate);
			parameters.AddAttribute(globalParameters.description, subscription.Description);
			parameters.AddAttribute(globalParameters.billingType, subscription.BillingType);
			parameters.AddAttribute(globalParameters.cycle, subscription.Cycle);
			parameters.AddAttribute(globalParameters.expandCustomer, true);
			parameters.AddAttribute(globalParameters.sendPaymentByPostalService, subscription.SendPaymentByPostalService);
			// The two postal flags are always opposite, so turning postal delivery off is sent
			// explicitly as a cancellation.
			parameters.AddAttribute(globalParameters.cancelSendByPostalService, !subscription.SendPaymentByPostalService);
			parameters.AddAttribute(globalParameters.updatePendingPayments, true);

			// All three objects are built even when their values are null, but each is attached
			// only if its value is non-null, and the type keys travel only with their value.
			// Example: interest 2 with no fine and no discount attaches just interest {value: 2}.
			JsonObject interest = new JsonObject("value", interestFineMap.GetValue("interest"));
			JsonObject fine = new JsonObject("value", interestFineMap.GetValue("fine"));

			fine.AddAttribute("type", interestFineMap.GetValue("fineType"));

			JsonObject discount = new JsonObject("value", interestFineMap.GetValue("discount"));

			discount.AddAttribute("type", interestFineMap.GetValue("discountType"));

			if (ObjectUtils.IsNotNull(interestFineMap.GetValue("interest")))
				parameters.AddAttribute("interest", interest.BuildMap());

			if (ObjectUtils.IsNotNull(interestFineMap.GetValue("fine")))
				parameters.AddAttribute("fine", fine.BuildMap());

			if (ObjectUtils.IsNotNull(interestFineMap.GetValue("discount")))
				parameters.AddAttribute("discount", discount.BuildMap());

			await request.Post<SubscriptionModel>(parameters);

			return request;
		}

		public static async Task<ApiGenericRequest> Delete(string id, bool deletePendingPayments)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiSubscription);

			// The id goes to Delete apart from the parameters; deletePendingPayments is sent
			// whether it is true or false.
			var parameters = new Dictionary<string, object> { { globalParameters.deletePendingPayments, deletePendingPayments } };

			await request.Delete(id, parameters);

			return request;
		}
		
		public static async Task<ApiGenericRequest> GetUpdateConfirmationMessage(SubscriptionModel subscription)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiSubscription + "/" + subscription.Id + "/getUpdateConfirmationMessage");

			// sendPaymentByPostalService is sent as true whatever the subscription's own flag is,
			// unlike Post, which copies the flag.
			var parameters = new Dictionary<string, object> {
				{ globalParameters.nextDueDate, subscription.NextDueDate },
				{ globalParameters.billingType, subscription.BillingType }, 
				{ globalParameters.sendPaymentByPostalService, true }
			};

			await request.Post<MessageModel>(parameters);

			return request;
		}

        public static async Task<ApiGenericRequest> GetInvoiceSettings(SubscriptionModel subscription)
        {
            var globalParameters = new ApiGlobalParameters();

            var request = new ApiGenericRequest(ApiUrl.apiSubscriptionV3, subscription.Id, "invoiceSettings");

            // No parameters are sent: the URL alone identifies the subscription.
            await request.Get<SubscriptionFiscalConfigModel>();

            return request;
        }

        public static async Task<ApiGenericRequest> DeleteInvoiceSettings(SubscriptionModel subscription)
        {
            var globalParameters = new ApiGlobalParameters();

            var request = new ApiGenericRequest(ApiUrl.apiSubscriptionV3, subscription.Id, "invoiceSettings");

            // Delete takes no id here because the id is already part of the URL.
            await request.Delete<DeleteModel>();

            return request;
        }
    }
}
