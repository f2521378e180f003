/*
 * Hosts the app's main tabbed screen. It builds four navigation tabs around pages stored on
 * App.Instance, hides the contacts and messaging tabs when settings turn them off, and switches to
 * the messaging tab when the app was opened from a notification. Every tab change pops each tab's
 * navigation and modal stacks back toward the root, and a busy flag drops resets that overlap. A
 * MessagingCenter subscription to ClearTabs selects the first tab again. The toolbar shows the
 * active public number through the view model, and its button opens a number-choosing popup whose
 * result is read from AppConstants.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Linq;
using NLog;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using CalbeVio.ViewModels.Menu;
using CalbeVio.ViewModels.Settings;
using CalbeVio.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Views.TextMessage;
using System.Collections.Generic;

namespace CalbeVio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeDashBoard : CustomTabbedPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public NavigationPage messageChat;
        /// <summary>
        /// Same instance as BindingContext; the toolbar methods below write ToolbarEnabled and
        /// ToolBarTxt on it, so bound toolbar views update.
        /// </summary>
        public HomeDashBoardViewModel ohomeDashBoardViewModel;

        private ICommand _navigateCommand;
        /// <summary>
        /// The setter ignores a value equal to the current one, so OnPropertyChanged is raised only
        /// on a real change.
        /// </summary>
        public ICommand NavigateCommand
        {
            get { return _navigateCommand; }
            set
            {
                if (Equals(_navigateCommand, value)) {
                    return;
                }
                _navigateCommand = value;
                OnPropertyChanged();
            }
        }

        public HomeDashBoard()
        {
            try
            {
                InitializeComponent();

                // Assigned after InitializeComponent, so the bindings declared in XAML resolve
                // against this view model.
                BindingContext = ohomeDashBoardViewModel = new HomeDashBoardViewModel();

                // The command takes a page Type, builds it with its parameterless constructor and
                // pushes it on this page's navigation. A type without that constructor, or one
                // that is not a Page, raises an exception that is logged rather than thrown.
                NavigateCommand = new Command<Type>(async pageType =>
                    {
                        try
                        {
                            var page = (Page) Activator.CreateInstance(pageType);
                            await Navigation.PushAsync(page);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    }
                );

                // Tab pages
                CreateTabbedPages(true);
                // Subscribes to ClearTabs; Listen(false) is the matching call that removes the
                // subscription.
                Listen(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Children[0] is the calls tab, because it is added first and never removed. With no
        /// children the indexer throws, and the error is only logged.
        /// </summary>
        public void resetChildren()
        {
            try
            {
                CurrentPage = Children[0];
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// With FirstTime false it first tears down the current tabs, then always builds fresh
        /// pages. The page and navigation-page references are shared on App.Instance, so other code
        /// reaches the tabs through them.
        /// </summary>
        public void CreateTabbedPages(bool FirstTime)
        {
            try
            {
                Logger.Debug("");
                if (!FirstTime)
                {
                    // Removes every existing tab. It then detaches the old pages, drops their view
                    // models and clears the App.Instance references, so nothing keeps the previous
                    // instances alive.
                    while (this.Children.Count > 0)
                    {
                        this.Children.RemoveAt(0);
                    }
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
                App.Instance.oCallsNavPage = new NavigationPage(App.Instance.oCallsPage);
                App.Instance.oContactsNavPage = new NavigationPage(App.Instance.oContactsPage);
                App.Instance.oDialPadNavPage = new NavigationPage(App.Instance.oDialPadPage);
                App.Instance.oMessageNavPage = new NavigationPage(App.Instance.oMessagePage);

                Children.Add(App.Instance.oCallsNavPage);
                Children.Add(App.Instance.oContactsNavPage);
                Children.Add(App.Instance.oDialPadNavPage);
                Children.Add(App.Instance.oMessageNavPage);

                // Moves each root page's title and icon onto its NavigationPage so the tab bar
                // shows them, then blanks the root title. OnCurrentPageChanged therefore compares
                // the NavigationPage title, for example "Calls".
                for (int TabIndex = 0; TabIndex < Children.Count; TabIndex++)
                {
                    var np = Children[TabIndex] as NavigationPage;
                    np.Title = np.RootPage.Title;
                    np.RootPage.Title = "";
                    np.Icon = np.RootPage.Icon;
                }

                // Tabs are removed only after all four are built and titled. Their pages still
                // exist on App.Instance even when hidden.
                if (!AppSettingsPageViewModel.useContacts)
                {
                    Children.Remove(App.Instance.oContactsNavPage);
                }
                if (!AppSettings.SMSEnabled)
                {
                    Children.Remove(App.Instance.oMessageNavPage);
                }
                // Notification Check
                if (AppConstants.IsNotificationOpened)
                {
                    try
                    {
                        Logger.Debug("");
                        // Switches only when the messaging tab is present and neither it nor the
                        // chat page is already current.
                        if (App.Instance.oMessageNavPage != null
                            && Children.Contains(App.Instance.oMessageNavPage)
                            && CurrentPage != App.Instance.oMessageNavPage 
                            && CurrentPage != App.Instance.oChatPage)
                        {
                            ResetNavigationStack();
                            // The selection change is posted to the main thread, after
                            // ResetNavigationStack has queued its own main-thread work.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    CurrentPage = App.Instance.oMessageNavPage;
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error(ex);
                                }
                            });
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.Error(exc);
                    }

                    // Sent whenever the app was opened from a notification, whether or not the tab
                    // was switched.
                    MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.CheckNewTexts.ToString());
                }

                GC.Collect();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// True from the moment a reset is scheduled until its main-thread work finishes. It is
        /// cleared in the finally block, or directly if scheduling itself throws.
        /// </summary>
        public bool ResetStackBusy;

        public void ResetNavigationStack()
        {
            if (ResetStackBusy)
                return;            
            ResetStackBusy = true;
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Iterates over a copy of Children. The cast assumes every tab is a
                        // NavigationPage, which holds for the tabs built in CreateTabbedPages.
                        // Pops are unanimated and not awaited. For example, a tab holding three
                        // pushed pages is popped to its root, while a modal is popped only when
                        // more than one is stacked, and only one level per call.
                        foreach (NavigationPage tab in Children.ToList())
                        {
                            if (tab.Navigation.ModalStack.Count > 1)
                            {
                                tab.Navigation.PopModalAsync(false);
                            }
                            if (tab.Navigation.NavigationStack.Count > 1)
                            {
                                tab.Navigation.PopToRootAsync(false);
                            }
                        }
                        // The same rules are then applied to this tabbed page's own navigation and
                        // modal stacks.
                        if (Navigation.ModalStack.Count > 1)
                        {
                            Navigation.PopModalAsync(false);
                        }
                        if (Navigation.NavigationStack.Count > 1)
                        {
                            Navigation.PopToRootAsync(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                    finally
                    {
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

        public void Listen(bool subscribe)
        {
            try
            {
                if (subscribe)
                {
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.ClearTabs.ToString(), (x) =>
                    {
                        resetChildren();
                    });
                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.ClearTabs.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Enabling shows the friendly form of the active public number. Disabling clears the text
        /// to null.
        /// </summary>
        public void ShowPublicNumberPicker(bool Show)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                try
                {
                    ohomeDashBoardViewModel.ToolbarEnabled = Show;
                    ohomeDashBoardViewModel.ToolBarTxt = Show ? App.Instance.AppStates.ActivePublicNumberFriendly : null;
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

        public void SetActivePublicNumberDisplay()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        // An empty or null friendly number leaves the current toolbar text as it
                        // is.
                        if (!string.IsNullOrEmpty(App.Instance.AppStates.ActivePublicNumberFriendly))
                        {
                            ohomeDashBoardViewModel.ToolBarTxt = App.Instance.AppStates.ActivePublicNumberFriendly;
                        }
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

        /// <summary>
        /// Runs on a background task. It opens the number chooser only when no popup is on the
        /// stack and AppConstants.AllVumbersPopupOpened is false. It then spins until that flag
        /// reads false and returns AppConstants.AllVumbersResult. If the popup was not opened, the
        /// method returns whatever result value is already stored.
        /// </summary>
        public async Task <string> ChoosePublicNumber(bool ShowAll = false)
        {
            try
            {
                await Task.Run(async () =>
                {
                    try
                    {
                        // This is where the popup is actually rendered...
                        if (!PopupNavigation.Instance.PopupStack.Any() && !AppConstants.AllVumbersPopupOpened)
                        {
                            await PopupNavigation.Instance.PushAsync(new AllVumbersMasterDetailedPage(ShowAll), true);

                            while (AppConstants.AllVumbersPopupOpened)
                            {
                                if (!AppConstants.AllVumbersPopupOpened)
                                {
                                    break;
                                }
                            }
                        }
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
            return AppConstants.AllVumbersResult;
        }

        /// <summary>
        /// Stack reset runs before the base handler. A null current page counts as the calls tab,
        /// and in that case InContactsPage keeps its previous value. An empty title also counts as
        /// calls, and only the title "Contacts" sets InContactsPage.
        /// </summary>
        protected override async void OnCurrentPageChanged()
        {
            try
            {
                ResetNavigationStack();
                base.OnCurrentPageChanged();

                if (CurrentPage == null)
                {
                    AppConstants.InCallsPage = true;
                }
                else
                {
                    AppConstants.InCallsPage = CurrentPage.Title == "Calls" || string.IsNullOrEmpty(CurrentPage.Title);
                    AppConstants.InContactsPage = CurrentPage.Title == "Contacts";
                }

                // If device contacts are still being retrieved when the contacts tab opens, a
                // loading dialog is shown.
                if (AppConstants.InContactsPage && DeviceContacts.Retrieving)
                {
                    Utilities.ShowUserDialog(AppStrings.Loading);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Does the same work as NavigateCommand: it creates the page from its Type, pushes it and
        /// logs any failure.
        /// </summary>
        private async void NavigateToPage(Type pageType)
        {
            try
            {
                var page = (Page) Activator.CreateInstance(pageType);
                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// ToolbarEnabled acts as a guard, so clicks are ignored while the chooser is open, and it
        /// is re-enabled once ChoosePublicNumber returns. On the contacts tab the contacts are
        /// reloaded first. The chooser is opened with ShowAll set to true.
        /// </summary>
        public async void BravetoAll_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (ohomeDashBoardViewModel.ToolbarEnabled)
                {
                    ohomeDashBoardViewModel.ToolbarEnabled = false;

                    if (CurrentPage == App.Instance?.oContactsNavPage)
                    {
                        // For braveto all multi chooser
                        App.Instance?.oContactsPage?.TbiReloadContacts_Clicked(null, null);
                    }

                    await ChoosePublicNumber(true);

                    ohomeDashBoardViewModel.ToolbarEnabled = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
