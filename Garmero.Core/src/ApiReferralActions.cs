using System.Collections.Generic;
using System.Threading.Tasks;

//CORE

namespace Garmero.Core
{
    /// <summary>
    /// Drives the referral invitations. Each endpoint name is appended to the apiReferralV3 base,
    /// and each method builds and returns its own request. The name/phone/email Invite packs one
    /// contact into the list form and delegates to the list overload, which posts it under
    /// invitationsListMap. The other calls invite customer accounts, resend one invitation, or page
    /// through already-invited and invitable contacts.
    /// </summary>
    public static class ApiReferralActions
    {
        public static async Task<ApiGenericRequest> InviteAll()
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReferralV3 + "inviteAllCustomerAccounts");

			await objApiGenericRequest.Post<SuccessModel>();

			return objApiGenericRequest;
        }

        /// <summary>
        /// Wraps the list under invitationsListMap and raises the timeout to 60000 before posting.
        /// </summary>
        public static async Task<ApiGenericRequest> Invite(List<Dictionary<string,object>> data)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReferralV3 + "inviteFriends");

            var objJsonObject = new JsonObject("invitationsListMap", data);

            objApiGenericRequest.TimeOut = 60000;

            await objApiGenericRequest.Post<ReferralModel>(objJsonObject);

            return objApiGenericRequest;
        }

		/// <summary>
		/// The name is always included; email and phone are added only when non-empty. The single
		/// contact then becomes a one-item list passed to the list overload.
		/// </summary>
		public static async Task<ApiGenericRequest> Invite(string name, string phone, string email)
		{
            var values = new Map();
            values.Add("name", name);

            if (!string.IsNullOrEmpty(email))
                values.Add("email", email);

            if (!string.IsNullOrEmpty(phone))
                values.Add("phone", phone);

			var parameters = new List<Dictionary<string, object>>();

            parameters.Add(values.GetValues());
            
			return await Invite(parameters);
		}

		/// <summary>
		/// Sends the account ids under customersAccountList with the untyped Post, so no response
		/// model is named.
		/// </summary>
		public static async Task<ApiGenericRequest> Invite(List<long> ids)
        {
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReferralV3 + "inviteCustomerAccounts");

            var objJsonObject = new JsonObject("customersAccountList", ids);

            await objApiGenericRequest.Post(objJsonObject);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> InviteAgain(int referralId)
        {
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReferralV3 + "inviteAgain");

            var dictionary = new Dictionary<string, object>
            {
                { ApiGlobalParameters.id, referralId }
            };

            await objApiGenericRequest.Post<ReferralModel>(dictionary);

            return objApiGenericRequest;
        }

        /// <summary>
        /// A limit of -1 sends no paging keys at all, and offset is then ignored. For example, (-1,
        /// 20) sends an empty dictionary, while (10, 20) sends limit 10 and offset 20.
        /// </summary>
        public static async Task<ApiGenericRequest> GetAlreadyInvitedList(int limit, int offset)
        {
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReferralV3 + "listAlreadyInvited");

            var dictionary = new Dictionary<string, object>();
            
            if (limit != -1)
            {
                dictionary.Add(ApiGlobalParameters.limit, limit);
                dictionary.Add(ApiGlobalParameters.offSet, offset);
            }

            await objApiGenericRequest.List<ReferralModel>(dictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetCanBeInvitedList()
        {
            var ApiGlobalParameters = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiReferralV3 + "listCanBeInvited");

            var dictionary = new Dictionary<string, object>();

            // Uses Global.pageSize as the limit and sends no offset.
            dictionary.Add(ApiGlobalParameters.limit, Global.pageSize);

            await objApiGenericRequest.List<ReferralModel>(dictionary);

            return objApiGenericRequest;
        }
    }
}
