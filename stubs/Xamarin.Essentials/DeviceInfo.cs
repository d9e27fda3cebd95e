// Stand-in for Xamarin.Essentials: the device and network facts the app reads (by default a Samsung phone on Android 11, online); a test may set them.
using System;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class DeviceInfo
    {
        public static string Manufacturer { get; set; } = "samsung";

        public static Version Version { get; set; } = new Version(11, 0);
    }
}
