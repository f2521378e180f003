// Stand-in for Plugin.CurrentActivity: the activity in front, followed through the Application's activity lifecycle
// callbacks once Init(Application) ran (or set by the app).
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        void Init(Application application);
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        static readonly Lazy<ICurrentActivity> implementation = new Lazy<ICurrentActivity>(() => new CurrentActivityImplementation());
        public static ICurrentActivity Current => implementation.Value;
    }

    sealed class CurrentActivityImplementation : Java.Lang.Object, ICurrentActivity, Application.IActivityLifecycleCallbacks
    {
        WeakReference<Activity> activity;
        Application application;

        public Activity Activity
        {
            get => activity != null && activity.TryGetTarget(out var a) ? a : null;
            set => activity = value == null ? null : new WeakReference<Activity>(value);
        }

        public Context AppContext => application ?? Application.Context;

        public void Init(Application application)
        {
            if (this.application != null) return;
            this.application = application;
            application.RegisterActivityLifecycleCallbacks(this);
        }

        public void Init(Activity activity, Bundle bundle)
        {
            Init(activity.Application);
            Activity = activity;
        }

        public void OnActivityCreated(Activity a, Bundle savedInstanceState) => Activity = a;
        public void OnActivityStarted(Activity a) => Activity = a;
        public void OnActivityResumed(Activity a) => Activity = a;
        public void OnActivityPaused(Activity a) { }
        public void OnActivityStopped(Activity a) { }
        public void OnActivitySaveInstanceState(Activity a, Bundle outState) { }
        public void OnActivityDestroyed(Activity a) { if (Activity == a) Activity = null; }
    }
}
