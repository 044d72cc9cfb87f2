// Stands in for Mono.Android's Android.Locations: a location manager whose one provider, GPS,
// exists and is on when the device has a location (Xamarin.Essentials.Geolocation.DeviceLocation,
// the start's --location); otherwise it has no providers. Listeners are kept and never called.
using System.Collections.Generic;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
    }

    public class LocationProvider : Java.Lang.Object
    {
        public LocationProvider(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        private readonly List<ILocationListener> mListeners = new List<ILocationListener>();

        public IReadOnlyList<ILocationListener> Listeners => mListeners;

        /// <summary>Only GPS exists, and only on a device that has a location.</summary>
        public virtual LocationProvider GetProvider(string name) => IsProviderEnabled(name) ? new LocationProvider(name) : null;

        public virtual bool IsProviderEnabled(string provider) => provider == GpsProvider && Xamarin.Essentials.Geolocation.DeviceLocation != null;

        public virtual void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            if (listener != null && !mListeners.Contains(listener))
                mListeners.Add(listener);
        }

        public virtual void RemoveUpdates(ILocationListener listener)
        {
            mListeners.Remove(listener);
        }
    }
}
