// Stand-in for the Xamarin.Firebase.Messaging binding: FirebaseMessagingService (an Android service the app subclasses)
// and RemoteMessage (a push message's data). The device delivers a push message by starting the app's service and
// calling OnMessageReceived with a RemoteMessage made from the message's data Bundle (Deliver).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public FirebaseMessagingService() { }
        protected FirebaseMessagingService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
        public virtual void OnDeletedMessages() { }

        public override IBinder OnBind(Intent intent) => null;

        /// <summary>Device side: a push message with this data arrives, and Firebase starts the app's messaging service (the
        /// Service whose intent filter takes com.google.firebase.MESSAGING_EVENT, as the manifest names it) with it.</summary>
        public static void Deliver(IDictionary<string, object> data)
        {
            var service = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(IntentFilterAttribute), false)
                    .Cast<IntentFilterAttribute>().Any(f => f.Actions.Contains("com.google.firebase.MESSAGING_EVENT")));
            if (service == null) return;
            var intent = new Intent(Application.Context, service);
            intent.SetAction("com.google.firebase.MESSAGING_EVENT");
            foreach (var kv in data) intent.PutExtra(kv.Key, kv.Value?.ToString());
            Application.Context.StartService(intent);
        }

        /// <summary>A push message (action com.google.firebase.MESSAGING_EVENT, its data in the extras) goes to
        /// OnMessageReceived; a new token (com.google.firebase.messaging.NEW_TOKEN, extra "token") to OnNewToken.</summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            switch (intent?.Action)
            {
                case "com.google.firebase.MESSAGING_EVENT":
                    OnMessageReceived(new RemoteMessage(intent.Extras));
                    break;
                case "com.google.firebase.messaging.NEW_TOKEN":
                    OnNewToken(intent.GetStringExtra("token"));
                    break;
            }
            return StartCommandResult.NotSticky;
        }
    }

    public sealed class RemoteMessage : Java.Lang.Object, IParcelable
    {
        readonly Bundle bundle;

        /// <summary>A message with the given data (its keys in the order they were put in).</summary>
        public RemoteMessage(Bundle bundle) { this.bundle = bundle ?? new Bundle(); }

        /// <summary>The message's data: every string entry of its bundle except the "google."/"gcm." keys.</summary>
        public IDictionary<string, string> Data
        {
            get
            {
                var data = new Dictionary<string, string>();
                foreach (var key in bundle.KeySet())
                {
                    if (key.StartsWith("google.", StringComparison.Ordinal) || key.StartsWith("gcm.", StringComparison.Ordinal) || key == "from" || key == "collapse_key")
                        continue;
                    var v = bundle.GetString(key);
                    if (v != null) data[key] = v;
                }
                return data;
            }
        }

        public string From => bundle.GetString("from");
        public string MessageId => bundle.GetString("google.message_id");
    }
}
