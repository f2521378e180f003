// Stand-in for the Xamarin.AndroidX.LocalBroadcastManager binding: broadcasts inside the app's process, delivered on the
// main thread to the receivers registered with the same manager.
using Android.Content;

namespace AndroidX.LocalBroadcastManager.Content
{
    public sealed class LocalBroadcastManager : Java.Lang.Object
    {
        static readonly LocalBroadcastManager instance = new LocalBroadcastManager();
        readonly Broadcasts receivers = new Broadcasts();

        LocalBroadcastManager() { }

        public static LocalBroadcastManager GetInstance(Context context) => instance;

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => receivers.Register(receiver, filter);
        public void UnregisterReceiver(BroadcastReceiver receiver) => receivers.Unregister(receiver);

        public bool SendBroadcast(Intent intent)
        {
            receivers.Send(Android.App.Application.Context, intent);
            return true;
        }
    }
}
