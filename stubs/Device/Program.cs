// Stand-in for the Android phone that runs the app (the device stand-in, the program's start): it points the app at the
// server stand-in, starts the app's MainActivity, and then plays the phone's user: it prints the screen as text (Screen)
// after the start and after each command read from standard input, one a line, and runs the app's main thread
// (HeadlessPlatform) in between.
//   device [--server URL] [--data DIR] [--settle MS]
// Commands: tap N|TEXT, hold N|TEXT, type N|PLACEHOLDER TEXT..., enter [N], toggle N|TEXT, pick N|TEXT ITEM,
// select N|TEXT, drag N M, refresh [N], back, menu, answer TEXT, push JSON, open JSON, network on|off, home, resume,
// wait MS, screen, quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Acr.UserDialogs;
using DeviceHub;
using Plugin.PushNotification;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PhoneDevice
{
    public static class Program
    {
        /// <summary>Trials only (no 004 yet): the Forms Application that StartApp starts.</summary>
        public static Func<Application> TrialApp;

        static Screen screen;
        static IAppHost host;
        static bool background;   // the home button sent the app to the background
        static VisualElement focused;
        static int settleMs = 300;

        public static int Main(string[] args)
        {
            string server = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--server": server = args[i + 1]; break;
                    case "--data": Environment.SetEnvironmentVariable("CALBEVIO_DEVICE_DIR", Path.GetFullPath(args[i + 1])); break;
                    case "--settle": settleMs = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    default: Console.Error.WriteLine("usage: device [--server URL] [--data DIR] [--settle MS]"); return 2;
                }
            }
            // Android gives each app a folder of its own for its files (LocalApplicationData, which .NET reads from
            // XDG_DATA_HOME here): the folder app in the data folder.
            var appFolder = Phone.PathOf("app");
            Directory.CreateDirectory(appFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", appFolder);
            if (server != null)
            {
                // What a tester sets on the test settings page (the keys AppSettings.Init reads, stored unencrypted).
                var properties = HeadlessPlatform.LoadProperties();
                properties["appTestMode"] = true;
                properties["useBravetoApiLocalHost"] = true;
                properties["strLocalHostURL"] = server;
                HeadlessPlatform.SaveProperties(properties);
            }

            // The Twilio Voice SDK's classes in the app; the Twilio app's voice URL is the server's.
            Twilio.Voice.Sdk.Load(server == null ? null : new Uri(new Uri(server), "/twilio/voice"));

            try
            {
                if (server != null) UseServer(server);
                host = StartApp();
                Settle();
            }
            catch (Exception e) { return Crash(e); }
            Print();

            var lines = new BlockingCollection<string>();
            new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
            while (true)
            {
                try
                {
                    string line;
                    while (!lines.TryTake(out line, 20))
                    {
                        if (lines.IsCompleted) { line = "quit"; break; }
                        HeadlessPlatform.RunPending(50);
                    }
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    Console.WriteLine("> " + line);
                    if (line == "quit" || HeadlessPlatform.QuitRequested)
                    {
                        if (!background) host.Stop();
                        Settle();
                        Print();
                        return 0;
                    }
                    Run(line);
                    Settle();
                    Print();
                    if (HeadlessPlatform.QuitRequested)
                    {
                        if (!background) host.Stop();
                        Settle();
                        return 0;
                    }
                }
                catch (Exception e) { return Crash(e); }
            }
        }

        /// <summary>Starts the app as Android does: its MainActivity created, then OnCreate, OnStart, OnResume.</summary>
        static IAppHost StartApp()
        {
#if CALBEVIO_DROID
            IAppHost host = new ActivityHost(new CalbeVio.Droid.MainActivity());
#else
            // TODO: once 004_CalbeVioDroid builds, uncomment its ProjectReference in Device.csproj (which defines
            // CALBEVIO_DROID): the start is then new CalbeVio.Droid.MainActivity() through ActivityHost.
            if (TrialApp == null)
                throw new InvalidOperationException("No app to start: 004_CalbeVioDroid is not referenced yet and no trial app is set.");
            IAppHost host = new FormsAppHost(TrialApp);
#endif
            host.Start();
            return host;
        }

        // What a tester sets on the app and test settings pages, on every start: test mode on, the local host API at the
        // server's URL. AppSettings.Init reads them from the properties, but stops before them when a saved setting
        // cannot be decrypted (on every start after the first); so the pages' members are set too, before the app starts
        // its log receiver, its resolver primer and its API (Forms' platform first, for the members' defaults).
        static void UseServer(string server)
        {
#if CALBEVIO_DROID
            HeadlessPlatform.Init();
            CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.appTestMode = true;
            CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoApiLocalHost = true;
            CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.strLocalHostURL = server;
#endif
        }

        // An exception on the main thread ends the app, as on Android.
        static int Crash(Exception e)
        {
            Console.WriteLine("== crash: " + e.GetType().FullName + ": " + Screen.OneLine(e.Message));
            Console.Error.WriteLine(e);
            return 1;
        }

        static void Print()
        {
            if (Screen.Render()) Settle();
            screen = Screen.Capture(background);
            Console.Write(screen.ToString());
        }

        // Runs the main thread, with the pages shown on the phone as they come (Screen.Render), until the app has been
        // quiet for settleMs (nothing run there or on the thread pool, no loading indicator), 15 seconds at most (2 while a
        // sound plays on).
        static void Settle()
        {
            var clock = Stopwatch.StartNew();
            long quietSince = 0, completed = ThreadPool.CompletedWorkItemCount;
            while (clock.ElapsedMilliseconds < 15000)
            {
                bool busy = HeadlessPlatform.RunPending(100) | Screen.Render();
                busy |= ThreadPool.CompletedWorkItemCount != completed || ThreadPool.PendingWorkItemCount > 0 || UserDialogs.LoadingTitle != null;
                completed = ThreadPool.CompletedWorkItemCount;
                // A sound that plays on (a voicemail, a ring) keeps the app busy until it ends: the screen shows meanwhile.
                if (Phone.SoundsPlaying > 0 && UserDialogs.LoadingTitle == null && clock.ElapsedMilliseconds >= 2000) return;
                if (busy) quietSince = clock.ElapsedMilliseconds;
                else if (clock.ElapsedMilliseconds - quietSince >= settleMs) return;
                else Thread.Sleep(5);
            }
        }

        static void Pump(int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
                if (!HeadlessPlatform.RunPending((int)(milliseconds - clock.ElapsedMilliseconds)))
                    Thread.Sleep(5);
        }

        static void Run(string line)
        {
            var space = line.IndexOf(' ');
            var word = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (background && (word == "back" || word == "menu" || word == "answer"))
            {
                Say("the app is in the background (resume)");
                return;
            }
            switch (word)
            {
                case "tap": Tap(Find(rest)); break;
                case "hold": Hold(Find(rest)); break;
                case "type": { var (item, text) = FindWithText(rest, "entry", "editor", "search", "date", "time"); Type(item, text); break; }
                case "enter": Enter(rest.Length == 0 ? null : Find(rest)); break;
                case "toggle": Toggle(Find(rest)); break;
                case "pick": { var (item, text) = FindWithText(rest, "picker", "date", "time", "slider"); Pick(item, text); break; }
                case "select": Select(Find(rest, "row")); break;
                case "drag": Drag(rest); break;
                case "refresh": Refresh(rest.Length == 0 ? screen.Items.FirstOrDefault(i => i.Kind == "list") : Find(rest, "list")); break;
                case "back": Back(); break;
                case "menu": Menu(); break;
                case "answer": if (!Phone.Answer(rest)) Say("no dialog to answer"); break;
                case "push":
                    if (Json(rest) is var data && data != null)
                    {
                        if (!CrossPushNotification.Current.Deliver(data)) Say("push not delivered: the device is not registered for push");
                        else Firebase.Messaging.FirebaseMessagingService.Deliver(data);
                    }
                    break;
                case "open":
                    if (!(Json(rest) is var tapped) || tapped == null) break;
                    // The notification's intent brings the app back first.
                    if (background) { background = false; host.Resume(); }
                    CrossPushNotification.Current.Open(tapped);
                    break;
                case "network":
                    if (rest == "on" || rest == "off") Phone.Online = rest == "on";
                    else Say("network on|off");
                    break;
                case "home":
                    if (background) Say("the app is in the background already");
                    else { host.Stop(); background = true; }
                    break;
                case "resume":
                    if (!background) Say("the app is in the foreground already");
                    else { background = false; host.Resume(); }
                    break;
                case "wait": if (int.TryParse(rest, out var ms)) Pump(ms); else Say("wait MS"); break;
                case "screen": break;
                default: Say("unknown command; commands: tap, hold, type, enter, toggle, pick, select, drag, refresh, back, menu, answer, push, open, network, home, resume, wait, screen, quit"); break;
            }
        }

        static void Say(string message) => Console.WriteLine("! " + message);

        // N (a number on the last screen printed) or TEXT: the item named exactly so, else the first whose name holds it.
        static Item Find(string arg, params string[] kinds)
        {
            var items = screen.Items.Where(i => kinds.Length == 0 || kinds.Contains(i.Kind)).ToList();
            if (int.TryParse(arg, out var n))
                return screen.Items.FirstOrDefault(i => i.Index == n) ?? Missing(arg);
            var text = arg.Trim('"');
            return items.FirstOrDefault(i => string.Equals(i.Name, text, StringComparison.OrdinalIgnoreCase))
                ?? items.FirstOrDefault(i => text.Length > 0 && i.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? Missing(arg);
        }

        static Item Missing(string arg)
        {
            Say("nothing on the screen is " + arg);
            return null;
        }

        // "N TEXT", "\"NAME\" TEXT", or "NAME WORDS TEXT" where the longest run of first words naming an item wins.
        static (Item, string) FindWithText(string arg, params string[] kinds)
        {
            if (arg.StartsWith("\""))
            {
                var close = arg.IndexOf('"', 1);
                if (close > 0) return (Find(arg.Substring(1, close - 1), kinds), arg.Substring(close + 1).Trim());
            }
            var words = arg.Split(' ');
            if (int.TryParse(words[0], out _))
                return (Find(words[0], kinds), string.Join(" ", words.Skip(1)));
            for (int k = words.Length - 1; k >= 1; k--)
            {
                var name = string.Join(" ", words.Take(k));
                if (screen.Items.Any(i => kinds.Contains(i.Kind) && string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)))
                    return (Find(name, kinds), string.Join(" ", words.Skip(k)));
            }
            return (Find(words[0], kinds), string.Join(" ", words.Skip(1)));
        }

        static bool Usable(Item item)
        {
            if (item == null) return false;
            if (item.Target is VisualElement v && !v.IsEnabled || item.Target is MenuItem m && !m.IsEnabled || item.Target is Cell c && !c.IsEnabled
                || item.Owner is SwipeView s && !s.IsEnabled)
            {
                Say("[" + item.Index + "] is disabled");
                return false;
            }
            return true;
        }

        static void Tap(Item item)
        {
            if (!Usable(item)) return;
            if (item.Kind == "row") { Select(item); return; }
            switch (item.Target)
            {
                case Button b: b.SendPressed(); b.SendReleased(); b.SendClicked(); return;
                case ImageButton ib: ib.SendPressed(); ib.SendReleased(); ib.SendClicked(); return;
                case ISwipeItem swipeItem when item.Kind == "swipe": Swipe((SwipeView)item.Owner, swipeItem); return;
                case MenuItem menu: ((IMenuItemController)menu).Activate(); return;
                case Span span:
                    foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped((View)item.Owner);
                    return;
                case Page page when item.Owner is TabbedPage tabs: tabs.CurrentPage = page; return;
                case Dialog _: Phone.Answer(item.Name); return;
                case PopupPage popup: _ = popup.SendBackgroundClick(); return;
                case InputView _: case EntryCell _: Focus(item.Target as VisualElement); return;
                case Switch _: case CheckBox _: case RadioButton _: case SwitchCell _: Toggle(item); return;
            }
            if (item.Owner is View view)
            {
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
                return;
            }
            Say("[" + item.Index + "] cannot be tapped");
        }

        // A long press: the long click of the element's Android view; one that nothing takes ends as a tap, as on Android.
        static void Hold(Item item)
        {
            if (Usable(item) && !(item.Target is VisualElement element && HeadlessPlatform.ViewOf(element)?.PerformLongClick() == true)) Tap(item);
        }

        // A swipe that reveals the item (the swipe view's SwipeStarted and SwipeEnded, open), then a tap on it: its
        // Command with its CommandParameter and its Invoked event; the swipe view then closes unless its items remain open.
        static void Swipe(SwipeView swipe, ISwipeItem swipeItem)
        {
            var (items, direction) = new[] { (swipe.LeftItems, SwipeDirection.Right), (swipe.RightItems, SwipeDirection.Left),
                (swipe.TopItems, SwipeDirection.Down), (swipe.BottomItems, SwipeDirection.Up) }.First(s => s.Item1?.Contains(swipeItem) == true);
            var controller = (ISwipeViewController)swipe;
            controller.SendSwipeStarted(new SwipeStartedEventArgs(direction));
            controller.IsOpen = true;
            controller.SendSwipeEnded(new SwipeEndedEventArgs(direction, true));
            swipeItem.OnInvoked();
            if (items.SwipeBehaviorOnInvoked != SwipeBehaviorOnInvoked.RemainOpen) controller.IsOpen = false;
        }

        // Typing replaces the text (the phone's select-all then type), cut to MaxLength.
        static void Type(Item item, string text)
        {
            if (!Usable(item)) return;
            switch (item.Target)
            {
                case InputView input when input.IsReadOnly: Say("[" + item.Index + "] is read-only"); return;
                case InputView input:
                    Focus(input);
                    input.SetValueFromRenderer(InputView.TextProperty, text.Length > input.MaxLength ? text.Substring(0, input.MaxLength) : text);
                    return;
                case EntryCell cell: cell.Text = text; return;
                case DatePicker _: case TimePicker _: Pick(item, text); return;
                default: Say("[" + item.Index + "] cannot be typed into"); return;
            }
        }

        static void Focus(VisualElement element)
        {
            if (focused != null && focused != element) focused.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            focused = element;
            element?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        // The keyboard's enter (done/search) key, on the item or on the one last typed into.
        static void Enter(Item item)
        {
            var target = item?.Target ?? focused;
            switch (target)
            {
                case Entry entry: entry.SendCompleted(); return;
                case Editor editor: editor.SendCompleted(); return;
                case SearchBar search: search.OnSearchButtonPressed(); return;
                case EntryCell cell: cell.SendCompleted(); return;
                default: Say("nothing to send enter to"); return;
            }
        }

        static void Toggle(Item item)
        {
            if (!Usable(item)) return;
            switch (item.Target)
            {
                case Switch sw: sw.SetValueFromRenderer(Switch.IsToggledProperty, !sw.IsToggled); return;
                case CheckBox check: check.IsChecked = !check.IsChecked; return;
                case RadioButton radio: radio.IsChecked = true; return;
                case SwitchCell cell: cell.On = !cell.On; return;
                default: Say("[" + item.Index + "] cannot be toggled"); return;
            }
        }

        static void Pick(Item item, string value)
        {
            if (!Usable(item)) return;
            try
            {
                switch (item.Target)
                {
                    case Picker picker:
                        int index = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase))
                            ?? picker.Items.FirstOrDefault(i => value.Length > 0 && (i ?? "").IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0));
                        if (index < 0) Say("picker [" + item.Index + "] has no " + value);
                        else picker.SelectedIndex = index;
                        return;
                    case DatePicker date: date.Date = DateTime.Parse(value, CultureInfo.InvariantCulture); return;
                    case TimePicker time: time.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture); return;
                    case Slider slider:
                        ((ISliderController)slider).SendDragStarted();
                        slider.Value = double.Parse(value, CultureInfo.InvariantCulture);
                        ((ISliderController)slider).SendDragCompleted();
                        return;
                    case Stepper stepper: stepper.Value = double.Parse(value, CultureInfo.InvariantCulture); return;
                    default: Say("[" + item.Index + "] has nothing to pick"); return;
                }
            }
            catch (FormatException) { Say("not a value for [" + item.Index + "]: " + value); }
        }

        // A list row tapped: ListView as its renderer reports a tap; CollectionView selection by its SelectionMode.
        static void Select(Item item)
        {
            if (item == null) return;
            if (item.Kind != "row") { Say("[" + item.Index + "] is no list row"); return; }
            if (item.Owner is ListView list)
            {
                if (!list.IsEnabled || !((Cell)item.Target).IsEnabled) { Say("[" + item.Index + "] is disabled"); return; }
                if (item.Group >= 0) list.NotifyRowTapped(item.Group, item.Row, (Cell)item.Target);
                else list.NotifyRowTapped(item.Row, (Cell)item.Target);
            }
            else if (item.Owner is SelectableItemsView items)
            {
                if (items.SelectionMode == SelectionMode.Single) items.SelectedItem = item.Target;
                else if (items.SelectionMode == SelectionMode.Multiple)
                {
                    var selected = items.SelectedItems.ToList();
                    if (!selected.Remove(item.Target)) selected.Add(item.Target);
                    items.UpdateSelectedItems(selected);
                }
                else Say("the list of [" + item.Index + "] does not select");
            }
        }

        // A list row dragged (long tap, drag and drop) to the place of another row of the same list: drag N M.
        static void Drag(string arg)
        {
            var args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length != 2) { Say("drag N M"); return; }
            Item from = Find(args[0], "row"), to = Find(args[1], "row");
            if (from == null || to == null) return;
            if (from.Kind != "row" || to.Kind != "row" || from.Owner != to.Owner
                || !(from.Owner is Sharpnado.CollectionView.RenderedViews.CollectionView list) || !list.DragAndDrop(from.Row, to.Row))
                Say("[" + from.Index + "] cannot be dragged to [" + to.Index + "]");
        }

        static void Refresh(Item item)
        {
            if (item?.Target is ListView list) list.BeginRefresh();
            else if (item?.Target is RefreshView view) view.IsRefreshing = true;
            else Say("nothing to refresh");
        }

        // Android's back button: a dialog is dismissed, a popup closed (unless it handles back), then the modal page or
        // the page shown handles it (navigation pops, the flyout closes); a modal page not handling it is popped.
        static void Back()
        {
            var dialog = Phone.TopDialog;
            if (dialog != null) { Phone.Dismiss(dialog); return; }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed()) _ = PopupNavigation.Instance.RemovePageAsync(popup);
                return;
            }
            var main = Application.Current?.MainPage;
            var modal = main?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed()) _ = main.Navigation.PopModalAsync();
                return;
            }
            if (main == null || !main.SendBackButtonPressed())
                Say("back not handled: Android would close the app");
        }

        static void Menu()
        {
            Page page = Application.Current?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? Application.Current?.MainPage;
#pragma warning disable CS0618 // MasterDetailPage
            while (page != null)
            {
                if (page is FlyoutPage flyout) { flyout.IsPresented = true; return; }
                if (page is MasterDetailPage md) { md.IsPresented = true; return; }
                page = page is NavigationPage nav ? nav.CurrentPage : page is TabbedPage tabs ? tabs.CurrentPage : null;
            }
#pragma warning restore CS0618
            Say("this screen has no menu");
        }

        // A push message's data: the JSON object's values as text (as Firebase gives them).
        static IDictionary<string, object> Json(string json)
        {
            var data = new Dictionary<string, object>();
            try
            {
                using (var doc = JsonDocument.Parse(json.Length == 0 ? "{}" : json))
                    foreach (var p in doc.RootElement.EnumerateObject())
                        data[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException)
            {
                Say("not a JSON object: " + e.Message);
                return null;
            }
            return data;
        }
    }
}
