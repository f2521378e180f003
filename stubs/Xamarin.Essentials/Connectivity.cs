// Stand-in for Xamarin.Essentials' Connectivity (NetworkAccess, ConnectionProfiles, ConnectivityChanged), NetworkAccess,
// ConnectionProfile and ConnectivityChangedEventArgs: the phone's network is the device's switch, DeviceHub.Phone.Online.
using System;
using System.Collections.Generic;
using DeviceHub;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None = 1,
        Internet = 4,
    }

    public enum ConnectionProfile
    {
        WiFi = 4,
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }

        public override string ToString() => $"{nameof(NetworkAccess)}: {NetworkAccess}, {nameof(ConnectionProfiles)}: [{string.Join(", ", ConnectionProfiles)}]";
    }

    public static class Connectivity
    {
        static Connectivity()
        {
            Phone.OnlineChanged += () =>
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
        }

        /// <summary>Internet while the device's network switch is on, else None.</summary>
        public static NetworkAccess NetworkAccess => Phone.Online ? NetworkAccess.Internet : NetworkAccess.None;

        /// <summary>The phone is on Wi-Fi while online, and has no connection otherwise.</summary>
        public static IEnumerable<ConnectionProfile> ConnectionProfiles =>
            Phone.Online ? new[] { ConnectionProfile.WiFi } : Array.Empty<ConnectionProfile>();

        /// <summary>Raised when the device's network switch changes.</summary>
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }
}
