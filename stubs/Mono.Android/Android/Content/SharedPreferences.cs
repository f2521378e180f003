// Stand-in for Android.Content.ISharedPreferences / ISharedPreferencesEditor and Android.Preferences.PreferenceManager
// (Mono.Android): key-value settings kept as JSON in the device's data folder (shared_prefs/NAME.json), read when first
// opened and written on Apply/Commit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Android.Runtime;
using DeviceHub;

namespace Android.Content
{
    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly object OpenGate = new object();
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();

        readonly object gate = new object();
        readonly string path;
        readonly Dictionary<string, object> values;

        SharedPreferences(string path)
        {
            this.path = path;
            values = Load(path);
        }

        /// <summary>The preferences file NAME (one instance per file and data folder).</summary>
        internal static SharedPreferences Open(string name)
        {
            var path = Phone.PathOf(Path.Combine("shared_prefs", name + ".json"));
            lock (OpenGate)
            {
                if (!open.TryGetValue(path, out var prefs))
                    open[path] = prefs = new SharedPreferences(path);
                return prefs;
            }
        }

        static Dictionary<string, object> Load(string path)
        {
            var result = new Dictionary<string, object>();
            if (!File.Exists(path)) return result;
            using var doc = JsonDocument.Parse(File.ReadAllText(path));
            foreach (var p in doc.RootElement.EnumerateObject())
            {
                var v = p.Value;
                switch (v.ValueKind)
                {
                    case JsonValueKind.String: result[p.Name] = v.GetString(); break;
                    case JsonValueKind.True: result[p.Name] = true; break;
                    case JsonValueKind.False: result[p.Name] = false; break;
                    case JsonValueKind.Number: result[p.Name] = v.TryGetInt64(out var l) ? (object)l : v.GetDouble(); break;
                    case JsonValueKind.Array:
                        var set = new List<string>();
                        foreach (var e in v.EnumerateArray()) set.Add(e.GetString());
                        result[p.Name] = set;
                        break;
                }
            }
            return result;
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var tmp = path + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tmp, path, true);
        }

        object Get(string key) { lock (gate) return key != null && values.TryGetValue(key, out var v) ? v : null; }

        public IDictionary<string, object> All { get { lock (gate) return new Dictionary<string, object>(values); } }
        public bool Contains(string key) { lock (gate) return key != null && values.ContainsKey(key); }
        public ISharedPreferencesEditor Edit() => new Editor(this);
        /// <summary>
        /// A stored value of another type gives defValue here, where Android's getters throw
        /// ClassCastException.
        /// </summary>
        public bool GetBoolean(string key, bool defValue) => Get(key) is bool b ? b : defValue;
        public float GetFloat(string key, float defValue) => Get(key) is IConvertible c && !(c is string) && !(c is bool) ? Convert.ToSingle(c) : defValue;
        /// <summary>
        /// PutInt and PutLong both store a long, so GetInt reads a value put with PutLong, keeping
        /// its low 32 bits (5000000000 gives 705032704), and GetLong reads one put with PutInt;
        /// Android throws ClassCastException for either.
        /// </summary>
        public int GetInt(string key, int defValue) => Get(key) is long l ? (int)l : defValue;
        public long GetLong(string key, long defValue) => Get(key) is long l ? l : defValue;
        public string GetString(string key, string defValue) => Get(key) as string ?? defValue;

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            readonly HashSet<string> removals = new HashSet<string>();
            bool clear;

            public Editor(SharedPreferences owner) { this.owner = owner; }

            ISharedPreferencesEditor Put(string key, object value)
            {
                if (value == null) { removals.Add(key); changes.Remove(key); }
                else { changes[key] = value; removals.Remove(key); }
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, (double)value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, (long)value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
            public ISharedPreferencesEditor Clear() { clear = true; return this; }

            /// <summary>
            /// Returns true, and a failed write throws instead of giving false as Android's Commit
            /// does.
            /// </summary>
            public bool Commit()
            {
                lock (owner.gate)
                {
                    if (clear) owner.values.Clear();
                    foreach (var k in removals) owner.values.Remove(k);
                    foreach (var kv in changes) owner.values[kv.Key] = kv.Value;
                    owner.Save();
                }
                return true;
            }

            /// <summary>
            /// Writes to disk before returning, and a failed write throws; Android's Apply updates
            /// memory at once and writes in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        /// <summary>The app's default preferences file, PACKAGE_preferences.</summary>
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context) =>
            Android.Content.SharedPreferences.Open((context?.PackageName ?? Android.Content.Context.AppPackageName) + "_preferences");
    }
}
