/*
 * Backs the side menu of the master-detail shell: the constructor builds the fixed menu entries
 * and wires four commands, and AddRemoveConfiguration later inserts or drops a "My Numbers" entry
 * at run time. Sign-out and quit both hide the menu drawer and push the same SignoutPopup,
 * differing only in its second argument, with the first taken from whether the call service
 * reports an active call. The terms and privacy commands share one WebViewPage stored on
 * App.Instance, creating it on first use and pushing it modally only while it is not already
 * attached to a navigation stack.
 */
using MvvmHelpers;
using NLog;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeVio.Helper;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views;
using CalbeVio.Views.Menu;
using CalbeVio.Views.Popup;
using CalbeVio.Views.Settings;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Menu
{
    public class MasterDetailedPageViewModel: ViewModelBase
    {
        private readonly static Logger Logger = LogManager.GetCurrentClassLogger();

        private ObservableCollection<MasterDetailItem> _superArray;
        private Command _CmdTandC;
        private Command _CmdPrivacyP;
        private ICommand _CmdSignout;
        private Command _CmdQuit;
        private AllVumbers _menuItemSelected;
        private Helper.BravetoAPI.User user;
        private string name;

        /// <summary>
        /// The setter compares with Equals, so assigning the same collection raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<MasterDetailItem> menuList { get { return _superArray; } set { if (Equals(menuList, value)) { return; } _superArray = value; OnPropertyChanged("menuList"); } }
        private INavigation _navigation;
        public INavigation Navigation { get { return _navigation; } set { if (Equals(_navigation, value)) { return; } _navigation = value; OnPropertyChanged("Navigation"); } }
        public Command CmdTandC { get { return _CmdTandC; } private set { if (Equals(_CmdTandC, value)) { return; } _CmdTandC = value; OnPropertyChanged("CmdTandC"); } }
        public Command CmdPrivacyP { get { return _CmdPrivacyP; } private set { if (Equals(_CmdPrivacyP, value)) { return; } _CmdPrivacyP = value; OnPropertyChanged("CmdPrivacyP"); } }
        public ICommand CmdSignout { get { return _CmdSignout; } private set { if (Equals(_CmdSignout, value)) { return; } _CmdSignout = value; OnPropertyChanged("CmdSignout"); } }
        public Command CmdQuit { get { return _CmdQuit; } private set { if (Equals(_CmdQuit, value)) { return; } _CmdQuit = value; OnPropertyChanged("CmdQuit"); } }
        /// <summary>
        /// Uses ReferenceEquals, so a different instance raises a notification even if its contents
        /// are equal.
        /// </summary>
        public AllVumbers MenuItemSelected
        {
            get => _menuItemSelected;
            set
            {
                if (!ReferenceEquals(_menuItemSelected, value))
                {
                    _menuItemSelected = value;
                    OnPropertyChanged(nameof(MenuItemSelected));
                }
            }
        }

        public Helper.BravetoAPI.User User
        {
            get => user; set
            {
                if (user != value)
                {
                    user = value;
                    OnPropertyChanged("User");
                }
            }
        }

        /// <summary>
        /// The getter reads the current user's email address through App.Instance, yielding null if
        /// any link in that chain is null. The setter stores into name and raises a change, which
        /// makes bindings re-read the email; the stored value itself is never read back here.
        /// </summary>
        public string Name
        {
            get => App.Instance?.BravetoAPI?.oUser?.emailAddress; set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// A public field rather than a property, so writes to it raise no change notification;
        /// EnableTap resets it.
        /// </summary>
        public bool DisableListTap = false;

        /// <summary>
        /// Any exception during setup is logged and swallowed, so the commands or menu list may be
        /// left unset if an early step throws.
        /// </summary>
        public MasterDetailedPageViewModel(INavigation navigation)
        {
            try
            {
                CmdTandC = new Command(TandCTapped);
                CmdPrivacyP = new Command(PrivacyPTapped);
                CmdSignout = new Command(SignoutTapped);
                CmdQuit = new Command(QuitApplication);
                Navigation = navigation;

                // Insertion order is display order. Home sits at index 0, which is why
                // AddRemoveConfiguration inserts "My Numbers" at index 1, directly after Home.
                menuList = new ObservableCollection<MasterDetailItem>();
                menuList.Add(new MasterDetailItem { Title = "Home", IconSource = "resource://CalbeVio.Resource.ic_home_sample.svg", TargetType = typeof(HomeDashBoard) });
                menuList.Add(new MasterDetailItem { Title = "App Settings", IconSource = "resource://CalbeVio.Resource.ic_menu_settings.svg", TargetType = typeof(SettingsPage) });
                menuList.Add(new MasterDetailItem { Title = "Support", IconSource = "resource://CalbeVio.Resource.ic_menu_support.svg", TargetType = typeof(SupportPage) });
                menuList.Add(new MasterDetailItem { Title = "About", IconSource = "resource://CalbeVio.Resource.ic_menu_about.svg", TargetType = typeof(AboutPage) });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }

        // Used to Quit the Application
        private async void QuitApplication()
        {
            try
            {
                // Hides the drawer before the popup is pushed, so the popup opens over the detail
                // page.
                App.Instance.oMasterDetailedPage.IsPresented = false;
                // The method is async void and cannot be awaited by the Command, so failures from
                // the push are caught and logged here rather than propagating.
                await Navigation.PushPopupAsync(new SignoutPopup(App.Instance.AppVoIP.oCallService.IsActiveCall(), true));
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // Used to Sign out the App
        private async void SignoutTapped()
        {
            try
            {
                App.Instance.oMasterDetailedPage.IsPresented = false;
                await Navigation.PushPopupAsync(new SignoutPopup(App.Instance.AppVoIP.oCallService.IsActiveCall(), false));
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // Function To Open Terms And Conditions
        private async void TandCTapped()
        {
            try
            {
                // When offline, a toast is shown and nothing is pushed.
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                Logger.Debug("");
                // The page is created lazily and kept on App.Instance, so PrivacyPTapped reuses
                // the same instance with a different title and address.
                if (App.Instance.oWebViewPage == null)
                {
                    App.Instance.oWebViewPage = new WebViewPage();
                }
                // A null Parent means the page is not currently in a navigation stack. This
                // prevents a second modal push when the command fires again while the page is
                // already showing.
                if (App.Instance.oWebViewPage.Parent == null)
                {
                    App.Instance.oWebViewPage.webViewPageViewModel.IsTabVisible = true;
                    App.Instance.oWebViewPage.webViewTitle.Text = "Terms and Conditions";
                    App.Instance.oWebViewPage.webView.Source = new UrlWebViewSource { Url = "https://m.numberservice.example/legal_stuff" };
                    App.Instance.oMasterDetailedPage.IsPresented = false;
                    // The push goes through the Detail page's navigation, not the Navigation
                    // passed to this view model.
                    await App.Instance.oMasterDetailedPage.Detail.Navigation.PushModalAsync(App.Instance.oWebViewPage, AppSettings.Animations);

                    try
                    {
                        // The loading dialog is shown only after the push completes. If showing it
                        // throws, the dialog is hidden again and the error is logged.
                        Utilities.ShowUserDialog(AppStrings.Loading);
                    }
                    catch (Exception ex)
                    {
                        Utilities.HideUserDialog();
                        Logger.Error(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // Function To Open Privacy Policy
        private async void PrivacyPTapped()
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                if (App.Instance.oWebViewPage == null)
                {
                    App.Instance.oWebViewPage = new WebViewPage();
                }
                if (App.Instance.oWebViewPage.Parent == null)
                {
                    App.Instance.oWebViewPage.webViewPageViewModel.IsTabVisible = true;
                    App.Instance.oWebViewPage.webViewTitle.Text = "Privacy Policy";
                    App.Instance.oWebViewPage.webView.Source = new UrlWebViewSource { Url = "https://m.numberservice.example/privacy" };
                    App.Instance.oMasterDetailedPage.IsPresented = false;
                    await App.Instance.oMasterDetailedPage.Detail.Navigation.PushModalAsync(App.Instance.oWebViewPage, AppSettings.Animations);

                    try
                    {
                        Utilities.ShowUserDialog(AppStrings.Loading);
                    }
                    catch (Exception ex)
                    {
                        Utilities.HideUserDialog();
                        Logger.Error(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Clears DisableListTap and always returns false.
        /// </summary>
        public bool EnableTap()
        {
            DisableListTap = false;
            return false;
        }

        /// <summary>
        /// Only the exact, case-sensitive strings "Add" and "Remove" do anything; any other value
        /// is ignored. Both branches check by title first, so adding twice does not create a
        /// duplicate and removing an absent entry does nothing.
        /// </summary>
        public void AddRemoveConfiguration(string menuListFunction)
        {
            try
            {
                if (menuListFunction == "Add")
                {
                    if (!menuList.Any(i => i.Title == "My Numbers"))
                    {
                        // Index 1 assumes the list has at least one item. On an empty list, Insert
                        // would throw ArgumentOutOfRangeException, which is caught and logged
                        // below.
                        menuList.Insert(1, new MasterDetailItem { Title = "My Numbers", IconSource = "resource://CalbeVio.Resource.ic_menu_mynumbers.svg", TargetType = typeof(MyNumbersPage) });
                    }
                }
                else if (menuListFunction == "Remove")
                {
                    if (menuList.Any(i => i.Title == "My Numbers"))
                    {
                        // Removes only the first entry titled "My Numbers".
                        menuList.Remove(menuList.FirstOrDefault(i => i.Title == "My Numbers"));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }
    }
}
