/*
 * Looks up cities at ApiUrl.apiCity, either one by id or a list filtered by name, with both
 * replies typed as CityModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiCityActions
    {
        public static async Task<ApiGenericRequest> Get(string cityId)
        {
            var parameters = new ApiGlobalParameters();
            // Both methods use a constructor overload that takes false as a second argument. No
            // other file here calls that overload.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCity, false);

            var getDictionary = new Dictionary<string, object> { { parameters.id, cityId } };

            await objApiGenericRequest.Get<CityModel>(getDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> List(string cityName)
        {
            var parameters = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCity, false);

            // The name is added as given, so a null cityName is sent as a null value under the
            // name key.
            var getDictionary = new Dictionary<string, object> { { parameters.name, cityName } };

            await objApiGenericRequest.List<CityModel>(getDictionary);

            return objApiGenericRequest;
        }
    }
}
