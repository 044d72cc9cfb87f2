/*
 * Wraps the external onboarding endpoints. Each method builds one ApiGenericRequest and awaits a
 * single call. Some methods return the request itself, so the caller reads ResponseRequest and
 * ResponseGet. The others unpack one field of a JSON reply. The yes/no queries return bool?, where
 * null marks a failed request and can be told apart from a false answer. RevenueServiceRequest is
 * the exception: it builds its URL from ApiUrl.apiRevenueService plus the document digits and
 * sends the mobile API token.
 */
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Segment.Model;

namespace Garmero.Core
{
    public class ApiExternalOnboardingActions
    {
        public static async Task<ApiGenericRequest> RevenueServiceRequest(string cpfCnpj, string birthDate = null)
        {
            // Strips formatting before the number becomes part of the URL path, so "12.345/6" is
            // sent as "123456".
            cpfCnpj = StringUtils.RemoveAllExceptNumbers(cpfCnpj);

            ApiGlobalParameters apiGlobalParameters = new ApiGlobalParameters();
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiRevenueService + cpfCnpj);
            apiGenericRequest.TimeOut = 15000;
            // Uses the mobile API token in every case, unlike ValidateBirthDate, which uses it
            // only when no user is logged in.
            apiGenericRequest.UseMobileApiToken = true;

            // The extra data always carries the shared distinct id. The birth date is added only
            // when it passes IsNotNull, so a call with just cpfCnpj sends a single entry.
            Dict extraDataToRegisterUserFlow = new Dict();
            extraDataToRegisterUserFlow.Add(apiGlobalParameters.distinctId, AppSharedSettings.DistinctId);
            if (birthDate.IsNotNull())
            {
                extraDataToRegisterUserFlow.Add(apiGlobalParameters.birthDate, birthDate);
            }

            // The parsed CommercialInfoDTO is not read here; the caller gets it from the returned
            // request.
            await apiGenericRequest.Get<CommercialInfoDTO>(extraDataToRegisterUserFlow);

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetCustomerInfo()
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiExternalOnboarding, "getCustomerInfo");

            await apiGenericRequest.Get<ExternalOnboardingCustomerData>();

            return apiGenericRequest;
        }

        public static async Task<ApiGenericRequest> SaveCommercialInfo(ExternalOnboardingRegisterCommercialInfoRequestModel requestModel)
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiExternalOnboarding, "saveCommercialInfo");

            await apiGenericRequest.PostModel<CommercialInfoDTO>(requestModel);

            return apiGenericRequest;
        }

        public static async Task<bool?> ShouldRequestCustomerDocuments()
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiExternalOnboarding, "shouldRequestCustomerDocuments");

            await apiGenericRequest.Get<JObject>();

            // A failed request skips the parse and falls through to null.
            if (apiGenericRequest.ResponseRequest)
            {
                JObject jsonresponse = (JObject)apiGenericRequest.ResponseGet;
                return jsonresponse.GetAttribute<bool>("shouldRequestCustomerDocuments");
            }

            return null;
        }

        public static async Task<List<DocumentModel>> GetPendingCustomerDocuments()
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiExternalOnboarding, "getPendingCustomerDocuments");

            await apiGenericRequest.Get<JObject>();

            if (apiGenericRequest.ResponseRequest)
            {
                // Returns the pendingDocuments array as DocumentModel items, or null when the
                // request failed.
                return ((JObject)apiGenericRequest.ResponseGet).GetAttribute<List<DocumentModel>>("pendingDocuments");
            }

            return null;
        }

        public static async Task<bool?> IsCompleted()
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiExternalOnboarding, "isCompleted");

            await apiGenericRequest.Get<JObject>();

            if (apiGenericRequest.ResponseRequest)
            {
                JObject jsonresponse = (JObject)apiGenericRequest.ResponseGet;
                return jsonresponse.GetAttribute<bool>("isCompleted");
            }

            return null;
        }

        public static async Task<bool?> ValidateIfCpfCnpjCanBeUsed(string cpfCnpj)
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiExternalOnboarding, "validateIfCpfCnpjCanBeUsed");

            Dict parameters = new Dict();
            // The number is reduced to digits here too, matching the form RevenueServiceRequest
            // puts in its URL.
            parameters.Add("cpfCnpj", StringUtils.RemoveAllExceptNumbers(cpfCnpj));

            await apiGenericRequest.Get<JObject>(parameters);

            if (apiGenericRequest.ResponseRequest)
            {
                JObject jsonresponse = (JObject)apiGenericRequest.ResponseGet;
                return jsonresponse.GetAttribute<bool>("canCpfCnpjBeUsed");
            }

            return null;
        }

        public static async Task<bool?> ValidateBirthDate(string birthDate)
        {
            ApiGenericRequest apiGenericRequest = new ApiGenericRequest(ApiUrl.apiExternalOnboarding, "validateBirthDate");
            // Sends the mobile API token only when no user is logged in.
            apiGenericRequest.UseMobileApiToken = !SharedCurrentUser.Logged;

            Dict parameters = new Dict();
            // Parses the incoming string with GetDateFromString and rewrites it with ToApiRequest,
            // so the server gets the API date format rather than the caller's input format.
            parameters.Add("birthDate", DateFormat.ToApiRequest(DateFormat.GetDateFromString(birthDate)));

            await apiGenericRequest.Get<JObject>(parameters);

            if (apiGenericRequest.ResponseRequest)
            {
                JObject jsonresponse = (JObject)apiGenericRequest.ResponseGet;
                return jsonresponse.GetAttribute<bool>("isValidBirthDate");
            }

            return null;
        }
    }
}
