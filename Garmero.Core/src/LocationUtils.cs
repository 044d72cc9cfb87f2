/*
 * Serializes a Xamarin.Essentials location to a JSON object holding latitude, longitude and
 * accuracy. A location counts as valid only when it is present and not reported as coming from a
 * mock provider.
 */
using Xamarin.Essentials;

namespace Garmero.Core
{
    public static class LocationUtils
    {
        public static string ToJson(this Location position)
        {
            JsonObject json = new JsonObject();
            json.AddAttribute("latitude", position.Latitude);
            json.AddAttribute("longitude", position.Longitude);
            json.AddAttribute("accuracy", position.Accuracy);
            return json.Build();
        }

        public static bool IsValid(this Location position)
        {
            return position.IsNotNull() && !position.IsFromMockProvider;
        }
    }
}
