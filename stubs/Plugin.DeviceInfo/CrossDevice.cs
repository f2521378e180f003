// Stand-in for the device-information plugin (namespace Plugin.DeviceInfo; the NuGet package is not served here): the one
// fact the app asks, CrossDevice.Device.IsSimulator, read from device.json in the device's data folder
// ({"IsSimulator": true}); without the file or the key it is a real phone (false).
using System;
using System.IO;
using System.Text.Json;
using DeviceHub;

namespace Plugin.DeviceInfo
{
    public static class CrossDevice
    {
        static readonly Lazy<DeviceFacts> device = new Lazy<DeviceFacts>(DeviceFacts.Read);

        public static DeviceFacts Device => device.Value;
    }

    public sealed class DeviceFacts
    {
        public bool IsSimulator { get; set; }

        internal static DeviceFacts Read()
        {
            var path = Phone.PathOf("device.json");
            if (!File.Exists(path)) return new DeviceFacts();
            return JsonSerializer.Deserialize<DeviceFacts>(File.ReadAllText(path),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true }) ?? new DeviceFacts();
        }
    }
}
