/*
 * Uploads a file by posting the given url as a FILE-typed value under the file key; the response
 * is read as GarmeroFileModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
	public static class ApiTemporaryFile
	{
		public static async Task<ApiGenericRequest> Post(string url)
		{
			var request = new ApiGenericRequest(ApiUrl.apiTemporaryFile);

			var parameters = new Dictionary<string, RequestTypeAndValue>
			{
				{ "file", new RequestTypeAndValue(ValueTypeEnum.FILE, url) }
			};

			await request.Post<GarmeroFileModel>(parameters);

			return request;
		}
	}
}
