// Stand-in for Plugin.Permissions and Plugin.Permissions.Abstractions (the NuGet package is not served here): the phone's
// runtime permissions as the app sees them through CrossPermissions.Current. Their state is kept in permissions.json in the
// device's data folder ({"Contacts": "Granted", "Storage": "Denied"}): a permission not listed there is Unknown until the app
// requests it; a request grants it and records that, unless the file marks it Denied (the device's user refuses it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using DeviceHub;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Contacts,
        Microphone,
        Phone,
        Storage
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static DevicePermissionStore Current { get; } = new DevicePermissionStore();
    }

    public sealed class DevicePermissionStore
    {
        static readonly object Gate = new object();
        static string FilePath => Phone.PathOf("permissions.json");

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (Gate) return Task.FromResult(StatusIn(Read(), permission));
        }

        /// <summary>Asks for each permission: granted (and recorded) unless the device marks it Denied.</summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            lock (Gate)
            {
                var states = Read();
                foreach (var permission in permissions)
                {
                    var status = StatusIn(states, permission);
                    if (status != PermissionStatus.Denied)
                    {
                        status = PermissionStatus.Granted;
                        states[permission.ToString()] = status.ToString();
                    }
                    results[permission] = status;
                }
                File.WriteAllText(FilePath, JsonSerializer.Serialize(states, new JsonSerializerOptions { WriteIndented = true }));
            }
            foreach (var result in results)
                Phone.Notice("permission", $"{result.Key} {result.Value}");
            return Task.FromResult(results);
        }

        /// <summary>True when the user has refused the permission before (Android then wants an explanation).</summary>
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            lock (Gate) return Task.FromResult(StatusIn(Read(), permission) == PermissionStatus.Denied);
        }

        /// <summary>Opens the app's page in the phone's settings.</summary>
        public bool OpenAppSettings()
        {
            Phone.Notice("settings", "app settings opened");
            return true;
        }

        static PermissionStatus StatusIn(Dictionary<string, string> states, Permission permission)
        {
            return states.TryGetValue(permission.ToString(), out var text) && Enum.TryParse(text, true, out PermissionStatus status)
                ? status
                : PermissionStatus.Unknown;
        }

        static Dictionary<string, string> Read()
        {
            var states = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(FilePath)) return states;
            var read = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
            if (read != null)
                foreach (var pair in read) states[pair.Key] = pair.Value;
            return states;
        }
    }
}
