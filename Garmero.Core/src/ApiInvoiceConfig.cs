/*
 * Reads and saves the invoice appearance settings at ApiUrl.apiInvoiceConfig. Get returns the
 * request holding an InvoiceConfigModel. Post wraps each setting in a RequestTypeAndValue, so
 * plain values and the logo file travel in one request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiInvoiceConfig
    {
        public static async Task<ApiGenericRequest> Get()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiInvoiceConfig);

            await objApiGenericRequest.Get<InvoiceConfigModel>();

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(InvoiceConfigModel invoiceConfig)
        {
            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();

            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiInvoiceConfig);

            // Each entry is tagged PARAMETER or FILE; only the logo is FILE, with LogoUrl as its
            // value.
            Dictionary<string, RequestTypeAndValue> dicRequestPost = new Dictionary<string, RequestTypeAndValue>();
            dicRequestPost.Add(apiGlobalParameters.primaryColor, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, invoiceConfig.PrimaryColor));
            dicRequestPost.Add(apiGlobalParameters.secondaryColor, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, invoiceConfig.SecondaryColor));
            dicRequestPost.Add(apiGlobalParameters.customerInfoFontColor, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, invoiceConfig.CustomerInfoFontColor));
            // The bool is sent as text from ToString, so true becomes "True" and false becomes
            // "False".
            dicRequestPost.Add(apiGlobalParameters.providerInfoOnTop, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, invoiceConfig.ProviderInfoOnTop.ToString()));
            dicRequestPost.Add(apiGlobalParameters.logoFile, new RequestTypeAndValue(ValueTypeEnum.FILE, invoiceConfig.LogoUrl));

            await objApiGenericRequest.Post<InvoiceConfigModel>(dicRequestPost);

            return objApiGenericRequest;
        }
    }
}
