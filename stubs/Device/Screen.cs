// Stand-in for the phone's screen (part of the device stand-in): what the phone shows, as text. Notices since the last
// print, then one layer: the top dialog, else the loading indicator, else the top popup, else the top modal page, else
// the page shown (through flyout, tabs and navigation). Each thing that can be tapped, typed into, toggled, picked or
// selected gets a number, [N], that the device's commands use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Acr.UserDialogs;
using DeviceHub;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PhoneDevice
{
    /// <summary>A numbered thing on the screen.</summary>
    sealed class Item
    {
        public int Index;
        public string Kind;      // button, tap, entry, editor, search, switch, checkbox, radio, picker, date, time, slider,
                                 // toolbar, action, swipe, tab, row, list, choice, outside
        public string Name;      // what "TEXT" arguments are matched against
        public object Target;    // the element (for a CollectionView row: the item)
        public object Owner;     // a row's list, a tab's TabbedPage, a tap's View
        public int Group = -1, Row;
    }

    sealed class Screen
    {
        readonly StringBuilder text = new StringBuilder();
        public readonly List<Item> Items = new List<Item>();
        public Page Page;         // the page whose content is shown (null for a dialog or loading)
        int indent;
        bool quiet;               // inside a list row: its labels are already in the row's line

        public override string ToString() => text.ToString();

        /// <summary>The app's pages (main, navigation stacks, tabs, flyout, modals, popups) are on the phone: each is
        /// platform-enabled, as its renderer makes it on Android, so that the dialogs it asked for come up, and the
        /// platform hears which are on (their web views load). Returns whether any page was not yet.</summary>
        public static bool Render()
        {
            var pages = new List<Page>(PopupNavigation.Instance.PopupStack);
            var main = Application.Current?.MainPage;
            if (main != null) { pages.Add(main); pages.AddRange(main.Navigation.ModalStack); }
            bool changed = false;
            for (int i = 0; i < pages.Count; i++)
            {
                // Only the IsPlatformEnabled flag is set here, and no renderer or native view is
                // made, unlike Xamarin.Forms on Android, where each page's renderer builds its
                // native views.
                if (!pages[i].IsPlatformEnabled) { pages[i].IsPlatformEnabled = true; changed = true; }
                pages.AddRange(((IElementController)pages[i]).LogicalChildren.OfType<Page>());
            }
            HeadlessPlatform.Rendered(pages);
            return changed;
        }

        /// <summary>The screen; with home, the phone's home screen (the app in the background) and the notices.</summary>
        public static Screen Capture(bool home = false)
        {
            var s = new Screen();
            s.text.AppendLine("---- screen ----");
            foreach (var notice in Phone.TakeNotices())
                s.Line("notice " + OneLine(notice));
            var dialog = Phone.TopDialog;
            var loading = UserDialogs.LoadingTitle;
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            var main = Application.Current?.MainPage;
            var modal = main?.Navigation.ModalStack.LastOrDefault();
            // Only one layer is printed: a dialog, the loading indicator, a popup or a modal page
            // hides everything beneath it, whereas on Android a dialog or popup is drawn over the
            // page, which stays visible behind it.
            if (home)
                s.Line("== home screen: the app is in the background (resume)");
            else if (dialog != null)
            {
                s.Line("== dialog " + dialog.Kind + ": " + OneLine(dialog.Title));
                if (!string.IsNullOrEmpty(dialog.Message)) s.Line("label: " + OneLine(dialog.Message));
                if (dialog.Kind == "prompt") s.Line("text: " + OneLine(dialog.Text));
                foreach (var choice in dialog.Choices ?? new string[0])
                    s.Add("choice", choice, dialog, "choice: " + choice);
            }
            else if (loading != null)
                s.Line("== loading: " + OneLine(loading));
            else if (popup != null)
            {
                s.Page = popup;
                s.Line("== popup: " + (string.IsNullOrEmpty(popup.Title) ? popup.GetType().Name : OneLine(popup.Title)));
                if (popup.CloseWhenBackgroundIsClicked) s.Add("outside", "outside", popup, "outside the popup");
                s.Walk(popup.Content);
            }
            else if (modal != null)
                s.ShowPage(modal, "modal");
            else if (main != null)
                s.ShowPage(main, "page");
            else
                s.Line("== no app page");
            s.text.AppendLine("---- end ----");
            return s;
        }

        void ShowPage(Page page, string kind)
        {
            var path = new List<Page>();
            var tabs = new List<(TabbedPage, Page)>();
            bool hasMenu = false, menuOpen = false, canGoBack = false;
            NavigationPage navigation = null;
#pragma warning disable CS0618 // MasterDetailPage: the app's XAML still uses it
            while (page != null)
            {
                path.Add(page);
                if (page is FlyoutPage flyout)
                {
                    hasMenu = true; menuOpen = flyout.IsPresented;
                    // Only the flyout or the detail is walked, never both, so the detail is left
                    // out while the menu is open, though on an Android phone the drawer covers
                    // only part of the screen and the detail stays visible beside it.
                    page = menuOpen ? flyout.Flyout : flyout.Detail;
                }
                else if (page is MasterDetailPage md)
                {
                    hasMenu = true; menuOpen = md.IsPresented;
                    page = menuOpen ? md.Master : md.Detail;
                }
#pragma warning restore CS0618
                else if (page is TabbedPage tabbed)
                {
                    tabs.AddRange(tabbed.Children.Select(child => (tabbed, child)));
                    page = tabbed.CurrentPage;
                }
                else if (page is NavigationPage nav)
                {
                    navigation = nav;
                    canGoBack |= nav.StackDepth > 1;
                    page = nav.CurrentPage;
                }
                else if (page is CarouselPage carousel)
                    page = carousel.CurrentPage;
                else
                    break;
            }
            var shown = path.Last();
            Page = shown;
            // The title in the bar: the page the innermost NavigationPage shows (a TabbedPage's own title), else the page's.
            var titled = navigation?.CurrentPage ?? shown;
            var title = string.IsNullOrEmpty(titled.Title) ? shown.Title : titled.Title;
            var hints = (hasMenu ? menuOpen ? " (menu open)" : " (menu)" : "") + (canGoBack ? " (back)" : "");
            Line("== " + (menuOpen ? "menu" : kind) + ": " + OneLine(title) + hints);
            foreach (var (tabbed, child) in tabs)
                Add("tab", child.Title, child, "tab: " + OneLine(child.Title) + (tabbed.CurrentPage == child ? " (shown)" : ""), tabbed);
            foreach (var item in path.SelectMany(p => p.ToolbarItems))
                Add("toolbar", MenuText(item), item, "toolbar: " + MenuText(item) + Disabled(item.IsEnabled));
            if (navigation != null && (NavigationPage.GetTitleView(titled) ?? NavigationPage.GetTitleView(shown)) is View titleView)
                Walk(titleView);
            if (shown is ContentPage content)
                Walk(content.Content);
            else
                foreach (var child in ((IElementController)shown).LogicalChildren)
                    Walk(child);
        }

        void Walk(Element e)
        {
            if (e == null || e is VisualElement hidden && !hidden.IsVisible) return;
            var view = e as View;
            bool tappable = view != null && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            string dis = e is VisualElement ve ? Disabled(ve.IsEnabled) : "";
            switch (e)
            {
                case Label label:
                    var labelText = LabelText(label);
                    if (tappable) Add("tap", labelText, label, "tap: " + labelText + dis, label);
                    else if (!quiet && labelText.Length > 0) Line("label: " + labelText);
                    if (label.FormattedText != null)
                        foreach (var span in label.FormattedText.Spans.Where(sp => sp.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                            Add("tap", span.Text, span, "link: " + OneLine(span.Text), label);
                    return;
                case Entry entry:
                    Add("entry", entry.Placeholder, entry, $"entry \"{OneLine(entry.Placeholder)}\": {Shown(entry.Text, entry.IsPassword)}{dis}");
                    return;
                case Editor editor:
                    Add("editor", editor.Placeholder, editor, $"editor \"{OneLine(editor.Placeholder)}\": {OneLine(editor.Text)}{dis}");
                    return;
                case SearchBar search:
                    Add("search", search.Placeholder, search, $"search \"{OneLine(search.Placeholder)}\": {OneLine(search.Text)}{dis}");
                    return;
                case Button button:
                    var buttonText = string.IsNullOrEmpty(button.Text) ? Name(button) : OneLine(button.Text);
                    Add("button", buttonText, button, "button: " + buttonText + dis);
                    return;
                case ImageButton imageButton:
                    Add("button", Name(imageButton), imageButton, "button: " + Name(imageButton) + dis);
                    return;
                case Switch sw:
                    Add("switch", Name(sw), sw, "switch" + Named(sw) + ": " + (sw.IsToggled ? "on" : "off") + dis);
                    return;
                case CheckBox check:
                    Add("checkbox", Name(check), check, "checkbox" + Named(check) + ": " + (check.IsChecked ? "on" : "off") + dis);
                    return;
                case RadioButton radio:
                    var radioText = OneLine(radio.Content?.ToString());
                    Add("radio", radioText, radio, "radio: " + radioText + (radio.IsChecked ? " (on)" : " (off)") + dis);
                    return;
                case Picker picker:
                    // Up to 12 options are printed beside the selection, while on Android a Picker
                    // shows only the selected item until it is tapped and its list opens.
                    var options = string.Join(" | ", picker.Items.Take(12).Select(OneLine)) + (picker.Items.Count > 12 ? " | ..." : "");
                    Add("picker", picker.Title ?? Name(picker), picker, $"picker \"{OneLine(picker.Title)}\": {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? OneLine(picker.Items[picker.SelectedIndex]) : "-")} ({options}){dis}");
                    return;
                case DatePicker date:
                    Add("date", Name(date), date, "date: " + date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + dis);
                    return;
                case TimePicker time:
                    Add("time", Name(time), time, "time: " + time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture) + dis);
                    return;
                case Slider slider:
                    Add("slider", Name(slider), slider, FormattableString.Invariant($"slider: {slider.Value:0.##} ({slider.Minimum:0.##}..{slider.Maximum:0.##}){dis}"));
                    return;
                case Stepper stepper:
                    Add("slider", Name(stepper), stepper, FormattableString.Invariant($"stepper: {stepper.Value:0.##} ({stepper.Minimum:0.##}..{stepper.Maximum:0.##}){dis}"));
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning) Line("busy");
                    return;
                case ProgressBar progress:
                    Line(FormattableString.Invariant($"progress: {progress.Progress * 100:0}%"));
                    return;
                case WebView web:
                    Line("web: " + OneLine((web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.Html));
                    return;
                case Image image:
                    if (tappable) Add("tap", Name(image), image, "image: " + Name(image) + dis, image);
                    return;
                case ListView list:
                    WalkList(list);
                    return;
                case ItemsView items:
                    WalkItems(items);
                    return;
                case RefreshView refresh:
                    Add("list", Name(refresh), refresh, "refreshable" + (refresh.IsRefreshing ? " (refreshing)" : ""));
                    break;
                case SwipeView swipe:
                    // Each item the swipe reveals, with the swipe view as its owner (a disabled swipe view does not swipe).
                    foreach (var swipeItem in new[] { swipe.LeftItems, swipe.RightItems, swipe.TopItems, swipe.BottomItems }.Where(i => i != null).SelectMany(i => i))
                        if (swipeItem is SwipeItem si && si.IsVisible) Add("swipe", si.Text, si, "swipe: " + MenuText(si) + Disabled(swipe.IsEnabled && si.IsEnabled), swipe);
                        else if (swipeItem is SwipeItemView siv && siv.IsVisible) Add("swipe", SwipeName(siv), siv, "swipe: " + SwipeName(siv) + Disabled(swipe.IsEnabled && siv.IsEnabled), swipe);
                    break;
            }
            if (tappable)
            {
                Add("tap", Name(view), view, "tap: " + Name(view) + dis, view);
                indent++;
            }
            foreach (var child in ((IElementController)e).LogicalChildren)
                Walk(child);
            if (tappable) indent--;
        }

        void WalkList(ListView list)
        {
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            WalkHeader(list.Header, list.HeaderTemplate);
            int count = list.IsGroupingEnabled ? Enumerable.Range(0, templated.Count).Sum(g => templated.GetGroup(g).Count) : templated.Count;
            var line = "list: " + count + " rows" + (list.IsRefreshing ? " (refreshing)" : "") + Disabled(list.IsEnabled);
            if (list.IsPullToRefreshEnabled && list.RefreshAllowed) Add("list", Name(list), list, line + " (pull to refresh)");
            else Line(line);
            indent++;
            // Rows are printed up to 100 whatever the screen size, and the rest are only counted,
            // whereas a ListView on Android makes views just for the rows that fit on screen and
            // more as it scrolls.
            int shown = 0;
            if (list.IsGroupingEnabled)
                for (int g = 0; g < templated.Count && shown < 100; g++)
                {
                    var group = templated.GetGroup(g);
                    Line("group: " + CellText(group.HeaderContent));
                    for (int i = 0; i < group.Count && shown < 100; i++, shown++)
                        Row(list, g, i, group[i]);
                }
            else
                for (int i = 0; i < templated.Count && shown < 100; i++, shown++)
                    Row(list, -1, i, templated[i]);
            if (shown < count) Line("... " + (count - shown) + " more rows");
            indent--;
            WalkHeader(list.Footer, list.FooterTemplate);
        }

        void WalkHeader(object header, DataTemplate template)
        {
            if (header is View view) Walk(view);
            else if (header != null && template != null && template.CreateContent() is View made) { made.BindingContext = header; Walk(made); }
            else if (header != null) Line("label: " + OneLine(header.ToString()));
        }

        void Row(ListView list, int group, int row, Cell cell)
        {
            var summary = CellText(cell);
            var item = Add("row", summary, cell, "row: " + summary + Disabled(cell.IsEnabled), list);
            item.Group = group;
            item.Row = row;
            indent++;
            bool wasQuiet = quiet;
            quiet = true;
            switch (cell)
            {
                case ViewCell viewCell: Walk(viewCell.View); break;
                case SwitchCell switchCell: Add("switch", switchCell.Text, switchCell, "switch " + OneLine(switchCell.Text) + ": " + (switchCell.On ? "on" : "off")); break;
                case EntryCell entryCell: Add("entry", entryCell.Label, entryCell, $"entry \"{OneLine(entryCell.Label)}\": {OneLine(entryCell.Text)}"); break;
            }
            foreach (var action in cell.ContextActions)
                Add("action", MenuText(action), action, "action: " + MenuText(action) + Disabled(action.IsEnabled));
            quiet = wasQuiet;
            indent--;
        }

        void WalkItems(ItemsView items)
        {
            var all = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var grouped = items is GroupableItemsView g && g.IsGrouped;
            int count = grouped ? all.Sum(group => (group as IEnumerable)?.Cast<object>().Count() ?? 0) : all.Count;
            Line("list: " + count + " rows");
            if (count == 0)
            {
                if (items.EmptyView is View emptyView) Walk(emptyView);
                else if (items.EmptyView != null) Line("label: " + OneLine(items.EmptyView.ToString()));
                return;
            }
            indent++;
            int shown = 0;
            foreach (var entry in all)
            {
                if (shown >= 100) break;
                if (!grouped) { ItemRow(items, items.ItemTemplate, entry); shown++; continue; }
                var header = Made(items, ((GroupableItemsView)items).GroupHeaderTemplate, entry);
                Line("group: " + (header != null ? Texts(header) : OneLine(entry.ToString())));
                foreach (var member in (entry as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
                {
                    if (shown++ >= 100) break;
                    ItemRow(items, items.ItemTemplate, member);
                }
            }
            if (shown < count) Line("... " + (count - shown) + " more rows");
            indent--;
        }

        void ItemRow(ItemsView items, DataTemplate template, object entry)
        {
            var view = Made(items, template, entry) ?? new Label { Text = entry?.ToString(), BindingContext = entry };
            var summary = Texts(view);
            Add("row", summary, entry, "row: " + summary, items);
            indent++;
            bool wasQuiet = quiet;
            quiet = true;
            Walk(view);
            quiet = wasQuiet;
            indent--;
        }

        // A row's view, made from the template with the item as its BindingContext, in the list (for resources and
        // RelativeSource bindings).
        static View Made(ItemsView items, DataTemplate template, object entry)
        {
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(entry, items);
            var made = template?.CreateContent();
            var view = made as View ?? (made as ViewCell)?.View;
            if (view == null) return null;
            view.Parent = items;
            view.BindingContext = entry;
            return view;
        }

        Item Add(string kind, string name, object target, string line, object owner = null)
        {
            var item = new Item { Index = Items.Count + 1, Kind = kind, Name = name ?? "", Target = target, Owner = owner };
            Items.Add(item);
            Line("[" + item.Index + "] " + line);
            return item;
        }

        void Line(string line) => text.Append(' ', indent * 2).AppendLine(line);

        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case null: return "";
                case TextCell t: return string.Join(" | ", new[] { t.Text, t.Detail }.Where(x => !string.IsNullOrEmpty(x)).Select(OneLine));
                case ViewCell v: return Texts(v.View);
                case SwitchCell s: return OneLine(s.Text);
                case EntryCell e: return OneLine(e.Label);
                default: return cell.GetType().Name;
            }
        }

        // The visible labels' texts under an element, joined.
        static string Texts(Element e)
        {
            var texts = new List<string>();
            void Collect(Element x)
            {
                if (x is VisualElement v && !v.IsVisible) return;
                if (x is Label l) { var t = LabelText(l); if (t.Length > 0) texts.Add(t); return; }
                foreach (var child in ((IElementController)x).LogicalChildren) Collect(child);
            }
            if (e != null) Collect(e);
            var joined = string.Join(" | ", texts);
            return joined.Length > 160 ? joined.Substring(0, 157) + "..." : joined;
        }

        static string LabelText(Label label) =>
            OneLine(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);

        // A view's name: AutomationId, ClassId, x:Name (StyleId), an image's file, else its labels or its type.
        static string Name(Element e)
        {
            var name = e.AutomationId ?? e.ClassId ?? e.StyleId;
            if (string.IsNullOrEmpty(name))
                name = (e as Image)?.Source is FileImageSource file ? file.File : (e as ImageButton)?.Source is FileImageSource f2 ? f2.File : null;
            if (string.IsNullOrEmpty(name) && !(e is Image)) name = Texts(e);
            return string.IsNullOrEmpty(name) ? e.GetType().Name : name;
        }

        // A swipe item view's name: its labels, else its icon's file ("ic_call_green" for resource://...ic_call_green.svg).
        static string SwipeName(SwipeItemView item)
        {
            var name = Name(item);
            Image Icon(Element e) => e as Image ?? ((IElementController)e).LogicalChildren.Select(Icon).FirstOrDefault(i => i != null);
            var source = Icon(item)?.Source is FileImageSource file ? file.File : Icon(item)?.Source?.ToString();
            if (name != nameof(SwipeItemView) || string.IsNullOrEmpty(source)) return name;
            source = System.IO.Path.GetFileNameWithoutExtension(source);
            return source.Substring(source.LastIndexOf('.') + 1);
        }

        static string Named(Element e)
        {
            var name = e.AutomationId ?? e.ClassId ?? e.StyleId;
            return string.IsNullOrEmpty(name) ? "" : " " + name;
        }

        static string MenuText(MenuItem item) =>
            !string.IsNullOrEmpty(item.Text) ? OneLine(item.Text) : item.IconImageSource is FileImageSource f ? f.File : item.AutomationId ?? "";

        static string Disabled(bool enabled) => enabled ? "" : " (disabled)";

        /// <summary>
        /// A password shows one asterisk per character, whereas an Android password field masks its
        /// characters with dots.
        /// </summary>
        static string Shown(string text, bool password) => password ? new string('*', text?.Length ?? 0) : OneLine(text);

        public static string OneLine(string s) => (s ?? "").Replace("\r\n", " / ").Replace('\n', ' ').Replace('\r', ' ').Trim();
    }
}
