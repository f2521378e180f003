// Stand-in for Xamarin.Essentials' VersionTracking.Track(): records the app's version and build, read from the entry assembly,
// in the version history kept in the device's data folder (a JSON file, as Essentials keeps it in its preferences).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using DeviceHub;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        const string FileName = "Xamarin.Essentials.versiontracking.json";
        static readonly object Gate = new object();

        class History
        {
            public List<string> Versions { get; set; } = new List<string>();
            public List<string> Builds { get; set; } = new List<string>();
        }

        /// <summary>Adds the running version and build to the version history (once each).</summary>
        public static void Track()
        {
            lock (Gate)
            {
                var path = Phone.PathOf(FileName);
                History history = null;
                if (File.Exists(path))
                {
                    try { history = JsonSerializer.Deserialize<History>(File.ReadAllText(path)); }
                    catch (JsonException) { history = null; }
                }
                history ??= new History();
                history.Versions ??= new List<string>();
                history.Builds ??= new List<string>();

                var (version, build) = Current();
                if (!history.Versions.Contains(version)) history.Versions.Add(version);
                if (!history.Builds.Contains(build)) history.Builds.Add(build);

                File.WriteAllText(path, JsonSerializer.Serialize(history, new JsonSerializerOptions { WriteIndented = true }));
            }
        }

        /// <summary>The version name (informational version without its source suffix) and build (revision) of the entry assembly.</summary>
        static (string version, string build) Current()
        {
            var assembly = Assembly.GetEntryAssembly();
            var number = assembly?.GetName().Version ?? new Version(1, 0, 0, 0);
            var version = assembly?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            if (!string.IsNullOrEmpty(version) && version.IndexOf('+') >= 0)
                version = version.Substring(0, version.IndexOf('+'));
            if (string.IsNullOrEmpty(version))
                version = number.ToString(3);
            return (version, Math.Max(number.Revision, 0).ToString());
        }
    }
}
