// Stand-in for Android.Content.Context / ContextWrapper (Mono.Android): the app's view of the phone's system. Activities,
// services and broadcasts are started in this process (see App/ActivityTasks.cs, App/ServiceHost.cs); system services are
// one instance each per process; files live in the device's data folder (DeviceHub.Phone.DataFolder).
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AudioService = "audio";
        public const string ClipboardService = "clipboard";
        public const string InputMethodService = "input_method";
        public const string KeyguardService = "keyguard";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string TelephonyService = "phone";

        /// <summary>The app's package name.</summary>
        internal const string AppPackageName = "com.braveto.android";

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Java.Lang.Object GetSystemService(string name) => SystemServices.Get(name);

        public virtual Resources Resources => Resources.App;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual AssetManager Assets => AssetManager.Instance;
        public virtual string PackageName => AppPackageName;
        public virtual Context ApplicationContext => Application.Context;

        public virtual void StartActivity(Intent intent) => ActivityTasks.Start(this, intent);
        public virtual ComponentName StartService(Intent service) => ServiceHost.Start(service, false);
        public virtual ComponentName StartForegroundService(Intent service) => ServiceHost.Start(service, true);
        public virtual bool StopService(Intent name) => ServiceHost.Stop(name);

        public virtual void SendBroadcast(Intent intent) => Broadcasts.System.Send(this, intent);
        /// <summary>
        /// This always returns null here. In Android, RegisterReceiver returns the current sticky
        /// broadcast that matches the filter, if there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { Broadcasts.System.Register(receiver, filter); return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => Broadcasts.System.Unregister(receiver);

        public Drawable GetDrawable(int id) => new Drawable(id);

        /// <summary>The app's media folder on shared storage (inside the device's data folder).</summary>
        public virtual Java.IO.File[] GetExternalMediaDirs() =>
            new[] { Java.IO.File.InDataFolder(Path.Combine("storage", "Android", "media", PackageName)) };

        public virtual Java.IO.File FilesDir => Java.IO.File.InDataFolder("files");
        public virtual Java.IO.File CacheDir => Java.IO.File.InDataFolder("cache");

        /// <summary>
        /// The mode argument is ignored here.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        /// <summary>
        /// Every permission is reported as granted. In Android, the result depends on the manifest
        /// and on the user's runtime grants.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context @base) { BaseContext = @base; }
        protected ContextWrapper() { }
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// This stub keeps the base context but never forwards calls to it, so every member runs
        /// Context's own code. In Android, ContextWrapper delegates all calls to its base context.
        /// </summary>
        public Context BaseContext { get; private set; }
    }

    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768,
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type cls) : this(context?.PackageName ?? Context.AppPackageName, cls.FullName) { Type = cls; }
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
        /// <summary>
        /// This returns the full class name here. In Android, when the class name begins with the
        /// package name, ShortClassName drops that package prefix and keeps the leading dot.
        /// </summary>
        public string ShortClassName => ClassName;
        internal Type Type { get; }
        public string FlattenToString() => PackageName + "/" + ClassName;
        public override string ToString() => "ComponentInfo{" + FlattenToString() + "}";
        public override bool Equals(object obj) => obj is ComponentName c && c.PackageName == PackageName && c.ClassName == ClassName;
        public override int GetHashCode() => (PackageName + "/" + ClassName).GetHashCode();
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        MultipleTask = 0x08000000,
        ClearTop = 0x04000000,
        ForwardResult = 0x02000000,
        ExcludeFromRecents = 0x00800000,
        BroughtToFront = 0x00400000,
        ResetTaskIfNeeded = 0x00200000,
        ReorderToFront = 0x00020000,
        NoAnimation = 0x00010000,
        ClearTask = 0x00008000,
        GrantReadUriPermission = 0x00000001,
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
        public string Label { get; set; }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { if (action != null) actions.Add(action); }
        public void AddAction(string action) { if (action != null && !actions.Contains(action)) actions.Add(action); }
        public bool HasAction(string action) => action != null && actions.Contains(action);
        public int CountActions() => actions.Count;
        public string GetAction(int index) => actions[index];
    }

    /// <summary>Registered receivers and their delivery (the system's, and one per LocalBroadcastManager).</summary>
    public sealed class Broadcasts
    {
        public static readonly Broadcasts System = new Broadcasts();

        readonly object gate = new object();
        readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();

        public void Register(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (receiver == null) throw new ArgumentNullException(nameof(receiver));
            lock (gate) receivers.Add((receiver, filter ?? new IntentFilter()));
        }

        public void Unregister(BroadcastReceiver receiver)
        {
            lock (gate)
            {
                int removed = receivers.RemoveAll(r => ReferenceEquals(r.Receiver, receiver));
                if (removed == 0) throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
        }

        /// <summary>Delivers the intent to every receiver whose filter has its action, on the main thread.</summary>
        public void Send(Context context, Intent intent)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            List<BroadcastReceiver> targets = new List<BroadcastReceiver>();
            lock (gate)
                foreach (var (receiver, filter) in receivers)
                    if (filter.HasAction(intent.Action)) targets.Add(receiver);
            foreach (var receiver in targets)
                MainThread.Post(() => receiver.OnReceive(context ?? Application.Context, intent));
        }
    }
}
