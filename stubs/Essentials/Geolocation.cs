// Stands in for Xamarin.Essentials.Geolocation: the device's own provider answers the place the
// device is set to (DeviceLocation, the start's --location), timestamped now; with none set the
// device has no location and every request answers null.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Default,
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }

    public class Location
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double? Accuracy { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public bool IsFromMockProvider { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The device's setting: where it is (latitude, longitude), or null when it has no location.</summary>
        public static (double Latitude, double Longitude)? DeviceLocation { get; set; }

        public static Task<Location> GetLastKnownLocationAsync()
        {
            return Task.FromResult(Fix());
        }

        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            return Task.FromResult(Fix());
        }

        private static Location Fix()
        {
            var place = DeviceLocation;
            return place == null ? null : new Location { Latitude = place.Value.Latitude, Longitude = place.Value.Longitude, Timestamp = DateTimeOffset.Now };
        }
    }
}
