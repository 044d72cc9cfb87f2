// Stands in for Google Play services' location settings (Android.Gms.Location). A settings check
// succeeds when the device has a location (Xamarin.Essentials.Geolocation.DeviceLocation, the
// start's --location) and otherwise fails with "settings change unavailable".
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Gms.Tasks;

namespace Android.Gms.Location
{
    public sealed class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;

        private LocationRequest()
        {
        }

        public int Priority { get; private set; }

        public static LocationRequest Create() => new LocationRequest();

        public LocationRequest SetPriority(int priority)
        {
            Priority = priority;
            return this;
        }
    }

    public sealed class LocationSettingsRequest : Java.Lang.Object
    {
        private LocationSettingsRequest(System.Collections.Generic.List<LocationRequest> requests, bool alwaysShow)
        {
            Requests = requests;
            AlwaysShow = alwaysShow;
        }

        public System.Collections.Generic.IList<LocationRequest> Requests { get; }

        public bool AlwaysShow { get; }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly System.Collections.Generic.List<LocationRequest> requests = new System.Collections.Generic.List<LocationRequest>();
            private bool alwaysShow;

            public Builder AddLocationRequest(LocationRequest request)
            {
                requests.Add(request);
                return this;
            }

            public Builder SetAlwaysShow(bool show)
            {
                alwaysShow = show;
                return this;
            }

            public LocationSettingsRequest Build() => new LocationSettingsRequest(requests, alwaysShow);
        }
    }

    public static class LocationServices
    {
        public static SettingsClient GetSettingsClient(Context context) => new SettingsClient();
    }

    public sealed class SettingsClient : Java.Lang.Object
    {
        private const int SettingsChangeUnavailable = 8502;

        internal SettingsClient()
        {
        }

        public Task CheckLocationSettings(LocationSettingsRequest locationSettingsRequest)
        {
            // The request is not read, and a success carries no response object. A missing
            // location always fails with a plain ApiException of 8502, never with a resolvable
            // one, so the app is never offered the location settings dialog.
            return Xamarin.Essentials.Geolocation.DeviceLocation != null
                ? DoneTask.FromResult(null)
                : DoneTask.FromException(new ApiException(SettingsChangeUnavailable));
        }
    }
}
