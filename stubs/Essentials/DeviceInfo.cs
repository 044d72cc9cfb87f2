// Stands in for Xamarin.Essentials.DeviceInfo: the device is this machine, not a physical phone.
using System;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public static class DeviceInfo
    {
        public static string Name => Environment.MachineName;

        public static string Model => RuntimeInformation.OSDescription;

        public static DeviceType DeviceType => DeviceType.Virtual;
    }
}
