// Stand-in for Android.App.Application, Activity, Instrumentation and the process's activity task (Mono.Android): an
// activity is a C# object whose lifecycle (OnCreate, OnStart, OnResume, OnPause, OnStop, OnDestroy, OnNewIntent) is
// driven here as Android's ActivityThread does: by Context.StartActivity for explicit intents, Finish, and by the device
// program through Instrumentation.CallActivityOn*. Registered Application.IActivityLifecycleCallbacks hear each step.
// Work that Android posts to the main thread goes to Application.SynchronizationContext when the device program has set
// one, else runs at once on the calling thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using DeviceHub;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static readonly object Gate = new object();
        static Application current;
        static readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { lock (Gate) current = this; }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { lock (Gate) current = this; }

        /// <summary>The application context: the app's Application object (a plain one when the app made none).</summary>
        public static Context Context
        {
            get { lock (Gate) return current ??= new Application(); }
        }

        /// <summary>The main thread's synchronization context. The device program sets it to its main loop; while it is
        /// null, main-thread work runs at once on the calling thread.</summary>
        public static SynchronizationContext SynchronizationContext { get; set; }

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (Gate) if (callback != null && !callbacks.Contains(callback)) callbacks.Add(callback);
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (Gate) callbacks.Remove(callback);
        }

        internal static void Dispatch(Action<IActivityLifecycleCallbacks> step)
        {
            IActivityLifecycleCallbacks[] list;
            lock (Gate) list = callbacks.ToArray();
            foreach (var c in list) step(c);
        }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    internal static class MainThread
    {
        /// <summary>Runs action on the main thread later (at once when no main loop is set).</summary>
        internal static void Post(Action action)
        {
            var ctx = Application.SynchronizationContext;
            if (ctx == null) action();
            else ctx.Post(_ => action(), null);
        }

        /// <summary>Runs action on the main thread: at once when already there (or no main loop is set), else posted.</summary>
        internal static void Run(Action action)
        {
            var ctx = Application.SynchronizationContext;
            if (ctx == null || SynchronizationContext.Current == ctx) action();
            else ctx.Post(_ => action(), null);
        }
    }

    internal enum ActivityState { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

    public class Activity : ContextThemeWrapper
    {
        Window window;
        internal ActivityState State = ActivityState.Initialized;

        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Intent Intent { get; set; }
        public Application Application => (Application)Application.Context;
        public Window Window => window ??= new Window(this);
        public View CurrentFocus => window?.FocusedView;
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed => State == ActivityState.Destroyed;
        public string Title { get; set; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        // The base lifecycle methods keep the activity's state and tell the registered lifecycle callbacks, as
        // Android's do; an override calls them through base.
        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
            ActivityTasks.Add(this);
            State = ActivityState.Created;
            Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected internal virtual void OnStart()
        {
            State = ActivityState.Started;
            Application.Dispatch(c => c.OnActivityStarted(this));
        }

        protected internal virtual void OnRestart() { }

        protected internal virtual void OnResume()
        {
            State = ActivityState.Resumed;
            Application.Dispatch(c => c.OnActivityResumed(this));
        }

        protected internal virtual void OnPause()
        {
            State = ActivityState.Paused;
            Application.Dispatch(c => c.OnActivityPaused(this));
        }

        protected internal virtual void OnStop()
        {
            State = ActivityState.Stopped;
            Application.Dispatch(c => c.OnActivityStopped(this));
        }

        protected internal virtual void OnDestroy()
        {
            State = ActivityState.Destroyed;
            ActivityTasks.Remove(this);
            Application.Dispatch(c => c.OnActivityDestroyed(this));
        }

        protected internal virtual void OnNewIntent(Intent intent) { }
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public void RequestPermissions(string[] permissions, int requestCode) =>
            MainThread.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(_ => Permission.Granted).ToArray()));

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.From(this).Inflate(layoutResID, null));
        public virtual void SetContentView(View view) => Window.SetContentView(view);

        public View FindViewById(int id) => window?.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public void RunOnUiThread(Action action) => MainThread.Run(action);

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            MainThread.Post(() => ActivityTasks.Finished(this));
        }

        public void FinishAndRemoveTask() => Finish();
        public void FinishAffinity() { foreach (var a in ActivityTasks.Live) a.Finish(); }

        /// <summary>Sends the task to the background: the activity is paused and stopped, not finished.</summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            MainThread.Post(() =>
            {
                var inst = new Instrumentation();
                foreach (var a in ActivityTasks.Live.Reverse())
                {
                    if (a.State == ActivityState.Resumed) inst.CallActivityOnPause(a);
                    if (a.State == ActivityState.Paused || a.State == ActivityState.Started) inst.CallActivityOnStop(a);
                }
            });
            return true;
        }

        public void StartActivityForResult(Intent intent, int requestCode) => StartActivity(intent);
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    /// <summary>Drives an activity's lifecycle (the device program plays the system through it).</summary>
    public class Instrumentation : Java.Lang.Object
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);
        public void CallActivityOnStart(Activity activity) => activity.OnStart();
        public void CallActivityOnRestart(Activity activity) => activity.OnRestart();
        public void CallActivityOnResume(Activity activity) => activity.OnResume();
        public void CallActivityOnPause(Activity activity) => activity.OnPause();
        public void CallActivityOnStop(Activity activity) => activity.OnStop();
        public void CallActivityOnDestroy(Activity activity) => activity.OnDestroy();

        public void CallActivityOnNewIntent(Activity activity, Intent intent)
        {
            activity.OnNewIntent(intent);
        }

        /// <summary>Brings a stopped or paused activity back to the front (restart, start, resume as needed).</summary>
        internal void BringToFront(Activity a)
        {
            if (a.State == ActivityState.Stopped) { CallActivityOnRestart(a); CallActivityOnStart(a); }
            if (a.State == ActivityState.Created) CallActivityOnStart(a);
            if (a.State == ActivityState.Started || a.State == ActivityState.Paused) CallActivityOnResume(a);
        }
    }

    /// <summary>The app's one task: its live activities, bottom first.</summary>
    internal static class ActivityTasks
    {
        static readonly object Gate = new object();
        static readonly List<Activity> stack = new List<Activity>();

        internal static Activity[] Live { get { lock (Gate) return stack.ToArray(); } }
        internal static Activity Top { get { lock (Gate) return stack.LastOrDefault(); } }

        internal static void Add(Activity a) { lock (Gate) if (!stack.Contains(a)) stack.Add(a); }
        internal static void Remove(Activity a) { lock (Gate) stack.Remove(a); }

        internal static int Started => Live.Count(a => a.State == ActivityState.Started || a.State == ActivityState.Resumed || a.State == ActivityState.Paused);
        internal static int Resumed => Live.Count(a => a.State == ActivityState.Resumed);

        /// <summary>Starts the activity an intent names (an explicit intent), or shows what the phone opens for an
        /// implicit one (a viewer, the contacts editor, ...).</summary>
        internal static void Start(Context from, Intent intent)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            var type = intent.Component?.Type;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                if (intent.Component != null)
                    throw new ActivityNotFoundException("Unable to find explicit activity class " + intent.Component.ClassName);
                Phone.Notice("activity", intent.ToString());
                return;
            }
            MainThread.Post(() => Launch(type, new Intent(intent)));
        }

        static void Launch(Type type, Intent intent)
        {
            var inst = new Instrumentation();
            var existing = Live.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            var flags = intent.Flags;
            if (existing != null && (flags & (ActivityFlags.SingleTop | ActivityFlags.ClearTop | ActivityFlags.ReorderToFront)) != 0)
            {
                if ((flags & ActivityFlags.ClearTop) != 0)
                    foreach (var above in Live.SkipWhile(a => a != existing).Skip(1).Reverse())
                        Close(above, inst);
                bool wasResumed = existing.State == ActivityState.Resumed;
                if (wasResumed) inst.CallActivityOnPause(existing);
                inst.CallActivityOnNewIntent(existing, intent);
                foreach (var other in Live.Where(a => a != existing && a.State == ActivityState.Resumed))
                    inst.CallActivityOnPause(other);
                Remove(existing); Add(existing);
                inst.BringToFront(existing);
                return;
            }
            if ((flags & ActivityFlags.ClearTask) != 0)
                foreach (var a in Live.Reverse()) Close(a, inst);
            var previous = Live.Where(a => a.State == ActivityState.Resumed).ToArray();
            foreach (var p in previous) inst.CallActivityOnPause(p);
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            inst.CallActivityOnCreate(activity, null);
            inst.CallActivityOnStart(activity);
            inst.CallActivityOnResume(activity);
            foreach (var p in previous) if (p.State == ActivityState.Paused) inst.CallActivityOnStop(p);
        }

        static void Close(Activity a, Instrumentation inst)
        {
            if (a.State == ActivityState.Resumed) inst.CallActivityOnPause(a);
            if (a.State == ActivityState.Paused || a.State == ActivityState.Started || a.State == ActivityState.Created) inst.CallActivityOnStop(a);
            if (a.State != ActivityState.Destroyed) inst.CallActivityOnDestroy(a);
        }

        /// <summary>Finish(): the activity goes, and the one below comes back if this one was in front.</summary>
        internal static void Finished(Activity a)
        {
            if (a.State == ActivityState.Destroyed) return;
            var inst = new Instrumentation();
            bool wasFront = a.State == ActivityState.Resumed;
            if (wasFront) inst.CallActivityOnPause(a);
            Remove(a);
            var below = Top;
            if (wasFront && below != null) inst.BringToFront(below);
            if (a.State != ActivityState.Stopped) inst.CallActivityOnStop(a);
            inst.CallActivityOnDestroy(a);
        }
    }

}

namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}

namespace Android.Views
{
    using Android.Content;

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
