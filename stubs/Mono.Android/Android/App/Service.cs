// Stand-in for Android.App.Service and the system's service host (Mono.Android): Context.StartService/StartForegroundService
// make the service named by an explicit intent (one instance per class while it runs), call OnCreate once and
// OnStartCommand for each start; StopService/StopSelf call OnDestroy. StartForeground posts the service's notification.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        int foregroundId;

        protected Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Application Application => (Application)Application.Context;

        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
        public abstract IBinder OnBind(Intent intent);

        public void StartForeground(int id, Notification notification)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (foregroundId != 0 && foregroundId != id) NotificationManager.Shared.Cancel(null, foregroundId);
            foregroundId = id;
            NotificationManager.Shared.Notify(null, id, notification);
        }

        public void StopForeground(bool removeNotification)
        {
            if (removeNotification && foregroundId != 0) NotificationManager.Shared.Cancel(null, foregroundId);
            foregroundId = 0;
        }

        internal bool IsForeground => foregroundId != 0;

        public void StopSelf() => ServiceHost.Stop(GetType());
        /// <summary>
        /// The startId is ignored here, so any call stops the service. In Android,
        /// stopSelf(startId) stops the service only when startId matches its most recent start, and
        /// does nothing after a newer start.
        /// </summary>
        public void StopSelf(int startId) => ServiceHost.Stop(GetType());
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        RedeliverIntent = 3,
        Sticky = 1,
        StickyCompatibility = 0,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    /// <summary>The services running in the app's process.</summary>
    public static class ServiceHost
    {
        static readonly object Gate = new object();
        static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service>();
        static int startId;

        /// <summary>The running services (for ActivityManager.GetRunningServices and the device program).</summary>
        public static IReadOnlyList<Service> Running { get { lock (Gate) return running.Values.ToList(); } }

        internal static Type TypeOf(Intent intent)
        {
            var type = intent?.Component?.Type;
            if (type == null || !typeof(Service).IsAssignableFrom(type))
                throw new Java.Lang.IllegalArgumentException("Service Intent must be explicit: " + intent);
            return type;
        }

        /// <summary>
        /// The foreground flag is ignored here, so StartForegroundService behaves like
        /// StartService. In Android, a service started this way must call startForeground soon
        /// after it starts, or the system stops it and reports an error against the app.
        /// </summary>
        internal static ComponentName Start(Intent intent, bool foreground)
        {
            var type = TypeOf(intent);
            var copy = new Intent(intent);
            MainThread.Post(() =>
            {
                Service service; bool created = false;
                lock (Gate)
                {
                    if (!running.TryGetValue(type, out service))
                    {
                        service = (Service)Activator.CreateInstance(type, true);
                        running[type] = service;
                        created = true;
                    }
                }
                if (created) service.OnCreate();
                int id;
                lock (Gate) id = ++startId;
                service.OnStartCommand(copy, 0, id);
            });
            return intent.Component;
        }

        internal static bool Stop(Intent intent) => Stop(TypeOf(intent));

        internal static bool Stop(Type type)
        {
            Service service;
            lock (Gate)
            {
                if (!running.TryGetValue(type, out service)) return false;
                running.Remove(type);
            }
            MainThread.Post(() =>
            {
                service.StopForeground(true);
                service.OnDestroy();
            });
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
        public string Process { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool NoHistory { get; set; }
        public bool Enabled { get; set; }
        public bool ShowWhenLocked { get; set; }
        public bool TurnScreenOn { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool AllowBackup { get; set; }
        public bool Debuggable { get; set; }
        public bool UsesCleartextTraffic { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataMimeType { get; set; }
        public int Priority { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }
}
