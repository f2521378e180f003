/*
 * Runs the app's side-menu shell. The constructor binds a view model, builds the home dashboard
 * once, stores it on App.Instance and shows it as the detail page. A menu selection replaces
 * Detail by matching the selected item's target type name, either reusing a shared page held on
 * App.Instance or creating a new one. On platforms other than Android, a change in the menu's
 * shown state unfocuses the first focused text field found on the contacts, contact-add or
 * settings pages. Each handler logs and swallows its exceptions through the class logger.
 */
using System;
using System.Linq;
using CalbeVio.Helper;
using CalbeVio.Models;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailedPage : MasterDetailPage
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        public MasterDetailedPageViewModel oMasterDetailedPageViewModel;
        private NavigationPage HomeNavigationPage;
        public MasterDetailedPage()
        {
            try
            {
                InitializeComponent();
                // The view model receives this page's Navigation. The same instance is also kept
                // in the public field so other code can reach it.
                BindingContext = oMasterDetailedPageViewModel = new MasterDetailedPageViewModel(Navigation);
                // The dashboard is stored on App.Instance so the HomeDashBoard menu case can put
                // this same instance back as Detail instead of building a new one.
                App.Instance.oHomeDashBoard = Activator.CreateInstance(typeof(HomeDashBoard)) as HomeDashBoard;
                Detail = App.Instance.oHomeDashBoard;
                // masterPage is declared in XAML, so this subscription must come after
                // InitializeComponent has run.
                masterPage.IsPresentedChanged += MasterPage_IsPresentedChanged;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void MasterPage_IsPresentedChanged(object sender, EventArgs e)
        {
            try
            {
                // Android returns here at once, so focus handling runs only on other platforms.
                if(Device.RuntimePlatform == Device.Android)
                {
                    return;
                }
                // The checks run in a fixed order and stop at the first focused field, so at most
                // one field is unfocused per change.
                if(App.Instance.oContactsPage.sbSearchContacts.IsFocused)
                {
                    App.Instance.oContactsPage.sbSearchContacts.Unfocus();
                    return;
                }

                // Only this page is tested for null before use. An exception from any other lookup
                // goes to the catch block and skips the remaining checks.
                if(App.Instance.oContactAddPage != null)
                {
                    if (App.Instance.oContactAddPage.name.IsFocused)
                    {
                        App.Instance.oContactAddPage.name.Unfocus();
                        return;
                    }
                    if (App.Instance.oContactAddPage.nickName.IsFocused)
                    {
                        App.Instance.oContactAddPage.nickName.Unfocus();
                        return;
                    }
                    if (App.Instance.oContactAddPage.notes.IsFocused)
                    {
                        App.Instance.oContactAddPage.notes.Unfocus();
                        return;
                    }
                    if (App.Instance.oContactAddPage.number.IsFocused)
                    {
                        App.Instance.oContactAddPage.number.Unfocus();
                        return;
                    }
                }

                if (App.Instance.oAppSettingsPage.txtDevicePhoneNumber.IsFocused)
                {
                    App.Instance.oAppSettingsPage.txtDevicePhoneNumber.Unfocus();
                    return;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        async void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Closing the menu is queued on the main thread. It therefore happens even for a
                // null selection, and it may run after the rest of this handler.
                Device.BeginInvokeOnMainThread(() =>
                    {
                        if (IsPresented)
                        {
                            IsPresented = false;
                        }
                    }
                );

                // A null selection arrives, for example, when the selection is cleared at the end
                // of this handler.
                if (e.SelectedItem == null)
                    return;

                Type targetType = ((MasterDetailItem)e.SelectedItem).TargetType;
                // Dispatch is by the type's simple name. A name that matches no case leaves Detail
                // unchanged.
                var childPageName = targetType.Name;

                if (!string.IsNullOrEmpty(childPageName))
                {
                    switch (childPageName)
                    {
                        case "HomeDashBoard":
                            Detail = App.Instance.oHomeDashBoard;
                            break;
                        case "AboutPage":
                            // AboutPage and SupportPage are created fresh on every selection,
                            // while SettingsPage and MyNumbersPage reuse shared instances wrapped
                            // in a new NavigationPage.
                            Detail = new NavigationPage(Activator.CreateInstance(targetType) as Page);
                            break;
                        case "SettingsPage":
                            Detail = new NavigationPage(App.Instance.oSettingsPage);
                            break;
                        case "MyNumbersPage":
                            // The active-number list is fetched first. The page opens only if that
                            // list holds at least one entry; otherwise a toast asks the user to
                            // retry. A refresh is requested afterwards in either case.
                            App.Instance.oMyNumbersPage.myNumbersViewModel.GetActivePublicNumbers();

                            if (App.Instance.oMyNumbersPage.myNumbersViewModel.LstActiveNumbers != null &&
                                App.Instance.oMyNumbersPage.myNumbersViewModel.LstActiveNumbers.Count() > 0)
                            {
                                Detail = new NavigationPage(App.Instance.oMyNumbersPage);
                            }
                            else
                            {
                                Utilities.ToastMessage("Please try again...");
                            }
                            App.Instance.oMyNumbersPage.myNumbersViewModel.RefreshActivePublicNumbers();
                            break;
                        case "SupportPage":
                            Detail = new NavigationPage(Activator.CreateInstance(targetType) as Page);
                            break;
                    }
                }

                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnAppearing()
        {
            // Adds nothing beyond the base behaviour.
            base.OnAppearing();
        }

    }
}
