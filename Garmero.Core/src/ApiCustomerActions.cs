/*
 * Wraps the customer endpoint of the API. Each static method builds a fresh ApiGenericRequest for
 * ApiUrl.apiCustomer, fills either a key/value map or an id path, and awaits one Get, Post, List
 * or Delete call. It then hands back that same request object, so callers read the outcome from it
 * rather than from a separate return value. Parameter names come from an ApiGlobalParameters
 * instance, except in the filter-based List, which uses literal keys. No state is shared between
 * calls.
 */
using Garmero.Core.Models.Customer;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiCustomerActions
    {
        public static async Task<ApiGenericRequest> Get(String customerAccountId)
        {
            // The id goes into the request path through the constructor, and the response is read
            // as a CustomerModel.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomer, customerAccountId);
            await objApiGenericRequest.Get<CustomerModel>();
            return objApiGenericRequest;
        }

        /// <summary>
        /// All fourteen fields are put in the map whether or not they are null, and the Id travels
        /// as a body field rather than in the path.
        /// </summary>
        public static async Task<ApiGenericRequest> Post(CustomerModel objCustomer)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomer);
            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Add(globalParam.id, objCustomer.Id);
            map.Add(globalParam.name, objCustomer.Name);
            map.Add(globalParam.email, objCustomer.Email);
            map.Add(globalParam.company, objCustomer.Company);
            map.Add(globalParam.mobilePhone, objCustomer.MobilePhone);
            map.Add(globalParam.cpfCnpj, objCustomer.CpfCnpj);
            map.Add(globalParam.phone, objCustomer.Phone);
            map.Add(globalParam.address, objCustomer.Address);
            map.Add(globalParam.addressNumber, objCustomer.AddressNumber);
            map.Add(globalParam.complement, objCustomer.Complement);
            map.Add(globalParam.province, objCustomer.Province);
            map.Add(globalParam.city, objCustomer.City);
            map.Add(globalParam.postalCode, objCustomer.PostalCode);
            map.Add(globalParam.additionalEmails, objCustomer.AdditionalEmails);
            await objApiGenericRequest.Post<CustomerModel>(map);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Search(string name, int offset, int limit)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomer);

            Dictionary<string, object> searchMap = new Dictionary<string, object>();
            // The name is added even when null or empty, so it is always part of the query
            // alongside the paging values.
            searchMap.Add(globalParam.name, name);
            searchMap.Add(globalParam.offSet, offset);
            searchMap.Add(globalParam.limit, limit);

            await objApiGenericRequest.List<CustomerModel>(searchMap);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> List(int offset, int limit)
        {
            // Delegates with an empty Map, so only offset and limit are sent.
            return await List(offset, limit, new Map());
        }

        public static async Task<ApiGenericRequest> List(int offset, int limit, Map search)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomer);

            // The map starts from the Map's non-null entries, and search itself must not be null.
            // Dictionary.Add below throws ArgumentException if those entries already hold the
            // offset or limit key, so callers must leave paging out of the Map. The ?? covers
            // GetNotNullValues returning null.
            Dictionary<string, object> searchMap = search.GetNotNullValues() ?? new Dictionary<string, object>();
            searchMap.Add(globalParam.offSet, offset);
            searchMap.Add(globalParam.limit, limit);

            await objApiGenericRequest.List<CustomerModel>(searchMap);
            return objApiGenericRequest;
        }
        /// <summary>
        /// The filter must not be null. Each filter field is sent only when set: CustomerIdentifier
        /// travels under the "name" key, PersonType as its enum member name, and HasCpfCnpj as a
        /// boxed bool.
        /// </summary>
        public static async Task<ApiGenericRequest> List(int offset, int limit, CustomerFilterDTO filter)
        {
            ApiGenericRequest request = new ApiGenericRequest(ApiUrl.apiCustomer);

            Dictionary<string, object> searchMap = new Dictionary<string, object>();
            searchMap.Add("offset", offset);
            searchMap.Add("limit", limit);
            if (!String.IsNullOrEmpty(filter.CustomerIdentifier))
            {
                searchMap.Add("name", filter.CustomerIdentifier);
            }

            if (filter.PersonType.HasValue)
            {
                searchMap.Add("personType", filter.PersonType.ToString());
            }
            if(filter.HasCpfCnpj.HasValue)
            {
                searchMap.Add("hasCpfCnpj", filter.HasCpfCnpj);
            }

            await request.List<CustomerModel>(searchMap);
            return request;
        }

        public static async Task<ApiGenericRequest> Delete(String customerAccountId, bool deletePendingPayments)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            // The id is passed to Delete rather than to the constructor, and deletePendingPayments
            // is the only map entry.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomer);

            Dictionary<string, object> map = new Dictionary<string, object>() { { globalParam.deletePendingPayments, deletePendingPayments} };

            await objApiGenericRequest.Delete(customerAccountId, map);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Restore(String customerAccountId)
        {
            // Adds "restore" after the id in the path and posts with no body; the response is read
            // as a CustomerModel.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomer, customerAccountId, "restore");
            await objApiGenericRequest.Post<CustomerModel>();
            return objApiGenericRequest;
        }
    }
}
