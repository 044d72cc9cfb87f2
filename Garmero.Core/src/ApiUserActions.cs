/*
 * Carries the user-account calls: password changes, sign-in and sign-up by credentials, Facebook
 * or Google, MFA authorization, logout, device token and IMEI reporting, module permissions and
 * startup A/B tests. Each method builds a fresh ApiGenericRequest and hands it back after the call
 * so callers read the outcome from it. Passwords are encrypted through CryptographyUtils before
 * they leave the method, and device details come from AppSharedSettings and
 * ServiceLocator.PhoneUtils. Some calls set UseMobileApiToken, and the Facebook login wraps a
 * request built by GarmeroRequest instead. ChangePassword stores the returned API key, and only
 * RefreshMobileToken can return null in place of a request.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic; using System.Linq;
using System.Threading.Tasks;
using Garmero.Core.Managers;
using Newtonsoft.Json.Linq;

namespace Garmero.Core
{
	public static class ApiUserActions
	{
		public static async Task<ApiGenericRequest> ChangePassword(string currentPassword, string newPassword, string newPasswordConfirm)
		{
			var globalParameters = new ApiGlobalParameters();

            var request = new ApiGenericRequest(ApiUrl.apiUser + "changePassword");

			var parameters = new Dictionary<string, object>();

			// The confirmation is encrypted like the other two; no local check is made that it
			// matches the new password.
			parameters.Add(globalParameters.currentPassword, CryptographyUtils.EncryptPassword(currentPassword));
			parameters.Add(globalParameters.newPassword, CryptographyUtils.EncryptPassword(newPassword));
			parameters.Add(globalParameters.newPasswordConfirm, CryptographyUtils.EncryptPassword(newPasswordConfirm));

			await request.Post<ChangePasswordModel>(parameters);

			// On success the API key from the response goes to UserSharedSettings.SetUserApiKey;
			// if GetResponse fails, nothing is stored.
			if (request.GetResponse(out ChangePasswordModel response))
				UserSharedSettings.SetUserApiKey(response.ApiKey);

			return request;
		}

        public static async Task<ApiGenericRequest> SavePasswordForUserWithThirdPartyIntegration(string password, string passwordConfirm)
        {
            // Passes the action as a separate URL segment and uses literal key names in place of
            // ApiGlobalParameters.
            var request = new ApiGenericRequest(ApiUrl.apiUser, "savePasswordForUserWithThirdPartyIntegration");

            var parameters = new Dictionary<string, object>();

            parameters.Add("password", CryptographyUtils.EncryptPassword(password));
            parameters.Add("passwordConfirm", CryptographyUtils.EncryptPassword(passwordConfirm));

            await request.Post<SuccessModel>(parameters);

            return request;
        }

        public static async Task<ApiGenericRequest> ForgotPassword(string email)
		{
			var request = new ApiGenericRequest(ApiUrl.apiUser + "forgotPassword");

            request.UseMobileApiToken = true;

            // The body is a typed DTO sent through PostModel rather than a parameter dictionary.
            var postModel = new ForgotPasswordRequestDTO
            {
                Email = email
            };

            await request.PostModel<SuccessModel>(postModel);

			return request;
		}

		public static async Task<ApiGenericRequest> Login(string username, string password)
		{
            var request = new ApiGenericRequest(ApiUrl.apiUser + "show");

            request.UseMobileApiToken = true;

            // The body carries the encrypted password with the Firebase token and the device
            // model, both read when the call is made.
            var postModel = new LoginRequestDTO
            {
                Username = username,
                Password = CryptographyUtils.EncryptPassword(password),
                MobileToken = AppSharedSettings.FirebaseToken,
                DeviceModelName = ServiceLocator.PhoneUtils.GetDeviceModel()
            };

            await request.PostModel<LoginRegisterModel>(postModel);

			return request;
		}

		public static async Task<ApiGenericRequest> Register(string username, string password)
		{
			var globalParameters = new ApiGlobalParameters();

            var request = new ApiGenericRequest(ApiUrl.apiUser + "save");

            request.UseMobileApiToken = true;

            // The username is sent under the email key, and signedUpThrough takes App.Platform.
            var parameters = new Dictionary<string, object>
			{
				{ globalParameters.email, username },
				{ globalParameters.password, CryptographyUtils.EncryptPassword(password) },
				{ globalParameters.signedUpThrough, App.Platform },
				{ globalParameters.mobileToken, AppSharedSettings.FirebaseToken },
                { globalParameters.distinctId, AppSharedSettings.DistinctId },
                { "deviceModelName", ServiceLocator.PhoneUtils.GetDeviceModel() }
            };

			await request.Post<LoginRegisterModel>(parameters);

			return request;
		}

		public static async Task<ApiGenericRequest> LoginWithFacebook(string accessToken, string email = null)
		{
			var globalParameters = new ApiGlobalParameters();

			var parameters = new Dictionary<string, object>
			{
				{ globalParameters.accessToken, accessToken },
				{ globalParameters.mobileToken, AppSharedSettings.FirebaseToken },
                { globalParameters.distinctId, AppSharedSettings.DistinctId },
                { "deviceModelName", ServiceLocator.PhoneUtils.GetDeviceModel() }
            };

			// The manually entered email is added only when one is given; the default null leaves
			// the key out.
			if (email != null)
				parameters.Add(globalParameters.mobileFacebookEmailInformedManually, email);

			// The request is built with its parameters already attached, so Post is called below
			// with no arguments.
			var authRequest = GarmeroRequest.CreateFacebookRequest(ApiUrl.apiFacebookJsonAuth, parameters);

			var request = new ApiGenericRequest(authRequest);

			await request.Post<LoginRegisterModel>();

			return request;
		}

        public static async Task<ApiGenericRequest> LoginWithGoogle(string idToken, string email)
        {
            var globalParameters = new ApiGlobalParameters();

            var request = new ApiGenericRequest(ApiUrl.apiUser + "authenticateWithGoogle");

            request.UseMobileApiToken = true;

            var parameters = new Dictionary<string, object>
            {
                { globalParameters.idToken, idToken },
                { globalParameters.email, email },
                { globalParameters.signedUpThrough, App.Platform },
                { globalParameters.mobileToken, AppSharedSettings.FirebaseToken },
                { globalParameters.distinctId, AppSharedSettings.DistinctId },
                { "deviceModelName", ServiceLocator.PhoneUtils.GetDeviceModel() }
            };

            await request.Post<LoginRegisterModel>(parameters);

            return request;
        }

        public static async Task<ApiGenericRequest> GetModules()
		{
			var request = new ApiGenericRequest(ApiUrl.apiUser + "getModulePermission");

			await request.Get<ModuleModel>();

			return request;
		}

		public static async Task<ApiGenericRequest> Logout()
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiUser + "logout");

			var parameters = new Dictionary<string, object>();

			var mobileToken = AppSharedSettings.FirebaseToken;

			// A null or empty token is left out instead of being sent blank; the logout is posted
			// either way.
			if (!string.IsNullOrEmpty(mobileToken))
				parameters.Add(globalParameters.mobileToken, mobileToken);

			await request.Post(parameters);

			return request;
		}

		public static async Task<ApiGenericRequest> RefreshMobileToken()
		{
			try
			{
				var mobileToken = AppSharedSettings.FirebaseToken;

				// Returns null, not a request, when no user is logged in or there is no token, so
				// callers must check for null.
				if (!SharedCurrentUser.Logged || !ObjectUtils.IsNotNull(mobileToken))
					return null;

				var globalParameters = new ApiGlobalParameters();

				var request = new ApiGenericRequest(ApiUrl.apiUserMobileDevice);

				var parameters = new Dictionary<string, object>
				{
					{ globalParameters.token, mobileToken }
				};

				await request.Post(parameters);

				return request;
			}
			catch(Exception objException)
			{
				// Any exception is reported and swallowed; the caller gets null, the same as in
				// the not-logged-in case.
				MobileAlertManager.Alert(objException, "ApiUserActions.RefreshMobileToken()");

				return null;
			}
		}

		public static async Task<ApiGenericRequest> GetInicialitationAbTests(string distinctId)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiUser + "getMobileInicializationAbTests");

            request.UseMobileApiToken = true;

			var parameters = new Dictionary<string, object>
			{
				{ globalParameters.distinctId, distinctId },
			};

			// The response is kept as a raw JObject, not mapped to a model.
			await request.Get<JObject>(parameters);

			return request;
		}

		public static async Task<ApiGenericRequest> ValidateEmailInUse(string email)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiUser + "validateEmailInUse");

			request.UseMobileApiToken = true;

			await request.Post<SuccessModel>(CollectionUtils.CreateDict(globalParameters.email, email));

			return request;
		}

        public static async Task<ApiGenericRequest> SaveCustomerImei()
        {
            var request = new ApiGenericRequest(ApiUrl.apiUser + "saveCustomerImei");

            // Every id from GetDeviceIds goes into one imeiList attribute; the untyped Post is
            // used, as in Logout and RefreshMobileToken.
            var jsonObject = new JsonObject("imeiList", ServiceLocator.PhoneUtils.GetDeviceIds());

            await request.Post(jsonObject);

            return request;
        }

        public static async Task<ApiGenericRequest> AuthorizeMfa(string id, string code)
        {
            var request = new ApiGenericRequest(ApiUrl.apiUserV3, "authorizeMfa");

            request.UseMobileApiToken = true;

            // The body is a Segment.Model.Dict with literal id and code keys.
            var parameters = new Segment.Model.Dict();

            parameters.Add("id", id);
            parameters.Add("code", code);

            await request.Post<LoginRegisterModel>(parameters);

            // Only for the code_and_id_mandatory failure, the server message is replaced with a
            // fixed generic one and an alert records the IsNull results for id and code; other
            // errors pass through unchanged.
            if (!request.ResponseRequest && request.ErrorCode == "code_and_id_mandatory")
            {
                request.ErrorMessage = "Ocorreu um erro não esperado";

                MobileAlertManager.Alert("ApiUserActions.AuthorizeMfa", $"id {ObjectUtils.IsNull(id)} - code {ObjectUtils.IsNull(code)}");
            }

            return request;
        }
    }
}
