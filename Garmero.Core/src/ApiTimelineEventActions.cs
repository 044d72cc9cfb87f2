/*
 * Fetches pages of timeline events from the server, optionally narrowed to one payment or one
 * customer. The two short overloads pass their model, with null for the other filter, to the
 * four-argument form, which awaits the request and returns it so callers read its result.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic; using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Core
{
	public class ApiTimelineEventActions
	{
		public static async Task<ApiGenericRequest> List(PaymentModel payment, int offset, int limit)
		{
			return await List(payment, null, offset, limit);
		}

		public static async Task<ApiGenericRequest> List(CustomerModel customer, int offset, int limit)
		{
			return await List(null, customer, offset, limit);
		}

		/// <summary>
		/// Either filter may be null; with both null the list is unfiltered. The offset and
		/// limit are both sent with the query.
		/// </summary>
		public static async Task<ApiGenericRequest> List(PaymentModel payment, CustomerModel customer, int offset, int limit)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiTimelineEvents);

			// The query keys come from ApiGlobalParameters, so the names sent follow whatever text
			// it holds.
			var parameters = new Dictionary<string, object> {
				{globalParameters.offSet, offset}, 
				{globalParameters.limit, limit}, 
			};

			if (payment != null)
				parameters.Add(globalParameters.paymentId, payment.Id);
			if (customer != null)
				parameters.Add(globalParameters.customerAccountId, customer.Id);

			await request.List<TimelineEventModel>(parameters);

			return request;
		}

		public ApiTimelineEventActions() {
		}
	}
}
