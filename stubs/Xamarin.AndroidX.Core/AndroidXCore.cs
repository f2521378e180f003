// Stand-in for the Xamarin.AndroidX.Core binding: NotificationCompat.Builder and NotificationManagerCompat (which build and
// post Android.App notifications through the phone's NotificationManager), ContextCompat, ActivityCompat and FileProvider.
using System;
using System.Linq;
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
            /// <summary>
            /// BadgeIconType and Priority are only stored in this stub and never reach the inner
            /// Notification.Builder, so the built Notification does not carry them, unlike
            /// AndroidX, which passes them to the platform builder.
            /// </summary>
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

        /// <summary>
        /// Always false in this stub, unlike AndroidX, which asks the activity whether a rationale
        /// should be shown for the permission.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
    }
}

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
        public static Drawable GetDrawable(Context context, int id) => context.GetDrawable(id);
        /// <summary>
        /// Always starts a foreground service in this stub, unlike AndroidX, which falls back to a
        /// plain StartService below API 26.
        /// </summary>
        public static void StartForegroundService(Context context, Intent intent) => context.StartForegroundService(intent);
    }

    /// <summary>Gives a file a content:// URI as AndroidX's FileProvider does: the manifest's provider with that authority
    /// names its paths resource (meta-data android.support.FILE_PROVIDER_PATHS), the file must lie under one of its roots,
    /// and the URI is content://AUTHORITY/ROOT-NAME/PATH-UNDER-ROOT (the manifest and Resources/xml beside the app).</summary>
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
            string Beside(string relative) => new[] { AppContext.BaseDirectory, System.IO.Directory.GetCurrentDirectory() }
                .Select(d => System.IO.Path.Combine(d, relative)).FirstOrDefault(System.IO.File.Exists);
            var manifest = Beside(System.IO.Path.Combine("Properties", "AndroidManifest.xml"));
            var provider = manifest == null ? null : System.Xml.Linq.XDocument.Load(manifest).Descendants("provider")
                .FirstOrDefault(p => (string)p.Attribute(android + "authorities") == authority);
            var resource = (string)provider?.Elements("meta-data")
                .FirstOrDefault(m => (string)m.Attribute(android + "name") == "android.support.FILE_PROVIDER_PATHS")?.Attribute(android + "resource");
            var paths = resource == null ? null : Beside(System.IO.Path.Combine("Resources", "xml", resource.Substring("@xml/".Length) + ".xml"));
            if (paths == null) throw new IllegalArgumentException("Couldn't find meta-data for provider with authority " + authority);
            var path = System.IO.Path.GetFullPath(file.AbsolutePath);
            // Only external-path and external-media-path roots are known in this stub, and any
            // other element throws IllegalArgumentException. AndroidX also accepts files-path,
            // cache-path, external-files-path, external-cache-path and its other path elements,
            // and matches canonical paths rather than the full paths used here.
            foreach (var root in System.Xml.Linq.XDocument.Load(paths).Root.Elements()
                .Select(e => (Name: (string)e.Attribute("name"), Dir: System.IO.Path.GetFullPath(System.IO.Path.Combine(e.Name.LocalName switch
                {
                    "external-path" => Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,
                    "external-media-path" => context.GetExternalMediaDirs()[0].AbsolutePath,
                    _ => throw new IllegalArgumentException("Unknown paths element " + e.Name.LocalName),
                }, (string)e.Attribute("path") ?? "")).TrimEnd('/')))
                .OrderByDescending(r => r.Dir.Length))
                if (path.StartsWith(root.Dir + "/", StringComparison.Ordinal))
                    return Android.Net.Uri.Parse("content://" + authority + "/" + Android.Net.Uri.Encode(root.Name) + "/"
                        + Android.Net.Uri.Encode(path.Substring(root.Dir.Length + 1), "/"));
            throw new IllegalArgumentException("Failed to find configured root that contains " + path);
        }
    }
}
