// Stand-in for Android.App notifications (Notification, Notification.Builder, NotificationChannel, NotificationManager,
// PendingIntent) and Android.Service.Notification.StatusBarNotification (Mono.Android): channels and posted notifications
// are kept by the process's one NotificationManager, which the device program reads (GetActiveNotifications) and shows;
// a notification's PendingIntents are sent when the user taps it or one of its actions.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Service.Notification;
using DeviceHub;
using Java.Lang;

namespace Android.App
{
    public class Notification : Java.Lang.Object, IParcelable
    {
        public const string CategoryCall = "call";
        public const string CategoryMessage = "msg";
        public const string CategoryService = "service";
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";

        public Bundle Extras = new Bundle();
        public PendingIntent ContentIntent;
        public PendingIntent FullScreenIntent;
        public Action[] Actions = Array.Empty<Action>();
        public NotificationFlags Flags;
        public string Category;
        public int Icon;
        public long When = JavaSystem.CurrentTimeMillis();
        public string ChannelId { get; internal set; }

        internal string TitleText => Extras.GetString(ExtraTitle);
        internal string ContentText => Extras.GetString(ExtraText);

        public override string ToString() => "Notification(channel=" + ChannelId + " title=" + TitleText + " text=" + ContentText + ")";

        public class Action : Java.Lang.Object
        {
            public Action(int icon, ICharSequence title, PendingIntent intent) { Icon = icon; Title = title; ActionIntent = intent; }
            public int Icon;
            public ICharSequence Title;
            public PendingIntent ActionIntent;
            public override string ToString() => Title?.ToString();
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            readonly List<Action> actions = new List<Action>();

            public Builder(Context context, string channelId) { n.ChannelId = channelId; }
            public Builder(Context context) { }

            public Builder SetSmallIcon(int icon) { n.Icon = icon; return this; }
            public Builder SetContentTitle(string title) { n.Extras.PutString(ExtraTitle, title); return this; }
            public Builder SetContentText(string text) { n.Extras.PutString(ExtraText, text); return this; }
            public Builder SetCategory(string category) { n.Category = category; return this; }
            public Builder SetExtras(Bundle extras) { var keep = new Bundle(n.Extras); n.Extras = new Bundle(extras); n.Extras.PutAll(Only(keep)); return this; }
            public Builder SetAutoCancel(bool autoCancel) { SetFlag(NotificationFlags.AutoCancel, autoCancel); return this; }
            public Builder SetOngoing(bool ongoing) { SetFlag(NotificationFlags.OngoingEvent, ongoing); return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            /// <summary>
            /// The highPriority argument is ignored in this stub; Android's builder uses it to set
            /// the notification's high-priority flag.
            /// </summary>
            public Builder SetFullScreenIntent(PendingIntent intent, bool highPriority) { n.FullScreenIntent = intent; return this; }
            public Builder SetChannelId(string channelId) { n.ChannelId = channelId; return this; }
            public Builder AddAction(int icon, ICharSequence title, PendingIntent intent) { actions.Add(new Action(icon, title, intent)); return this; }

            void SetFlag(NotificationFlags f, bool on) { if (on) n.Flags |= f; else n.Flags &= ~f; }

            static Bundle Only(Bundle b)
            {
                var r = new Bundle();
                foreach (var k in new[] { ExtraTitle, ExtraText }) if (b.ContainsKey(k)) r.PutString(k, b.GetString(k));
                return r;
            }

            public Notification Build()
            {
                n.Actions = actions.ToArray();
                return n;
            }
        }
    }

    [Flags]
    public enum NotificationFlags
    {
        ShowLights = 1,
        OngoingEvent = 2,
        Insistent = 4,
        OnlyAlertOnce = 8,
        AutoCancel = 16,
        NoClear = 32,
        ForegroundService = 64,
    }

    public enum NotificationImportance
    {
        Unspecified = -1000,
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1,
    }

    public sealed class NotificationChannel : Java.Lang.Object, IParcelable
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id; Name = name; Importance = importance;
        }

        public string Id { get; }
        public string Name { get; set; }
        public string Description { get; set; }
        public NotificationImportance Importance { get; set; }
        public int LightColor { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        /// <summary>
        /// These three settings are dropped in this stub; Android's channel stores them and reports
        /// them back through ShouldShowLights, ShouldVibrate and CanShowBadge.
        /// </summary>
        public void EnableLights(bool lights) { }
        public void EnableVibration(bool vibration) { }
        public void SetShowBadge(bool showBadge) { }
        public override string ToString() => "NotificationChannel(" + Id + ", " + Name + ", " + Importance + ")";
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Shared = new NotificationManager();

        readonly object gate = new object();
        readonly List<NotificationChannel> channels = new List<NotificationChannel>();
        readonly List<StatusBarNotification> posted = new List<StatusBarNotification>();

        NotificationManager() { }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            if (channel == null) throw new ArgumentNullException(nameof(channel));
            lock (gate)
            {
                var old = channels.FindIndex(c => c.Id == channel.Id);
                // A repeated id replaces the whole channel here; Android keeps the existing
                // channel and updates only its name, its description and a lowered importance.
                if (old >= 0) channels[old] = channel; else channels.Add(channel);
            }
        }

        public IList<NotificationChannel> NotificationChannels { get { lock (gate) return channels.ToList(); } }

        public NotificationChannel GetNotificationChannel(string channelId) { lock (gate) return channels.FirstOrDefault(c => c.Id == channelId); }

        /// <summary>
        /// Fixed true in this stub; Android answers from the user's notification settings for the
        /// app.
        /// </summary>
        public bool AreNotificationsEnabled() => true;

        public void Notify(int id, Notification notification) => Notify(null, id, notification);

        public void Notify(string tag, int id, Notification notification)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            lock (gate)
            {
                posted.RemoveAll(p => p.Id == id && p.Tag == tag);
                // The channel id is not checked against the created channels here; Android 8 and
                // later does not show a notification whose channel was never created.
                posted.Add(new StatusBarNotification(Context.AppPackageName, id, tag, notification));
            }
            Phone.Notice("notification", (notification.TitleText ?? "") + (notification.ContentText == null ? "" : " - " + notification.ContentText));
        }

        public void Cancel(int id) => Cancel(null, id);

        public void Cancel(string tag, int id)
        {
            lock (gate) posted.RemoveAll(p => p.Id == id && p.Tag == tag);
        }

        public void CancelAll()
        {
            lock (gate) posted.Clear();
        }

        /// <summary>The notifications the app has posted and not cancelled, oldest first.</summary>
        public StatusBarNotification[] GetActiveNotifications() { lock (gate) return posted.ToArray(); }

        /// <summary>Takes an auto-cancel notification away when it was tapped.</summary>
        internal void Tapped(Notification n)
        {
            if ((n.Flags & NotificationFlags.AutoCancel) == 0) return;
            lock (gate) posted.RemoveAll(p => ReferenceEquals(p.Notification, n));
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
        Mutable = 0x02000000,
    }

    public sealed class PendingIntent : Java.Lang.Object, IParcelable
    {
        enum Kind { Activity, Service, ForegroundService, Broadcast }

        static readonly object Gate = new object();
        static readonly List<PendingIntent> existing = new List<PendingIntent>();

        readonly Kind kind;
        readonly int requestCode;
        Intent intent;
        readonly PendingIntentFlags flags;
        readonly Context context;
        bool cancelled;

        PendingIntent(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            this.kind = kind; this.context = context; this.requestCode = requestCode; this.intent = new Intent(intent); this.flags = flags;
        }

        /// <summary>
        /// Only action, component class and data are compared here; Android's Intent.filterEquals
        /// also compares type, package, categories and identifier, so intents that differ only in
        /// those share one PendingIntent in this stub.
        /// </summary>
        bool Matches(Kind k, int code, Intent i) =>
            kind == k && requestCode == code && intent.Action == i.Action && intent.Component?.ClassName == i.Component?.ClassName
            && intent.Data?.ToString() == i.Data?.ToString();

        static PendingIntent Get(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // Neither Immutable nor Mutable is required here; Android throws for an app targeting
            // Android 12 or later when the flags name neither.
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            lock (Gate)
            {
                var found = existing.LastOrDefault(p => !p.cancelled && p.Matches(kind, requestCode, intent));
                if ((flags & PendingIntentFlags.NoCreate) != 0) return found;
                if (found != null && (flags & PendingIntentFlags.CancelCurrent) != 0) { found.cancelled = true; found = null; }
                if (found != null)
                {
                    // UpdateCurrent swaps in a copy of the whole new intent here; Android keeps
                    // the old intent and replaces only its extras.
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0) found.intent = new Intent(intent);
                    return found;
                }
                var p = new PendingIntent(kind, context, requestCode, intent, flags);
                existing.Add(p);
                return p;
            }
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Activity, context, requestCode, intent, flags);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Service, context, requestCode, intent, flags);
        public static PendingIntent GetForegroundService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.ForegroundService, context, requestCode, intent, flags);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Broadcast, context, requestCode, intent, flags);

        public string CreatorPackage => Context.AppPackageName;

        /// <summary>Performs the operation: starts the activity or service, or sends the broadcast.</summary>
        public void Send()
        {
            if (cancelled) throw new CanceledException("PendingIntent was cancelled");
            if ((flags & PendingIntentFlags.OneShot) != 0) lock (Gate) cancelled = true;
            var ctx = context ?? Application.Context;
            var i = new Intent(intent);
            switch (kind)
            {
                case Kind.Activity: ctx.StartActivity(i.AddFlags(ActivityFlags.NewTask)); break;
                case Kind.Service: ctx.StartService(i); break;
                case Kind.ForegroundService: ctx.StartForegroundService(i); break;
                case Kind.Broadcast: ctx.SendBroadcast(i); break;
            }
        }

        /// <summary>Taps a posted notification: sends its content intent and takes it away if auto-cancel.</summary>
        public static void Tap(Notification notification)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            NotificationManager.Shared.Tapped(notification);
            (notification.ContentIntent ?? notification.FullScreenIntent)?.Send();
        }

        public void Cancel() { lock (Gate) cancelled = true; }

        public override string ToString() => "PendingIntent{" + kind + " " + intent + "}";

        public class CanceledException : Java.Lang.Exception
        {
            public CanceledException(string message) : base(message) { }
        }
    }

    public class KeyguardManager : Java.Lang.Object
    {
        internal KeyguardManager() { }
        /// <summary>The device stand-in's screen is never locked.</summary>
        public bool IsKeyguardLocked => false;
        public bool IsDeviceLocked => false;
    }

    public class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager() { }

        /// <summary>The app's one process, named after its package; its importance follows its activities.</summary>
        public IList<RunningAppProcessInfo> RunningAppProcesses =>
            new List<RunningAppProcessInfo> { new RunningAppProcessInfo(Context.AppPackageName, CurrentImportance()) };

        static Importance CurrentImportance() =>
            ActivityTasks.Resumed > 0 ? ActivityManager.Importance.Foreground
            : ActivityTasks.Started > 0 ? ActivityManager.Importance.Visible
            : ServiceHost.Running.Any(s => s.IsForeground) ? ActivityManager.Importance.ForegroundService
            : ServiceHost.Running.Count > 0 ? ActivityManager.Importance.Service
            : ActivityManager.Importance.Cached;

        public IList<RunningServiceInfo> GetRunningServices(int maxNum) =>
            ServiceHost.Running.Take(maxNum).Select(s => new RunningServiceInfo(new ComponentName(s, s.GetType()), s.IsForeground)).ToList();

        public enum Importance
        {
            Foreground = 100,
            ForegroundService = 125,
            Visible = 200,
            Perceptible = 230,
            Service = 300,
            Cached = 400,
            Gone = 1000,
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            internal RunningAppProcessInfo(string processName, Importance importance) { ProcessName = processName; Importance = importance; }
            public string ProcessName { get; }
            public Importance Importance { get; }
        }

        public class RunningServiceInfo : Java.Lang.Object
        {
            internal RunningServiceInfo(ComponentName service, bool foreground) { Service = service; Foreground = foreground; }
            public ComponentName Service { get; }
            public bool Foreground { get; }
            /// <summary>
            /// Always true in this stub; Android's is false for a service that is only bound and
            /// was never started.
            /// </summary>
            public bool Started => true;
        }
    }

    /// <summary>Context.GetSystemService: one instance of each system service per process.</summary>
    internal static class SystemServices
    {
        static readonly object Gate = new object();
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        internal static Java.Lang.Object Get(string name)
        {
            if (name == null) return null;
            lock (Gate)
            {
                if (services.TryGetValue(name, out var s)) return s;
                s = name switch
                {
                    Context.ActivityService => new ActivityManager(),
                    Context.AudioService => new Android.Media.AudioManager(),
                    Context.ClipboardService => new ClipboardManager(),
                    Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                    Context.KeyguardService => new KeyguardManager(),
                    Context.NotificationService => NotificationManager.Shared,
                    Context.PowerService => new PowerManager(),
                    Context.TelephonyService => new Android.Telephony.TelephonyManager(),
                    _ => null,
                };
                if (s != null) services[name] = s;
                return s;
            }
        }
    }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object, IParcelable
    {
        internal StatusBarNotification(string pkg, int id, string tag, Android.App.Notification notification)
        {
            PackageName = pkg; Id = id; Tag = tag; Notification = notification; PostTime = JavaSystem.CurrentTimeMillis();
        }

        public string PackageName { get; }
        public int Id { get; }
        public string Tag { get; }
        public Android.App.Notification Notification { get; }
        public long PostTime { get; }
        public bool IsOngoing => (Notification.Flags & Android.App.NotificationFlags.OngoingEvent) != 0;
    }
}
