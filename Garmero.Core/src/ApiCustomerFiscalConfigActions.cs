/*
 * Reads and saves the account's fiscal configuration through ApiUrl.apiCustomerFiscalConfig. Get
 * takes no id, so it fetches a single configuration. Post sends the whole model as a flat map and
 * returns the request, so the caller can inspect the CustomerFiscalConfigModel response.
 */
using Garmero.Core.Managers.Segment.Trackers;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiCustomerFiscalConfigActions
    {
        public static async Task<ApiGenericRequest> Get()
        {
            // Built with no id or path segment; the response is read as CustomerFiscalConfigModel.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerFiscalConfig);
            await objApiGenericRequest.Get<CustomerFiscalConfigModel>();
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(CustomerFiscalConfigModel customerFiscalConfigModel)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerFiscalConfig);
            ApiGlobalParameters globalParam = new ApiGlobalParameters();

            // All seven settings are always sent, null values included. The map is named searchMap
            // but serves as the post body.
            System.Collections.Generic.Dictionary<string, object> searchMap = new System.Collections.Generic.Dictionary<string, object>()
                        {
                            { globalParam.estimatedTaxesType, customerFiscalConfigModel.EstimatedTaxesType},
                            { globalParam.estimatedTaxesPercentage, customerFiscalConfigModel.EstimatedTaxesPercentage},
                            { globalParam.defaultExtraObservations, customerFiscalConfigModel.DefaultExtraObservations},
                            { globalParam.includeDefaultRetainedIncomeTaxDescription, customerFiscalConfigModel.IncludeDefaultRetainedIncomeTaxDescription},
                            { globalParam.includeDefaultRetainedCsrfDescription, customerFiscalConfigModel.IncludeDefaultRetainedCsrfDescription},
                            { globalParam.includeDefaultRetainedInssDescription, customerFiscalConfigModel.IncludeDefaultRetainedInssDescription},
                            { globalParam.applyInterestValue, customerFiscalConfigModel.ApplyInterestValue},
                        };

            await objApiGenericRequest.Post<CustomerFiscalConfigModel>(searchMap);
            return objApiGenericRequest;
        }
    }
}
