/*
 * Backs a master-detail flyout menu by building a fixed list of menu entries and exposing commands
 * for the menu's actions. Every command handler is async void and catches and logs its own
 * exceptions, because nothing awaits it. Most handlers first close the flyout on the app's shared
 * master-detail page by setting IsPresented to false, then navigate, log out or exit. The terms
 * and privacy handlers reuse one shared web view page from App.Instance: they set its title and
 * source, push it modally on the Detail page's navigation stack, and then show a loading dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Acr.UserDialogs;
using NLog;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    public class MasterDetailedPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The setter's Equals check compares list references. Adding to the existing list, as the
        /// constructor does, raises no change notification. Only assigning a different list
        /// instance does.
        /// </summary>
        List<MasterDetailItem> menuItems;
        public List<MasterDetailItem> menuList
        {
            get => this.menuItems;
            set
            {
                if (Equals(this.menuItems, value))
                    return;

                this.menuItems = value;
                OnPropertyChanged();
            }
        }
        INavigation navigation;
        public INavigation Navigation
        {
            get => this.navigation;
            set
            {
                if (Equals(this.navigation, value))
                    return;

                this.navigation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A single static logger is shared by all instances, and GetCurrentClassLogger names it
        /// after this class.
        /// </summary>
        static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private Command cmdTandC;
        public Command CmdTandC
        {
            get => this.cmdTandC;
            private set
            {
                if (Equals(this.cmdTandC, value))
                    return;

                this.cmdTandC = value;
                OnPropertyChanged();
            }
        }
        private Command cmdPrivacyP;
        public Command CmdPrivacyP
        {
            get => this.cmdPrivacyP;
            private set
            {
                if (Equals(this.cmdPrivacyP, value))
                    return;

                this.cmdPrivacyP = value;
                OnPropertyChanged();
            }
        }
        private Command cmdProfilePicture;
        public Command CmdProfilePicture
        {
            get => this.cmdProfilePicture;
            private set
            {
                if (Equals(this.cmdProfilePicture, value))
                    return;

                this.cmdProfilePicture = value;
                OnPropertyChanged();
            }
        }
        private ICommand cmdSignout;
        public ICommand CmdSignout
        {
            get => this.cmdSignout;
            private set
            {
                if (Equals(this.cmdSignout, value))
                    return;

                this.cmdSignout = value;
                OnPropertyChanged();
            }
        }
        private Command cmdAllVumbers;
        public Command CmdAllVumbers
        {
            get => this.cmdAllVumbers;
            private set
            {
                if (Equals(this.cmdAllVumbers, value))
                    return;

                this.cmdAllVumbers = value;
                OnPropertyChanged();
            }
        }
        private Command cmdQuit;
        public Command CmdQuit
        {
            get => this.cmdQuit;
            private set
            {
                if (Equals(this.cmdQuit, value))
                    return;

                this.cmdQuit = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting a different item notifies bindings and then calls HomeMenuSelect. Assigning the
        /// same item again does neither.
        /// </summary>
        private AllVumbers menuItemSelected;
        public AllVumbers MenuItemSelected
        {
            get { return this.menuItemSelected; }
            set
            {
                if (this.menuItemSelected != value)
                {
                    this.menuItemSelected = value;
                    OnPropertyChanged();
                    this.HomeMenuSelect();
                }
            }
        }
        private User user;
        public User User
        {
            get => this.user;
            set
            {
                if (this.user != value)
                {
                    this.user = value;
                    // The property name is passed explicitly here, while the other setters rely on
                    // the caller's member name.
                    OnPropertyChanged("User");
                }
            }
        }

        string name;
        /// <summary>
        /// The getter always returns the current user's email address from
        /// App.Instance.BravetoAPI.oUser. The setter only updates the private name field and raises
        /// a notification, which makes bindings re-read that email address.
        /// </summary>
        public string Name { get => App.Instance.BravetoAPI.oUser.emailAddress; set { if (name != value) { name = value; OnPropertyChanged(); } } }

        /// <summary>
        /// Commands are created before Navigation and the menu are assigned, so they exist before
        /// any binding reads them.
        /// </summary>
        public MasterDetailedPageViewModel(INavigation navigation)
        {
            CmdTandC = new Command(TandCTapped);
            CmdPrivacyP = new Command(PrivacyPTapped);
            CmdProfilePicture = new Command(ProfilePTapped);
            CmdSignout = new Command(SignoutTapped);
            CmdQuit = new Command(QuitApplication);
            this.Navigation = navigation;
            // Assigning a fresh list raises one change notification. The five Add calls after it
            // raise none, so the list is complete once the constructor returns.
            menuList = new List<MasterDetailItem>();

            // Entries are added in the order Home, About, Settings, My Numbers, Support.
            // TargetType stores the page type to open, not a page instance.
            menuList.Add(new MasterDetailItem()
            {

                Title = "Home",
                IconSource = $"resource://CalbeVio.Resource.ic_home_sample.svg",
                TargetType = typeof(HomeDashBoard)

            });

            menuList.Add(new MasterDetailItem()
            {
                Title = "About",
                IconSource = $"resource://CalbeVio.Resource.ic_menu_about.svg",
                TargetType = typeof(AboutPage)
            });

            menuList.Add(new MasterDetailItem()
            {
                Title = "Settings",
                IconSource = $"resource://CalbeVio.Resource.ic_menu_settings.svg",
                TargetType = typeof(SettingsPage)


            });

            menuList.Add(new MasterDetailItem()
            {
                Title = "My Numbers",
                IconSource = $"resource://CalbeVio.Resource.ic_menu_mynumbers.svg",
                TargetType = typeof(MyNumbersPage)
            });

            menuList.Add(new MasterDetailItem()
            {
                Title = "Support",
                IconSource = $"resource://CalbeVio.Resource.ic_menu_support.svg",
                TargetType = typeof(SupportPage)
            });
        }

        async void QuitApplication(object obj)
        {
            try
            {
                // The flyout is hidden before the exit call is awaited. If Exit throws, the flyout
                // stays closed and the error is only logged.
                App.Instance.oMasterDetailedPage.IsPresented = false;
                await App.Instance.Exit();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        void HomeMenuSelect()
        {
        }


        async void SignoutTapped(object obj)
        {
            try
            {
                App.Instance.oMasterDetailedPage.IsPresented = false;
                // The flyout is closed before the logout call. Any exception from LogoutFull is
                // caught below and logged, with nothing shown to the user.
                await App.Instance.LogoutFull(true, false);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Pushes the popup onto Rg.Plugins.Popup's global popup stack. Unlike the other handlers,
        /// it leaves the flyout's IsPresented state unchanged.
        /// </summary>
        async void ProfilePTapped(object obj)
        {
            try

            {
                await PopupNavigation.Instance.PushAsync(new ProfilePicturePopupPage());
            }
            catch (Exception e)
            {

                Logger.Error(e);
            }
        }
        async void TandCTapped(object obj)
        {
            try
            {
                // With no network the handler shows a toast and returns, and nothing is navigated
                // or changed on the web view page.
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }

                Logger.Debug(string.Empty);
                // oWebViewPage is one shared instance, so its tab flag, title and source are set
                // before it is pushed. Whichever of the terms or privacy handlers ran last decides
                // what that page shows.
                App.Instance.oWebViewPage.webViewPageViewModel.IsTabVisible = true;
                App.Instance.oWebViewPage.webViewTitle.Text = "Terms and Conditions";
                App.Instance.oWebViewPage.webView.Source = new UrlWebViewSource { Url = "https://m.braveto.example/legal_stuff" };
                App.Instance.oMasterDetailedPage.IsPresented = false;
                // The page is pushed modally on the Detail page's navigation, not on the
                // Navigation property held here. AppSettings.Animations decides whether the
                // transition is animated.
                await App.Instance.oMasterDetailedPage.Detail.Navigation.PushModalAsync(App.Instance.oWebViewPage, AppSettings.Animations);
                try
                {
                    // The loading dialog is shown only after the modal push completes. If showing
                    // it throws, the inner catch toasts the exception text and hides the dialog,
                    // so the outer catch does not run.
                    Utilities.ShowUserDialog(AppStrings.Loading);
                }
                catch (Exception e)
                {
                    UserDialogs.Instance.Toast("Exception " + e);
                    Utilities.HideUserDialog();
                }

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        /// <summary>
        /// Follows the same steps as the terms handler: network check, web view setup, flyout
        /// close, modal push, then the loading dialog. Only the title and source differ, and there
        /// is no debug log call.
        /// </summary>
        async void PrivacyPTapped(object page)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                App.Instance.oWebViewPage.webViewPageViewModel.IsTabVisible = true;
                App.Instance.oWebViewPage.webViewTitle.Text = "Privacy Policy";
                App.Instance.oWebViewPage.webView.Source = new UrlWebViewSource { Url = "https://m.braveto.example/privacy" };

                App.Instance.oMasterDetailedPage.IsPresented = false;
                // Pushing the same page instance that the terms handler uses means both handlers
                // share one page object and differ only in the content set just above.
                await App.Instance.oMasterDetailedPage.Detail.Navigation.PushModalAsync(App.Instance.oWebViewPage, AppSettings.Animations);
                try
                {
                    Utilities.ShowUserDialog(AppStrings.Loading);
                }
                catch (Exception e)
                {
                    UserDialogs.Instance.Toast("Exception " + e);
                    Utilities.HideUserDialog();
                }

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
    }
}
