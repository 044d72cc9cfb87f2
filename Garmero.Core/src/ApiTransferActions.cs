/*
 * Issues the transfer calls against the transfer endpoint, covering lookup, a value summary,
 * creation, paging and cancellation. Each static method builds its own ApiGenericRequest, awaits a
 * single call and returns the request, so the result or error is read from it by the caller.
 * Nothing is kept between calls, and the bank account model is only read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;

namespace Garmero.Core
{
	public class ApiTransferActions
	{
		public static async Task<ApiGenericRequest> Get(string id)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiTransfer);

			var parameters = new Dictionary<string, object> { { globalParameters.id, id } };

			await request.Get<TransferModel>(parameters);

			return request;
		}

		public static async Task<ApiGenericRequest> GetSummary(decimal value, string bankAccountInfoId)
		{
			var globalParameters = new ApiGlobalParameters();

			// The summary is a GET that takes the same value and bank account id that Post sends.
			var request = new ApiGenericRequest(ApiUrl.apiTransfer + "getSummary");

			var parameters = new Dictionary<string, object>
			{
				{ globalParameters.value, value },
				{ globalParameters.bankAccountInfoId, bankAccountInfoId }
			};

			await request.Get<TransferSummaryModel>(parameters);

			return request;
		}

		public static async Task<ApiGenericRequest> Post(decimal value, BankAccountInfoModel bankAccountInfo)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiTransfer);
			
			var parameters = new Dictionary<string, object>
			{
				{ globalParameters.value, value },
				{ globalParameters.bankAccountInfoId, bankAccountInfo.BankAccountInfoId }
			};

			// The contact fields are added only when the account asks for third-party
			// notification; otherwise none of them, not even a false flag, appear in the request.
			if (bankAccountInfo.NotifyThirdPartyOnConfirmation)
			{
				parameters.Add(globalParameters.notifyThirdPartyOnConfirmation, true);
				parameters.Add(globalParameters.responsibleName, bankAccountInfo.ResponsibleName);
				parameters.Add(globalParameters.responsiblePhone, bankAccountInfo.ResponsiblePhone);
				parameters.Add(globalParameters.responsibleEmail, StringUtils.ReturnNullCaseEmpty(bankAccountInfo.ResponsibleEmail));
				// The message has emoji and symbols removed before passing through
				// ReturnNullCaseEmpty, the same wrapper the email uses; name and phone are sent as
				// they are.
				parameters.Add(globalParameters.message, StringUtils.ReturnNullCaseEmpty(StringUtils.RemoveEmojiAndSymbolFromString(bankAccountInfo.ResponsibleMessage)));
			}
			
			await request.Post<TransferModel>(parameters);

			return request;
		}

		public static async Task<ApiGenericRequest> List(int count, int limit)
		{
			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiTransfer);

			// The count argument is sent as the offset.
			var parameters = new Dictionary<string, object> {
				{ globalParameters.offSet, count }, 
				{ globalParameters.limit, limit } 
			};

			await request.List<TransferModel>(parameters);

			return request;
		}
		
		public static async Task<ApiGenericRequest> Cancel(string id)
		{
			var globalParameters = new ApiGlobalParameters();

			// Posts to the id's cancel path and repeats the id in the body.
			var request = new ApiGenericRequest(ApiUrl.apiTransfer, id, "cancel");

			await request.Post<TransferModel>(new Dictionary<string, object> { { globalParameters.id, id } });

			return request;
		}
	}
}
