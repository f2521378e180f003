// Stand-in for the Xamarin.AndroidX.Lifecycle.Process binding: ProcessLifecycleOwner, the lifecycle of the app's process
// as a whole: RESUMED while an activity is in front, STARTED while one is visible, else CREATED (from the phone's
// ActivityManager view of the app's process).
using System.Linq;
using Android.App;
using Android.Content;

namespace AndroidX.Lifecycle
{
    public sealed class ProcessLifecycleOwner : Java.Lang.Object, ILifecycleOwner
    {
        static readonly ProcessLifecycleOwner instance = new ProcessLifecycleOwner();

        ProcessLifecycleOwner() { }

        public static ILifecycleOwner Get() => instance;

        public Lifecycle Lifecycle { get; } = new ProcessLifecycle();

        sealed class ProcessLifecycle : Lifecycle
        {
            public override State CurrentState
            {
                get
                {
                    var am = (ActivityManager)Application.Context.GetSystemService(Context.ActivityService);
                    var importance = am.RunningAppProcesses.First().Importance;
                    return importance == ActivityManager.Importance.Foreground ? State.Resumed
                        : importance == ActivityManager.Importance.Visible ? State.Started
                        : State.Created;
                }
            }
        }
    }
}
