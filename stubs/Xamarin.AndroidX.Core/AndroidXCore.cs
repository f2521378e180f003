// Stand-in for the Xamarin.AndroidX.Core binding: NotificationCompat.Builder and NotificationManagerCompat (which build and
// post Android.App notifications through the phone's NotificationManager), ContextCompat and ActivityCompat.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Java.Lang;

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public const string CategoryCall = "call";
        public const string CategoryMessage = "msg";
        public const int BadgeIconNone = 0;
        public const int BadgeIconSmall = 1;
        public const int BadgeIconLarge = 2;
        public const int PriorityDefault = 0;
        public const int PriorityHigh = 1;
        public const int PriorityMax = 2;

        public class Builder : Java.Lang.Object
        {
            readonly Notification.Builder inner;

            public Builder(Context context, string channelId) { inner = new Notification.Builder(context, channelId); }

            [Obsolete("Use Builder(Context, string) with a notification channel.")]
            public Builder(Context context) { inner = new Notification.Builder(context); }

            public int BadgeIconType { get; private set; }
            public int Priority { get; private set; }

            public Builder SetBadgeIconType(int icon) { BadgeIconType = icon; return this; }
            public Builder SetPriority(int priority) { Priority = priority; return this; }
            public Builder SetSmallIcon(int icon) { inner.SetSmallIcon(icon); return this; }
            public Builder SetContentTitle(string title) { inner.SetContentTitle(title); return this; }
            public Builder SetContentText(string text) { inner.SetContentText(text); return this; }
            public Builder SetAutoCancel(bool autoCancel) { inner.SetAutoCancel(autoCancel); return this; }
            public Builder SetContentIntent(PendingIntent intent) { inner.SetContentIntent(intent); return this; }
            public Builder SetCategory(string category) { inner.SetCategory(category); return this; }
            public Builder SetExtras(Bundle extras) { inner.SetExtras(extras); return this; }
            public Builder SetOngoing(bool ongoing) { inner.SetOngoing(ongoing); return this; }
            public Builder SetChannelId(string channelId) { inner.SetChannelId(channelId); return this; }
            public Builder AddAction(int icon, ICharSequence title, PendingIntent intent) { inner.AddAction(icon, title, intent); return this; }
            public Builder SetFullScreenIntent(PendingIntent intent, bool highPriority) { inner.SetFullScreenIntent(intent, highPriority); return this; }
            public Notification Build() => inner.Build();
        }
    }

    public sealed class NotificationManagerCompat : Java.Lang.Object
    {
        readonly NotificationManager manager;

        NotificationManagerCompat(Context context)
        {
            manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
        }

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat(context ?? Android.App.Application.Context);

        public void Notify(int id, Notification notification) => manager.Notify(id, notification);
        public void Notify(string tag, int id, Notification notification) => manager.Notify(tag, id, notification);
        public void Cancel(int id) => manager.Cancel(id);
        public void CancelAll() => manager.CancelAll();
        public bool AreNotificationsEnabled() => manager.AreNotificationsEnabled();
    }

    public class ActivityCompat : Content.ContextCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) =>
            activity.RequestPermissions(permissions, requestCode);

        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
    }
}

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
        public static Drawable GetDrawable(Context context, int id) => context.GetDrawable(id);
        public static void StartForegroundService(Context context, Intent intent) => context.StartForegroundService(intent);
    }
}
