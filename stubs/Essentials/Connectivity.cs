// Stands in for Xamarin.Essentials.Connectivity: the machine is taken as online; no profile is known.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Internet
    }

    public enum ConnectionProfile
    {
        Unknown,
        WiFi
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess networkAccess, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = networkAccess;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;

        /// <summary>
        /// Always empty, even though NetworkAccess reports Internet; Essentials lists the active
        /// profiles.
        /// </summary>
        public static IEnumerable<ConnectionProfile> ConnectionProfiles => new ConnectionProfile[0];

#pragma warning disable CS0067 // nothing on this machine changes the connection
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
#pragma warning restore CS0067
    }
}
