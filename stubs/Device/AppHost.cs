// Stand-in for Android starting and stopping the app (part of the device stand-in): the activity lifecycle that the
// phone drives (OnCreate, OnStart, OnResume; OnPause, OnStop; OnRestart, OnStart, OnResume), or, for trials without 004, a Forms Application started
// directly after HeadlessPlatform.Init.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PhoneDevice
{
    interface IAppHost
    {
        /// <summary>Starts the app in the foreground.</summary>
        void Start();

        /// <summary>Sends the app to the background (the app's sleep).</summary>
        void Stop();

        /// <summary>Brings the app back from the background (the app's resume).</summary>
        void Resume();
    }

    /// <summary>An Android activity driven through its lifecycle methods, which are protected on Android and are
    /// therefore called by name.</summary>
    sealed class ActivityHost : IAppHost
    {
        readonly object activity;

        public ActivityHost(object activity) { this.activity = activity; }

        public void Start()
        {
            Call("OnCreate", new object[] { null });
            Call("OnStart");
            Call("OnResume");
        }

        public void Stop()
        {
            Call("OnPause");
            Call("OnStop");
        }

        public void Resume()
        {
            Call("OnRestart");
            Call("OnStart");
            Call("OnResume");
        }

        void Call(string name, params object[] args)
        {
            var method = activity.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new MissingMethodException(activity.GetType().FullName, name);
            try
            {
                method.Invoke(activity, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }
    }

    /// <summary>A Forms Application made directly (trials): what LoadApplication and the activity's OnStart would do.</summary>
    sealed class FormsAppHost : IAppHost
    {
        readonly Func<Application> create;
        Application app;

        public FormsAppHost(Func<Application> create) { this.create = create; }

        public void Start()
        {
            HeadlessPlatform.Init();
            app = create();
            app.MainPage?.SendAppearing();
            app.SendStart();
        }

        public void Stop() => app?.SendSleep();

        public void Resume() => app?.SendResume();
    }
}
