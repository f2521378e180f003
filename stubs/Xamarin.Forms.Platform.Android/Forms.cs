// Stand-in for Xamarin.Forms.Forms, ExportRendererAttribute and ColorExtensions from Xamarin.Forms.Platform.Android:
// Forms.Init remembers the activity as Forms.Context and installs Forms' platform services (HeadlessPlatform); the main
// thread's queue it sets up also becomes Android's main thread (Android.App.Application.SynchronizationContext).
using System;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using AColor = global::Android.Graphics.Color;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>The context given to Init (the app's activity).</summary>
        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle) => Init(activity, bundle, null);

        public static void Init(Context activity, Bundle bundle, Assembly resourceAssembly)
        {
            Context = activity ?? throw new ArgumentNullException(nameof(activity));
            HeadlessPlatform.Init();
            if (global::Android.App.Application.SynchronizationContext == null && SynchronizationContext.Current != null)
                global::Android.App.Application.SynchronizationContext = SynchronizationContext.Current;
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : base(handler, target, supportedVisuals) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        static int Channel(double v) => (int)Math.Round(Math.Clamp(v, 0, 1) * 255);

        /// <summary>The Forms colour as an Android colour (Color.Default gives transparent).</summary>
        public static AColor ToAndroid(this Color self) =>
            self.IsDefault ? AColor.Transparent : new AColor(Channel(self.A), Channel(self.R), Channel(self.G), Channel(self.B));

        public static AColor ToAndroid(this Color self, Color defaultColor) => self.IsDefault ? defaultColor.ToAndroid() : self.ToAndroid();
    }
}
