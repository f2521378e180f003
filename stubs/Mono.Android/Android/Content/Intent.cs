// Stand-in for Android.Content.Intent and Android.OS.Bundle (Mono.Android): an action, data, flags, an explicit component
// (a C# Activity/Service type) and extras. Extras keep the objects given (a CallInvite put in comes back as itself).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionInsert = "android.intent.action.INSERT";
        public const string ActionInsertOrEdit = "android.intent.action.INSERT_OR_EDIT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        Bundle extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        /// <summary>
        /// Categories are not copied here, so the copy starts with none; Android's copy constructor
        /// copies the original's categories as well.
        /// </summary>
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; Component = o.Component;
            if (o.extras != null) extras = new Bundle(o.extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public ICollection<string> Categories { get; } = new List<string>();

        /// <summary>The extras, or null when there are none (as on Android).</summary>
        public Bundle Extras => extras == null || extras.IsEmpty ? null : new Bundle(extras);

        Bundle Ensure() => extras ??= new Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetType(string type) { Type = type; Data = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent SetClass(Context packageContext, Type cls) { Component = new ComponentName(packageContext, cls); return this; }

        public Intent PutExtra(string name, string value) { Ensure().PutString(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Ensure().PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, int value) { Ensure().PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { Ensure().PutLong(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { Ensure().PutParcelable(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Ensure().PutBundle(name, value); return this; }
        public Intent PutExtras(Bundle extras) { if (extras != null) Ensure().PutAll(extras); return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value)
        {
            Ensure().PutObject(name, value == null ? null : new List<IParcelable>(value));
            return this;
        }

        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);
        public string GetStringExtra(string name) => extras?.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras?.GetRaw(name) is bool b ? b : defaultValue;
        public int GetIntExtra(string name, int defaultValue) => extras?.GetRaw(name) is int i ? i : defaultValue;
        public long GetLongExtra(string name, long defaultValue) => extras?.GetRaw(name) is long l ? l : defaultValue;
        public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetRaw(name) as Java.Lang.Object;
        public IList<IParcelable> GetParcelableArrayListExtra(string name) => extras?.GetRaw(name) as IList<IParcelable>;
        public void RemoveExtra(string name) => extras?.Remove(name);

        /// <summary>
        /// Categories never appear in this text, unlike Android, which lists them as cat=[...]; cmp
        /// shows only the class name rather than package/class.
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Flags != 0) parts.Add("flg=0x" + ((int)Flags).ToString("x"));
            if (Component != null) parts.Add("cmp=" + Component.ClassName);
            if (extras != null && !extras.IsEmpty) parts.Add("(has extras)");
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }
}

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) foreach (var kv in b.map) map[kv.Key] = kv.Value; }

        public bool IsEmpty => map.Count == 0;
        public int Size() => map.Count;
        public bool ContainsKey(string key) => key != null && map.ContainsKey(key);
        /// <summary>
        /// Gives a copied list, so later changes to the bundle do not show in it; Android returns
        /// the map's live key set.
        /// </summary>
        public ICollection<string> KeySet() => map.Keys.ToList();
        public Java.Lang.Object Get(string key) => key != null && map.TryGetValue(key, out var v) ? ToJava(v) : null;
        internal object GetRaw(string key) => key != null && map.TryGetValue(key, out var v) ? v : null;
        public void Remove(string key) { if (key != null) map.Remove(key); }
        public void Clear() => map.Clear();
        public void PutAll(Bundle bundle) { if (bundle != null) foreach (var kv in bundle.map) map[kv.Key] = kv.Value; }

        internal void PutObject(string key, object value) => map[key] = value;

        public void PutString(string key, string value) => map[key] = value;
        public void PutBoolean(string key, bool value) => map[key] = value;
        public void PutInt(string key, int value) => map[key] = value;
        public void PutLong(string key, long value) => map[key] = value;
        public void PutDouble(string key, double value) => map[key] = value;
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public void PutBundle(string key, Bundle value) => map[key] = value;
        public void PutStringArray(string key, string[] value) => map[key] = value;

        public string GetString(string key) => GetRaw(key) as string;
        public string GetString(string key, string defaultValue) => GetRaw(key) as string ?? defaultValue;
        public bool GetBoolean(string key) => GetRaw(key) is bool b && b;
        public bool GetBoolean(string key, bool defaultValue) => GetRaw(key) is bool b ? b : defaultValue;
        public int GetInt(string key) => GetRaw(key) is int i ? i : 0;
        public int GetInt(string key, int defaultValue) => GetRaw(key) is int i ? i : defaultValue;
        public long GetLong(string key) => GetRaw(key) is long l ? l : 0;
        public long GetLong(string key, long defaultValue) => GetRaw(key) is long l ? l : defaultValue;
        public double GetDouble(string key) => GetRaw(key) is double d ? d : 0;
        public Java.Lang.Object GetParcelable(string key) => GetRaw(key) as Java.Lang.Object;
        public Bundle GetBundle(string key) => GetRaw(key) as Bundle;
        public string[] GetStringArray(string key) => GetRaw(key) as string[];

        /// <summary>A stored value as Java sees it (Bundle.get): strings and numbers boxed as Java objects.</summary>
        static Java.Lang.Object ToJava(object v)
        {
            switch (v)
            {
                case null: return null;
                case Java.Lang.Object o: return o;
                case string s: return s;
                case int i: return i;
                case long l: return l;
                case bool b: return b;
                case double d: return d;
                case byte[] bytes: return bytes;
                // A value of any other type, such as a string array or a list of parcelables,
                // comes back as its ToString text, whereas Android's get returns the stored array
                // or list itself.
                default: return v.ToString();
            }
        }

        public override string ToString() => "Bundle[{" + string.Join(", ", map.Select(kv => kv.Key + "=" + kv.Value)) + "}]";
    }
}
