/*
 * Looks up a registration record for cpfCnpj: the digits kept from the input are appended to the
 * revenue-service URL and a GET is issued. The request, carrying the outcome, is returned.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;

namespace Garmero.Core
{
	public static class ApiRevenueService
	{
		public static async Task<ApiGenericRequest> Get(string cpfCnpj)
		{
			return await Get(cpfCnpj, null);
		}

		public static async Task<ApiGenericRequest> Get(string cpfCnpj, string birthDate)
		{
			cpfCnpj = StringUtils.RemoveAllExceptNumbers(cpfCnpj);

			var globalParameters = new ApiGlobalParameters();

			var request = new ApiGenericRequest(ApiUrl.apiRevenueService + cpfCnpj) { TimeOut = 60000, SecureAwait = true };

			// A null birthDate sends the GET with no parameters; any other value, even empty, is
			// sent under the birthDate key.
			if (birthDate != null)
			{
				var parameters = new Dictionary<string, object> { { globalParameters.birthDate, birthDate } };

				await request.Get<RevenueRegisterServiceDTO>(parameters);
			}
			else
			{
				await request.Get<RevenueRegisterServiceDTO>();
			}

			return request;
		}
	}
}
