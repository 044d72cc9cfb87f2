/*
 * Account-level server calls: rating feedback, account and configuration reads, reading and saving
 * commercial info, account disabling and the customer acquisition channel. Each method creates a
 * fresh ApiGenericRequest, awaits one GET or POST and returns it so callers can inspect the
 * outcome. GetCommercialInfo and SaveCommercialInfo also update the shared
 * UserSharedSettings.CommercialInfo cache after a successful call, and later readers of that
 * setting depend on it. ValidateIfAccountCanBeDisabled is a read that callers can make before
 * DisableAccount, but nothing here enforces that order.
 */
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Garmero.Core.Models.CriticalAction.Authorization;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiAccountActions
    {
        public static async Task<ApiGenericRequest> SendEmailWithRatingAndObservations(int rating, string observations)
        {
            var objGlobal = new ApiGlobalParameters();

            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccount + "notifyGarmeroTeamAboutAndroidAppRatingOrRelevantObservations");

            // Rating and the free-text observations are sent as given, with no checks here.
            var objParametroRequest = new System.Collections.Generic.Dictionary<string, object>
            {
                { objGlobal.rating, rating },
                { objGlobal.observations, observations }
            };

            await objApiGenericRequest.Post(objParametroRequest);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetAccountInfo()
        {
            // This reads from the my-account endpoint but parses the response as
            // CommercialInfoDTO, the same model GetCommercialInfo uses.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiMyAccount);
            await objApiGenericRequest.Get<CommercialInfoDTO>();
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetConfig()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccount + "getAccountConfig");
            await objApiGenericRequest.Get<AccountConfigModel>();

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetCommercialInfo()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccountv3 + "getCommercialInfo");
            await objApiGenericRequest.Get<CommercialInfoDTO>();

            // The result is cached only when it parsed and its status is APPROVED. Any other
            // status, or a failed call, leaves the previously cached CommercialInfo untouched, so
            // this path never caches a record in another status.
            if (objApiGenericRequest.GetResponse<CommercialInfoDTO>(out CommercialInfoDTO commercialInfo) && commercialInfo.CommercialInfoStatus == Garmero.Core.Models.AccountConfiguration.Information.Commercial.Enums.CommercialInfoStatus.APPROVED)
            {
                UserSharedSettings.CommercialInfo = commercialInfo;
            }

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> SaveCommercialInfo(CommercialInfoDTO commercialDTO)
        {
            var objGlobal = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccountv3 + "saveProviderInfo");

            var objParametroRequest = new JsonObject();

            // The body is a JsonObject built field by field. Which fields appear depends on the
            // person type, so the same DTO can produce different payloads.
            objParametroRequest.AddAttribute(objGlobal.personType, commercialDTO.PersonType);

            // Company type is sent only when PersonTypeEnum is JURIDICA.
            if (commercialDTO.PersonTypeEnum == PersonTypeEnum.JURIDICA)
            {
                objParametroRequest.AddAttribute(objGlobal.companyType, commercialDTO.CompanyType);
            }

            objParametroRequest.AddAttribute(objGlobal.name, commercialDTO.Name);
            objParametroRequest.AddAttribute(objGlobal.company, commercialDTO.Company);
            objParametroRequest.AddAttribute(objGlobal.cpfCnpj, commercialDTO.CpfCnpj);

            // Birth date is sent only for FISICA. The DTO holds it as a string, so it is parsed
            // into a date and reformatted to the API date format before sending.
            if (commercialDTO.PersonTypeEnum == PersonTypeEnum.FISICA)
            {
                objParametroRequest.AddAttribute(objGlobal.birthDate, DateFormat.ToApiRequest(DateFormat.GetDateFromString(commercialDTO.BirthDate)));
            }

            objParametroRequest.AddAttribute(objGlobal.email, commercialDTO.Email);
            objParametroRequest.AddAttribute(objGlobal.phone, commercialDTO.Phone);
            objParametroRequest.AddAttribute(objGlobal.mobilePhone, commercialDTO.MobilePhone);
            objParametroRequest.AddAttribute(objGlobal.postalCode, commercialDTO.PostalCode);
            objParametroRequest.AddAttribute(objGlobal.address, commercialDTO.Address);
            objParametroRequest.AddAttribute(objGlobal.addressNumber, commercialDTO.AddressNumber);
            objParametroRequest.AddAttribute(objGlobal.complement, commercialDTO.Complement);
            objParametroRequest.AddAttribute(objGlobal.province, commercialDTO.Province);
            objParametroRequest.AddAttribute(objGlobal.city, commercialDTO.City);

            // A selected BusinessActivity takes precedence, and its Id and
            // BusinessActivityDescription are sent. Only when it is null is the free-text
            // CommercialActivityDescription sent, under the commercialActivity key. If both are
            // null, no activity field is sent.
            if (ObjectUtils.IsNotNull(commercialDTO.BusinessActivity))
            {
                objParametroRequest.AddAttribute(objGlobal.businessActivityId, commercialDTO.BusinessActivity.Id);
                objParametroRequest.AddAttribute(objGlobal.businessActivityDescription, commercialDTO.BusinessActivityDescription);
            }
            else if (ObjectUtils.IsNotNull(commercialDTO.CommercialActivityDescription))
            {
                objParametroRequest.AddAttribute(objGlobal.commercialActivity, commercialDTO.CommercialActivityDescription);
            }

            await objApiGenericRequest.Post<CommercialInfoDTO>(objParametroRequest);

            // On success the DTO returned by the server replaces the cached CommercialInfo
            // whatever its status, unlike GetCommercialInfo, which caches only APPROVED records.
            // If the response is not a CommercialInfoDTO, the cache stays as it was.
            if (objApiGenericRequest.ResponseRequest)
            {
                if (objApiGenericRequest.ResponsePost is CommercialInfoDTO newCommercialDTO)
                {
                    UserSharedSettings.CommercialInfo = newCommercialDTO;
                }
            }

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> ValidateIfAccountCanBeDisabled()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccountv3 + "validateIfAccountCanBeDisabled");
            await objApiGenericRequest.Get<DeleteAccountRequestedActionsModel>();
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> DisableAccount(string excludeReason)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccountv3 + "disableAccount");

            // A null or empty reason is left out, so the body may be an empty dictionary. The
            // response is read as a CriticalActionModel.
            var objParametroRequest = new Segment.Model.Dict();

            if (!StringUtils.IsNullOrEmpty(excludeReason))
            {
                objParametroRequest.Add("excludeReason", excludeReason);
            }

            await objApiGenericRequest.Post<CriticalActionModel>(objParametroRequest);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> SaveAcquisitionChannel(AcquisitionChannelOption acquisitionChannelOption, string otherChannelOptionDescription)
        {
            var objGlobal = new ApiGlobalParameters();
            var apiGenericRequest = new ApiGenericRequest(ApiUrl.apiAccountv3, "saveCustomerAcquisitionChannel");

            var objParametroRequest = new Segment.Model.Dict();
            objParametroRequest.Add(objGlobal.acquisitionChannelOption, acquisitionChannelOption);

            // The extra description is sent only when it is non-empty. The chosen option is always
            // sent.
            if (!StringUtils.IsNullOrEmpty(otherChannelOptionDescription))
            {
                objParametroRequest.Add(objGlobal.otherChannelOptionDescription, otherChannelOptionDescription);
            }

            await apiGenericRequest.Post<SuccessModel>(objParametroRequest);

            return apiGenericRequest;
        }
    }
}
