/*
 * Hosts the app's main tabs and the toolbar that shows and picks the active public number.
 * CreateTabbedPages builds the Calls, Contacts, DialPad and Message pages, stores them and their
 * NavigationPage wrappers on App.Instance, and drops the Contacts and Message tabs when settings
 * turn them off. ResetNavigationStack pops every tab's pushed and modal pages back toward its
 * root, and OnCurrentPageChanged calls it on each tab switch before updating the page flags in
 * AppConstants. A ClearTabs message from MessagingCenter selects the first tab, and the toolbar
 * handler opens a popup to choose a public number and returns the choice.
 */
using FFImageLoading;
using NLog;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeVio.CustomControls;
using CalbeVio.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeDashBoard : CustomTabbedPage
    {
        // NLog Variables
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public NavigationPage messageChat;
        /// <summary>
        /// Keeps ResetNavigationStack from overlapping itself; it is set before the main-thread
        /// work is queued and cleared in that work's finally block, or in the outer catch if
        /// queuing throws.
        /// </summary>
        public bool ResetStackBusy;
        /// <summary>
        /// Raises a property change only when a different command instance is assigned, so bindings
        /// are not notified again for the same command.
        /// </summary>
        public ICommand NavigateCommand
        {
            get => _navigateCommand;
            set
            {
                if (Equals(_navigateCommand, value))
                    return;
                _navigateCommand = value;
                OnPropertyChanged(nameof(NavigateCommand));
            }
        }
        ICommand _navigateCommand;

        public HomeDashBoard()
        {
            try
            {
                InitializeComponent();

                // The command gets a page Type, builds it with Activator through its public
                // parameterless constructor, casts it to Page and pushes it on this page's own
                // navigation stack.
                NavigateCommand = new Command<Type>(async (Type pageType) =>
                {
                    var page = (Page)Activator.CreateInstance(pageType);
                    await Navigation.PushAsync(page);
                });
                // Tabs are built before the ClearTabs subscription, and FirstTime is true so the
                // teardown of earlier pages is skipped.
                CreateTabbedPages(true);
                Listen(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void resetChildren()
        {
            try
            {
                // Children[0] is always the Calls tab, because it is added first and never
                // removed; if there are no tabs the index throws and is logged.
                CurrentPage = Children[0];
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void CreateTabbedPages(bool FirstTime)
        {
            try
            {
                Logger.Debug("");

                // On a rebuild the old tabs are removed and every App.Instance page, view model
                // and wrapper field is cleared before new ones are made.
                if (!FirstTime)
                {
                    while (Children.Count > 0)
                    {
                        Children.RemoveAt(0);
                    }

                    // Setting Parent to null detaches each old root page from its NavigationPage
                    // before the references are dropped.
                    App.Instance.oCallsPage.Parent = null;
                    App.Instance.oContactsPage.Parent = null;
                    App.Instance.oDialPadPage.Parent = null;
                    App.Instance.oMessagePage.Parent = null;

                    App.Instance.oCallsPage.oCallsPageViewModel = null;
                    App.Instance.oContactsPage.oContactsPageViewModel = null;
                    App.Instance.oDialPadPage.oDialPadPageViewModel = null;
                    App.Instance.oMessagePage.oMessagePageViewModel = null;

                    App.Instance.oCallsPage = null;
                    App.Instance.oContactsPage = null;
                    App.Instance.oDialPadPage = null;
                    App.Instance.oMessagePage = null;

                    App.Instance.oCallsNavPage = null;
                    App.Instance.oContactsNavPage = null;
                    App.Instance.oDialPadNavPage = null;
                    App.Instance.oMessageNavPage = null;
                }

                App.Instance.oCallsPage = new CallsPage();
                App.Instance.oContactsPage = new ContactsPage();
                App.Instance.oDialPadPage = new DialPadPage();
                App.Instance.oMessagePage = new MessagePage();

                // Each root page gets its own NavigationPage, so every tab keeps a separate
                // navigation stack.
                App.Instance.oCallsNavPage = new NavigationPage(App.Instance.oCallsPage);
                App.Instance.oContactsNavPage = new NavigationPage(App.Instance.oContactsPage);
                App.Instance.oDialPadNavPage = new NavigationPage(App.Instance.oDialPadPage);
                App.Instance.oMessageNavPage = new NavigationPage(App.Instance.oMessagePage);

                Children.Add(App.Instance.oCallsNavPage);
                Children.Add(App.Instance.oContactsNavPage);
                Children.Add(App.Instance.oDialPadNavPage);
                Children.Add(App.Instance.oMessageNavPage);

                // Moves each root page's title and icon onto its wrapper so the tab bar shows
                // them, then blanks the root title; from here on CurrentPage.Title is the
                // wrapper's title, such as "Calls".
                for (int i = 0; i < Children.Count; i++)
                {
                    NavigationPage nav = Children[i] as NavigationPage;
                    nav.Title = nav.RootPage.Title;
                    nav.RootPage.Title = "";
                    nav.Icon = nav.RootPage.Icon;
                }

                // The tabs are removed only after all four were built and titled, so the pages
                // stay on App.Instance even when their tab is hidden; this leaves between two and
                // four tabs.
                if (!ViewModels.Settings.AppSettingsPageViewModel.useContacts)
                {
                    Children.Remove(App.Instance.oContactsNavPage);
                }

                if (!AppSettings.SMSEnabled)
                {
                    Children.Remove(App.Instance.oMessageNavPage);
                }

                // When the app was opened from a notification, the stacks are reset and the
                // Message tab is selected, unless it or the chat page is already current; the
                // switch is queued on the main thread.
                if (AppConstants.IsNotificationOpened)
                {
                    try
                    {
                        Logger.Debug("");

                        if (App.Instance.oMessageNavPage != null &&
                            CurrentPage != App.Instance.oMessageNavPage &&
                            CurrentPage != App.Instance.oChatPage)
                        {
                            ResetNavigationStack();
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CurrentPage = App.Instance.oMessageNavPage;
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }

                    // CheckNewTexts is sent whenever the notification flag is set, whether or not
                    // the tab switch happened.
                    MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.CheckNewTexts.ToString());
                }

                // Forces a full collection so the pages dropped during a rebuild can be reclaimed
                // at once.
                GC.Collect();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns at once while a reset is already pending, so tab changes that come close
        /// together queue only one reset.
        /// </summary>
        public void ResetNavigationStack()
        {
            if (ResetStackBusy)
            {
                return;
            }

            ResetStackBusy = true;

            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // ToList takes a snapshot of the tabs, and the foreach cast needs every
                        // child to be a NavigationPage, as CreateTabbedPages adds them; pops run
                        // without animation and are not awaited.
                        foreach (NavigationPage nav in Children.ToList())
                        {
                            if (nav.Navigation.ModalStack.Count > 1)
                            {
                                nav.Navigation.PopModalAsync(false);
                            }

                            // The check uses the current tab's title, not the title of nav, so
                            // while the Contacts tab is selected no tab's pushed pages are popped;
                            // from Calls, a Contacts stack two pages deep is popped to its root.
                            if (nav.Navigation.NavigationStack.Count > 1 && CurrentPage.Title != "Contacts")
                            {
                                nav.Navigation.PopToRootAsync(false);
                            }
                        }

                        // After the tabs, the tabbed page's own stack is handled the same way,
                        // which clears pages pushed by NavigateCommand.
                        if (Navigation.ModalStack.Count > 1)
                        {
                            Navigation.PopModalAsync(false);
                        }

                        if (Navigation.NavigationStack.Count > 1)
                        {
                            Navigation.PopToRootAsync(false);
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                    finally
                    {
                        // Runs on the normal return and after an exception alike, so the next
                        // reset is never blocked.
                        ResetStackBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                ResetStackBusy = false;
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Passing true subscribes this page to ClearTabs, and false removes that subscription.
        /// </summary>
        public void Listen(bool subscribe)
        {
            if (subscribe)
            {
                MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.ClearTabs.ToString(), (x) =>
                    {
                        resetChildren();
                    });
                return;
            }
            MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.ClearTabs.ToString());
        }

        public void ShowPublicNumberPicker(bool Show)
        {
            // Needs at least one toolbar item; when Show is false the first item is disabled and
            // its text set to null.
            Device.BeginInvokeOnMainThread(() =>
            {
                int index = 0;
                try
                {
                    ToolbarItems[index].IsEnabled = Show;
                    ToolbarItems[index].Text = (Show) ? App.Instance.AppStates.ActivePublicNumberFriendly : null;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            });
        }

        /// <summary>
        /// Only refreshes the first toolbar item's text and leaves its enabled state unchanged.
        /// </summary>
        public void SetActivePublicNumberDisplay()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        ToolbarItems[0].Text = App.Instance.AppStates.ActivePublicNumberFriendly;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task<string> ChoosePublicNumber(bool ShowAll = false, ToolbarItem toolbarItem = null)
        {
            try
            {
                // Runs off the UI thread and returns early if any popup is already on the stack or
                // the picker flag is set; otherwise it pushes the picker and loops until
                // AllVumbersPopupOpened is false.
                await Task.Run(async () =>
                {
                    if (PopupNavigation.Instance.PopupStack.Any() ||
                       AppConstants.AllVumbersPopupOpened)
                    {
                        return;
                    }

                    await PopupNavigation.Instance.PushAsync(new AllVumbersMasterDetailedPage(ShowAll, toolbarItem));

                    while (AppConstants.AllVumbersPopupOpened)
                    {
                        if (!AppConstants.AllVumbersPopupOpened)
                        {
                            break;
                        }
                    }
                    return;
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // The result is read from AppConstants after the task, so when no popup was shown this
            // returns the value stored by an earlier choice.
            return AppConstants.AllVumbersResult;
        }

        public void tbiConnectedSet(bool Connected)
        {
        }

        protected async override void OnCurrentPageChanged()
        {
            // Every tab switch first resets the stacks and then runs the base handler.
            ResetNavigationStack();
            base.OnCurrentPageChanged();

            try
            {
                if (CurrentPage == null)
                {
                    AppConstants.InCallsPage = true;
                }
                else
                {
                    // A null page counts as Calls, and so does an empty title. InContactsPage is
                    // updated only when a page is current, so selecting Contacts sets InCallsPage
                    // false and InContactsPage true.
                    AppConstants.InCallsPage = (CurrentPage.Title == "Calls" || string.IsNullOrEmpty(CurrentPage.Title));
                    AppConstants.InContactsPage = (CurrentPage.Title == "Contacts");
                }

                if (AppConstants.InContactsPage)
                {
                    if (DeviceContacts.Retrieving)
                    {
                        // If contacts are still being read when the Contacts tab opens, a loading
                        // dialog is shown.
                        Utilities.ShowUserDialog("Loading...");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Disables toolbarName while the picker is open; the finally block turns it back on
        /// whether the call succeeds or throws.
        /// </summary>
        public async void BravetoAll_Clicked(object sender, EventArgs e)
        {
            try
            {
                toolbarName.IsEnabled = false;
                var toolbarItem = (ToolbarItem)sender;

                if (CurrentPage == App.Instance.oContactsNavPage)
                {
                    // On the Contacts tab the contact list is reloaded before the picker opens
                    // with ShowAll set to true.
                    App.Instance.oContactsPage.TbiReloadContacts_Clicked(null, null);
                }

                await ChoosePublicNumber(true, toolbarItem);
            }
            catch (Exception ex)
            {
                toolbarName.IsEnabled = true;
                Logger.Error(ex);
            }
            finally
            {
                toolbarName.IsEnabled = true;
            }
        }
    }
}
