/*
 * Static helpers for the customer invoice services endpoint: each one builds its own
 * ApiGenericRequest, awaits a single call on it (fetch by id, list, save or delete), and returns
 * that request, so callers read the outcome from the returned object. The methods share no state
 * and need no particular call order.
 */
using Garmero.Core.Managers.Segment.Trackers;
using System.Threading.Tasks;

namespace Garmero.Core
{
    /// <summary>
    /// Manages the service types that can be picked when an invoice is issued.
    /// </summary>
    public class ApiCustomerInvoiceServiceActions
    {
        /// <summary>
        /// The response is parsed as CustomerInvoiceServiceModel.
        /// </summary>
        public static async Task<ApiGenericRequest> Find(CustomerInvoiceServiceModel customerInvoiceServiceModel)
        {
            // A new request per call keeps concurrent calls from sharing any request state.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoiceServices);
            // Only the model's Id is used; it is passed in its string form, unlike Delete, which
            // passes Id as it is.
            await objApiGenericRequest.Get<CustomerInvoiceServiceModel>(customerInvoiceServiceModel.Id.ToString());
            return objApiGenericRequest;
        }

        /// <summary>
        /// A null descriptionFilter is still placed in the map as a null value.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit, string descriptionFilter = null)
        {
            // The map's key names come from this parameters object rather than from string
            // literals here.
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            ApiGenericRequest request = new ApiGenericRequest(ApiUrl.apiCustomerInvoiceServices);

            // A collection initializer adds entries with Add, so if two of these parameter names
            // held the same string, building the map would throw ArgumentException.
            System.Collections.Generic.Dictionary<string, object> searchMap = new System.Collections.Generic.Dictionary<string, object>()
            {
                { globalParam.offSet, offset},
                { globalParam.limit, limit},
                { globalParam.description, descriptionFilter},
            };

            // Offset and limit are not checked here, so zero or negative values reach the server
            // unchanged.
            await request.List<CustomerInvoiceServiceModel>(searchMap);
            return request;
        }

        /// <summary>
        /// Sends the id with the other fields. The server receives all seven on every save, null
        /// ones included.
        /// </summary>
        public static async Task<ApiGenericRequest> Post(CustomerInvoiceServiceModel customerInvoiceServiceModel)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            ApiGenericRequest request = new ApiGenericRequest(ApiUrl.apiCustomerInvoiceServices);

            // Despite its name, this map carries the fields to save, not search criteria.
            System.Collections.Generic.Dictionary<string, object> searchMap = new System.Collections.Generic.Dictionary<string, object>()
            {
                { globalParam.id, customerInvoiceServiceModel.Id},
                { globalParam.serviceName, customerInvoiceServiceModel.ServiceName},
                { globalParam.municipalServiceCode, customerInvoiceServiceModel.MunicipalServiceCode},
                { globalParam.municipalServiceDescription, customerInvoiceServiceModel.MunicipalServiceDescription},
                { globalParam.municipalServiceExternalId, customerInvoiceServiceModel.MunicipalServiceExternalId},
                { globalParam.issTax, customerInvoiceServiceModel.IssTax},
                { globalParam.isDefaultService, customerInvoiceServiceModel.IsDefaultService},
            };

            // Awaited before returning, so the request has finished when the caller receives it.
            await request.Post<CustomerInvoiceServiceModel>(searchMap);
            return request;
        }

        public static async Task<ApiGenericRequest> Delete(CustomerInvoiceServiceModel customerInvoiceServiceModel)
        {
            ApiGenericRequest request = new ApiGenericRequest(ApiUrl.apiCustomerInvoiceServices);
            // Only the Id is read from the model; its other fields are ignored.
            await request.Delete(customerInvoiceServiceModel.Id);
            return request;
        }
    }
}
