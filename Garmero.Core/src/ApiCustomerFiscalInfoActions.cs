/*
 * Handles the account's fiscal information: checking whether fiscal use is allowed, fetching
 * municipal options, and reading or saving the fiscal info itself. Each method builds an
 * ApiGenericRequest on ApiUrl.apiCustomerFiscalInfo, awaits it and returns it for the caller to
 * inspect. Post reads MunicipalOptions from the model being saved, so that property must be filled
 * before saving. On success, Post reports the save to SegmentInvoiceTracker.
 */
using Garmero.Core.Managers.Segment.Trackers;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiCustomerFiscalInfoActions
    {
        public static async Task<ApiGenericRequest> ValidateFiscalUse()
        {
            // Appends "validateFiscalUse" to the path and reads the answer as
            // CustomerFiscalValidationModel.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerFiscalInfo, "validateFiscalUse");
            await objApiGenericRequest.Get<CustomerFiscalValidationModel>();
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetMunicipalOptions()
        {
            // Appends "municipalOptions" to the path and reads the answer as
            // MunicipalFiscalOptionsModel.
            ApiGenericRequest request = new ApiGenericRequest(ApiUrl.apiCustomerFiscalInfo, "municipalOptions");
            await request.Get<MunicipalFiscalOptionsModel>();
            return request;
        }

        public static async Task<ApiGenericRequest> Get()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerFiscalInfo);
            await objApiGenericRequest.Get<CustomerFiscalInfoModel>();
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(CustomerFiscalInfoModel customerFiscalInfoModel)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerFiscalInfo);
            ApiGlobalParameters globalParam = new ApiGlobalParameters();

            // Each entry pairs a value with a ValueTypeEnum. The certificate below is the only
            // entry tagged FILE, carrying a file path instead of text. Non-string fields are
            // converted with ToString here, so the whole body is sent as text parameters.
            var searchMap = new System.Collections.Generic.Dictionary<string, RequestTypeAndValue>()
                        {
                            { globalParam.rpsSerie, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.RpsSerie)},
                            { globalParam.rpsNumber, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.RpsNumber.ToString())},
                            { globalParam.loteNumber, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.LoteNumber.ToString())},
                            { globalParam.email, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.Email)},
                            { globalParam.cnae, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.Cnae)},
                            { globalParam.simplesNacional, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.SimplesNacional.ToString())},
                            { globalParam.culturalProjectsPromoter, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.CulturalProjectsPromoter.ToString())},
                            { globalParam.username, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.Username)},
                        };
            // Exactly one inscription is sent: the state inscription when
            // IsStateInscriptionEnabled is true, otherwise the municipal one.
            if (customerFiscalInfoModel.IsStateInscriptionEnabled)
            {
                searchMap.Add(globalParam.stateInscription, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.StateInscription));
            }
            else
            {
                searchMap.Add(globalParam.municipalInscription, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.MunicipalInscription));
            }

            // MunicipalOptions must be non-null here. The service list item is sent only when
            // those options report UsesServiceListItem.
            if (customerFiscalInfoModel.MunicipalOptions.UsesServiceListItem)
            {
                searchMap.Add(globalParam.serviceListItem, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.ServiceListItem));
            }

            // The special tax regime is left out entirely when it is null or empty.
            if (!string.IsNullOrEmpty(customerFiscalInfoModel.SpecialTaxRegime))
            {
                searchMap.Add(globalParam.specialTaxRegime, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.SpecialTaxRegime.ToString()));
            }
            
            // Password, access token, certificate file and certificate password are optional. Each
            // is added only when its IsNullOrEmpty check is false, so an empty one is left out of
            // the request rather than sent blank. The access token goes under the accessToken2
            // key.
            if (!customerFiscalInfoModel.UserPassword.IsNullOrEmpty())
            {
                searchMap.Add(globalParam.password, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.UserPassword));
            }

            if (!customerFiscalInfoModel.AccessToken.IsNullOrEmpty())
            {
                searchMap.Add(globalParam.accessToken2, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.AccessToken));
            }

            if (!customerFiscalInfoModel.CertificateFilePath.IsNullOrEmpty())
            {
                searchMap.Add(globalParam.certificateFile, new RequestTypeAndValue(ValueTypeEnum.FILE, customerFiscalInfoModel.CertificateFilePath));
            }

            if (!customerFiscalInfoModel.CertificatePassword.IsNullOrEmpty())
            {
                searchMap.Add(globalParam.certificatePassword, new RequestTypeAndValue(ValueTypeEnum.PARAMETER, customerFiscalInfoModel.CertificatePassword));
            }

            await objApiGenericRequest.Post<CustomerFiscalInfoModel>(searchMap);

            // On success, this copies the submitted model's MunicipalOptions onto the cast
            // response, then passes the cast response to SegmentInvoiceTracker.FiscalInfoSaved. On
            // failure neither step runs and the request is returned as is.
            if (objApiGenericRequest.ResponseRequest)
            {
                objApiGenericRequest.ResponsePost.Cast<CustomerFiscalInfoModel>().MunicipalOptions = customerFiscalInfoModel.MunicipalOptions;
                SegmentInvoiceTracker.FiscalInfoSaved(objApiGenericRequest.ResponsePost.Cast<CustomerFiscalInfoModel>());
            }

            return objApiGenericRequest;
        }
    }
}
