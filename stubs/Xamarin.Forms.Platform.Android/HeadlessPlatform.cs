// Stand-in for the platform services that Forms.Init gives Xamarin.Forms on Android (AndroidPlatformServices, the
// Android ticker and DeviceInfo, the Application.Properties deserializer, the Looper's main thread, the registration of
// [assembly: Dependency]/ExportRenderer/ExportEffect, the page dialogs, the WebView's loading and the renderer that a
// touch reaches): Forms runs headless on the device program.
// The thread that calls Init is the main thread; its work waits in a queue that the device runs with RunPending.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using DeviceHub;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class HeadlessPlatform
    {
        static readonly object Gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        static int mainThreadId = -1;
        static object dialogSubscriber;   // MessagingCenter holds its subscribers weakly

        sealed class Timer
        {
            public long Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        /// <summary>True once the app asked to quit (Forms' QuitApplication).</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Gives Forms its platform services; the calling thread becomes the main thread. Calling it again (from
        /// Forms.Init after the device did) registers the assemblies loaded since.</summary>
        public static void Init()
        {
            if (mainThreadId == -1)
                mainThreadId = Environment.CurrentManagedThreadId;
            if (Environment.CurrentManagedThreadId == mainThreadId)
                SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            Device.PlatformServices = new PlatformServices();
            // The screen is always the fixed 411 x 891 dp portrait phone of ScreenInfo, unlike
            // Forms on Android, which reads the device's real display metrics and orientation.
            Device.Info = new ScreenInfo();
            // The idiom is always Phone here; Forms.Init on Android chooses Tablet when the
            // screen's smallest width is at least 600 dp.
            Device.SetIdiom(TargetIdiom.Phone);
            // Flow direction is fixed left to right, while Forms on Android takes it from the
            // device's layout direction, so a right-to-left locale gives RightToLeft there.
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.RegisterSingleton<IDeserializer>(new PropertiesDeserializer());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            RegisterAssemblies();
            SubscribePageDialogs();
        }

        /// <summary>Runs queued main-thread work and due timers until none is left or maxMilliseconds have passed.
        /// Returns whether it ran anything. An exception thrown by the work goes to the caller (the app crashes).</summary>
        public static bool RunPending(int maxMilliseconds)
        {
            long until = clock.ElapsedMilliseconds + maxMilliseconds;
            bool ran = false;
            while (true)
            {
                Action next = null;
                lock (Gate)
                {
                    if (queue.Count > 0)
                        next = queue.Dequeue();
                    else
                    {
                        long now = clock.ElapsedMilliseconds;
                        var timer = timers.Where(t => t.Due <= now).OrderBy(t => t.Due).FirstOrDefault();
                        if (timer != null)
                        {
                            timers.Remove(timer);
                            // A due timer runs only inside RunPending, one per pass of the loop,
                            // so its callback can come late; Forms on Android posts it to the main
                            // Looper, which runs it by itself. A callback that returns false drops
                            // the timer, as on Android.
                            next = () =>
                            {
                                if (!timer.Callback()) return;
                                timer.Due = clock.ElapsedMilliseconds + (long)timer.Interval.TotalMilliseconds;
                                lock (Gate) timers.Add(timer);
                            };
                        }
                    }
                }
                if (next == null) return ran;
                ran = true;
                next();
                if (clock.ElapsedMilliseconds >= until) return ran;
            }
        }

        /// <summary>The Application.Properties saved in the device's data folder (properties.json).</summary>
        public static IDictionary<string, object> LoadProperties()
        {
            var properties = new Dictionary<string, object>();
            lock (Gate)
            {
                if (!File.Exists(PropertiesFile)) return properties;
                try
                {
                    foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(PropertiesFile)))
                        properties[entry.Key] = FromText(entry.Value[0], entry.Value[1]);
                }
                catch (Exception e) when (e is JsonException || e is FormatException || e is ArgumentException)
                {
                    Phone.Notice("properties", "properties.json could not be read: " + e.Message);
                }
            }
            return properties;
        }

        /// <summary>Saves the Application.Properties: strings, bools, numbers and dates keep their type; any other value
        /// is kept as its text.</summary>
        public static void SaveProperties(IDictionary<string, object> properties)
        {
            var saved = new Dictionary<string, string[]>();
            foreach (var entry in properties.ToArray())
                saved[entry.Key] = ToText(entry.Value);
            lock (Gate)
            {
                File.WriteAllText(PropertiesFile + ".tmp", JsonSerializer.Serialize(saved, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(PropertiesFile + ".tmp", PropertiesFile, true);
            }
        }

        static string PropertiesFile => Phone.PathOf("properties.json");

        static string[] ToText(object value)
        {
            switch (value)
            {
                case null: return new[] { "Null", null };
                case DateTime date: return new[] { "DateTime", date.ToString("o", CultureInfo.InvariantCulture) };
                case DateTimeOffset date: return new[] { "DateTimeOffset", date.ToString("o", CultureInfo.InvariantCulture) };
                case IConvertible convertible when Type.GetTypeCode(value.GetType()) != TypeCode.Object:
                    return new[] { Type.GetTypeCode(value.GetType()).ToString(), convertible.ToString(CultureInfo.InvariantCulture) };
                default: return new[] { "String", value.ToString() };
            }
        }

        static object FromText(string type, string text)
        {
            switch (type)
            {
                case "Null": return null;
                case "DateTime": return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case "DateTimeOffset": return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                default: return Convert.ChangeType(text, Enum.Parse<TypeCode>(type), CultureInfo.InvariantCulture);
            }
        }

        static readonly Dictionary<WebView, System.ComponentModel.PropertyChangedEventHandler> webViews = new Dictionary<WebView, System.ComponentModel.PropertyChangedEventHandler>();

        /// <summary>The pages on the phone now (the device's screen, on the main thread). As the WebView renderer does, a
        /// WebView on a page that comes on loads its source, and loads again when its source changes while it is on.</summary>
        public static void Rendered(IEnumerable<Page> pages)
        {
            var now = new HashSet<WebView>();
            void Find(Element e)
            {
                if (e is WebView web) now.Add(web);
                foreach (var child in ((IElementController)e).LogicalChildren)
                    if (!(child is Page)) Find(child);
            }
            foreach (var page in pages) Find(page);
            foreach (var gone in webViews.Keys.Where(w => !now.Contains(w)).ToList())
            {
                gone.PropertyChanged -= webViews[gone];
                webViews.Remove(gone);
            }
            foreach (var web in now.Where(w => !webViews.ContainsKey(w)))
            {
                webViews[web] = (s, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) Load(web); };
                web.PropertyChanged += webViews[web];
                Load(web);
            }
        }

        /// <summary>The Android view that a touch on the element reaches: the control of the element's renderer (its
        /// registered one, else ButtonRenderer for a Button), made on the first touch and kept; its effects attach to it.
        /// Null when there is no renderer to make.</summary>
        public static global::Android.Views.View ViewOf(VisualElement element)
        {
            if (!(element.EffectControlProvider is IVisualElementRenderer renderer))
            {
                var context = global::Android.App.Application.Context;
                renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context)
                    ?? (element is Button ? new ButtonRenderer(context) : null);
                if (renderer == null) return null;
                renderer.SetElement(element);
            }
            return renderer.ViewGroup.GetChildAt(0) ?? renderer.View;
        }

        // Android's WebView loading its source: Navigating, then Navigated when the load ends, a failure when the page
        // cannot be had (no network, or an address other than this machine's).
        static async void Load(WebView web)
        {
            var source = web.Source;
            if (source == null) return;
            var url = (source as UrlWebViewSource)?.Url ?? (source as HtmlWebViewSource)?.BaseUrl ?? "about:blank";
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            web.SendNavigating(navigating);
            if (navigating.Cancel) return;
            var result = WebNavigationResult.Success;
            if (source is UrlWebViewSource)
            {
                try
                {
                    using (await Device.PlatformServices.GetStreamAsync(new Uri(url), CancellationToken.None).ConfigureAwait(false)) { }
                }
                catch (Exception e) when (e is HttpRequestException || e is UriFormatException || e is TaskCanceledException)
                {
                    result = WebNavigationResult.Failure;
                }
            }
            Post(() => web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result)));
        }

        static void Post(Action action)
        {
            lock (Gate) queue.Enqueue(action);
        }

        static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (Gate) timers.Add(new Timer { Due = clock.ElapsedMilliseconds + (long)interval.TotalMilliseconds, Interval = interval, Callback = callback });
        }

        // What an Android app's package holds: the assemblies loaded now and those the program refers to.
        static Assembly[] Assemblies()
        {
            var found = AppDomain.CurrentDomain.GetAssemblies().ToList();
            var seen = new HashSet<string>(found.Select(a => a.GetName().Name));
            for (int i = 0; i < found.Count; i++)
                foreach (var name in found[i].GetReferencedAssemblies())
                {
                    if (IsFramework(name.Name) || !seen.Add(name.Name)) continue;
                    try { found.Add(Assembly.Load(name)); } catch (Exception) { }
                }
            return found.Where(a => !a.IsDynamic && !IsFramework(a.GetName().Name)).ToArray();
        }

        static bool IsFramework(string name) => name == "mscorlib" || name == "netstandard" || name.StartsWith("System") || name.StartsWith("Microsoft");

        // ExportRenderer/ExportCell/ExportImageSourceHandler (HandlerAttribute), ExportFont, ExportEffect and
        // [assembly: Dependency] of every assembly; the Dependency ones again by hand in case DependencyService had
        // already looked before these assemblies were loaded.
        static void RegisterAssemblies()
        {
            Registrar.RegisterAll(new[] { typeof(HandlerAttribute), typeof(ExportFontAttribute) });
            var register = typeof(DependencyService).GetMethods().First(m => m.Name == nameof(DependencyService.Register) && m.GetGenericArguments().Length == 1);
            foreach (var assembly in Assemblies())
                foreach (var data in assembly.GetCustomAttributesData().Where(d => d.AttributeType == typeof(DependencyAttribute)))
                    if (data.ConstructorArguments.Count == 1 && data.ConstructorArguments[0].Value is Type implementor)
                        register.MakeGenericMethod(implementor).Invoke(null, null);
        }

        // Page.DisplayAlert / DisplayActionSheet / DisplayPromptAsync, shown as the phone's dialogs (DeviceHub.Phone.Ask).
        static void SubscribePageDialogs()
        {
            if (dialogSubscriber != null) return;
            var subscriber = dialogSubscriber = new object();
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, async (page, args) =>
            {
                var choices = args.Accept == null ? new[] { args.Cancel } : new[] { args.Accept, args.Cancel };
                var answer = await Phone.Ask("alert", args.Title, args.Message, null, choices.Where(c => c != null).ToArray());
                args.SetResult(answer != null && answer == args.Accept);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, async (page, args) =>
            {
                var choices = (args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Destruction, args.Cancel }).Where(c => c != null).ToArray();
                var answer = await Phone.Ask("actionsheet", args.Title, null, null, choices);
                args.SetResult(answer ?? args.Cancel);
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, async (page, args) =>
            {
                var answer = await Phone.Ask("prompt", args.Title, args.Message, args.InitialValue, args.Accept, args.Cancel);
                if (answer == null || answer == args.Cancel) { args.SetResult(null); return; }
                var text = answer == args.Accept ? args.InitialValue ?? "" : answer;
                args.SetResult(args.MaxLength >= 0 && text.Length > args.MaxLength ? text.Substring(0, args.MaxLength) : text);
            });
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => HeadlessPlatform.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Environment.CurrentManagedThreadId == mainThreadId) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    HeadlessPlatform.Post(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                    done.Wait();
                    if (error != null) throw error;
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        // A phone of 411 x 891 dp at 2.625 pixels a dp (1080 x 2340 pixels), held upright.
        sealed class ScreenInfo : DeviceInfo
        {
            public ScreenInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
            public override Size PixelScreenSize => new Size(411 * ScalingFactor, 891 * ScalingFactor);
            public override Size ScaledScreenSize => new Size(411, 891);
            public override double ScalingFactor => 2.625;
        }

        // Forms' animation clock: a 16 ms timer on the main thread while animations run.
        sealed class HeadlessTicker : Ticker
        {
            int generation;

            protected override void EnableTimer()
            {
                int mine = ++generation;
                StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (mine != generation) return false;
                    SendSignals();
                    return mine == generation;
                });
            }

            protected override void DisableTimer() => generation++;
        }

        // Device.Styles (TitleStyle, BodyStyle...) as Android's text appearances size them; the Application needs them.
        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                Style Text(double size) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
                return new ResourceDictionary
                {
                    [Device.Styles.TitleStyleKey] = Text(24),
                    [Device.Styles.SubtitleStyleKey] = Text(16),
                    [Device.Styles.BodyStyleKey] = Text(14),
                    [Device.Styles.CaptionStyleKey] = Text(12),
                    [Device.Styles.ListItemTextStyleKey] = Text(16),
                    [Device.Styles.ListItemDetailTextStyleKey] = Text(14),
                };
            }
        }

        sealed class PropertiesDeserializer : IDeserializer
        {
            public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult(LoadProperties());

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                SaveProperties(properties);
                return Task.CompletedTask;
            }
        }

        // The app's isolated storage: the folder isolated-storage in the device's data folder.
        sealed class FolderStorage : IIsolatedStorageFile
        {
            readonly string root = Phone.PathOf("isolated-storage");

            public FolderStorage() { Directory.CreateDirectory(root); }

            string Full(string path) => Path.Combine(root, path.TrimStart('/', '\\'));

            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        sealed class PlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            public bool IsInvokeRequired => Environment.CurrentManagedThreadId != mainThreadId;
            /// <summary>
            /// Always Light, whatever the device; Forms on Android reports Dark when the system is
            /// in night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// The action waits in the queue until RunPending runs it, even when the caller is
            /// already on the main thread; Forms on Android posts it to the main Looper, which runs
            /// it without being asked.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => Post(action);
            public Ticker CreateTicker() => new HeadlessTicker();
            /// <summary>
            /// Also loads the assemblies that the loaded ones refer to, and leaves out mscorlib,
            /// netstandard, System and Microsoft ones, while Forms on Android returns the
            /// AppDomain's loaded assemblies as they are.
            /// </summary>
            public Assembly[] GetAssemblies() => Assemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            public Color GetNamedColor(string name) => Color.Default;
            public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();
            /// <summary>
            /// Only reports the address to the device; Forms on Android starts an activity to view
            /// the URI.
            /// </summary>
            public void OpenUriAction(Uri uri) => Phone.Notice("open", uri.ToString());
            public void StartTimer(TimeSpan interval, Func<bool> callback) => HeadlessPlatform.StartTimer(interval, callback);

            public void QuitApplication()
            {
                QuitRequested = true;
                Phone.Notice("quit", "the app closed itself");
            }

            // Android's text sizes in dp.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Title: return 24;
                    default:
                        return typeof(Entry).IsAssignableFrom(targetElementType) || typeof(Editor).IsAssignableFrom(targetElementType)
                            || typeof(SearchBar).IsAssignableFrom(targetElementType) ? 18 : 14;
                }
            }

            // Only this machine can be reached, and only while the device's network is on.
            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                // Throws HttpRequestException when the device is offline or the address is not
                // loopback; Forms on Android fetches any address with HttpClient.
                if (!Phone.Online)
                    throw new HttpRequestException("No network.");
                if (!uri.IsLoopback)
                    throw new HttpRequestException("This device reaches no address but this machine's: " + uri);
                var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
            }

            // No native views here: a size from the text and font a view shows.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // An estimate from the text rather than a measurement, unlike Android, which
                // measures the renderer's native view: a Button of 10 characters at font size 14
                // asks 10 × 14 × 0.55 + 32 = 109 wide and, with no width constraint, 1 line, so 14
                // × 1.2 + 24 = 40.8 high.
                string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? (view as Editor)?.Text;
                double font = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? (view as Entry)?.FontSize ?? (view as Editor)?.FontSize ?? 14;
                double width = Math.Max(24, (text?.Length ?? 0) * font * 0.55 + (view is Label ? 0 : 32));
                if (!double.IsInfinity(widthConstraint) && widthConstraint > 0)
                    width = Math.Min(width, widthConstraint);
                double lines = text == null ? 1 : Math.Max(1, Math.Ceiling(text.Length * font * 0.55 / Math.Max(1, width)));
                double height = lines * font * 1.2 + (view is Label ? 0 : 24);
                return new SizeRequest(new Size(width, height));
            }
        }
    }
}
