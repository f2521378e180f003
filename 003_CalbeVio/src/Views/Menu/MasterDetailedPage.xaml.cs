/*
 * Hosts a side menu and replaces the detail area with the page that matches the picked menu item.
 * The constructor binds a view model built from the page's Navigation, creates the home dashboard,
 * stores it on App.Instance and shows it as the first detail, then subscribes to the masterPage
 * element's IsPresentedChanged event. On platforms other than Android, opening or closing the menu
 * takes focus away from the first focused field it finds on the contacts, contact-add or settings
 * pages. Picking a menu item closes the menu, chooses the detail by the target type's name and
 * then clears the list selection so the same item can be picked again.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailedPage : MasterDetailPage
    {
        #region Variables
        /// <summary>
        /// Public so other code can reach the same view model instance that serves as the
        /// BindingContext.
        /// </summary>
        public CalbeVio.ViewModels.Menu.MasterDetailedPageViewModel oMasterDetailedPageViewModel;
        #endregion

        #region Construct
        public MasterDetailedPage()
        {
            try
            {
                InitializeComponent();

                // The view model is assigned to both the field and the BindingContext, and it
                // receives this page's Navigation.
                this.BindingContext = oMasterDetailedPageViewModel = new CalbeVio.ViewModels.Menu.MasterDetailedPageViewModel(Navigation);

                // The dashboard is kept on App.Instance so that choosing "HomeDashBoard" later
                // reuses this same instance.
                App.Instance.oHomeDashBoard = Activator.CreateInstance(typeof(HomeDashBoard)) as HomeDashBoard;
                this.Detail = App.Instance.oHomeDashBoard;

                masterPage.IsPresentedChanged += MasterPage_IsPresentedChanged;
            }
            catch (Exception ex)
            {
                // A failure anywhere in setup is logged and swallowed, so the page can still
                // appear without a detail page or without the event handler.
                LogManager.GetCurrentClassLogger().Error(ex);
            }
        }

        private void MasterPage_IsPresentedChanged(object sender, EventArgs e)
        {
            try
            {
                // On Android the handler returns at once and no focus is changed.
                if (Device.RuntimePlatform == Device.Android)
                {
                    return;
                }

                // Each check returns right after unfocusing, so at most one field loses focus per
                // event. If oContactsPage is null, this access throws, the catch logs it and no
                // later check runs.
                if (App.Instance.oContactsPage.sbSearchContacts.IsFocused)
                {
                    App.Instance.oContactsPage.sbSearchContacts.Unfocus();
                    return;
                }

                // Only the add page is checked for null. Its four fields are tried in order: name,
                // nickName, notes, then number.
                if (App.Instance.oContactAddPage != null)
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
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
            }
        }
        #endregion

        #region On Select Menu Item
        private void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // The menu is closed through a call queued to the main thread. It is toggled only
                // when it is open, so a closed menu is never opened here.
                Device.BeginInvokeOnMainThread(delegate ()
                {
                    try
                    {
                        if (IsPresented)
                        {
                            IsPresented = !IsPresented;
                        }
                    }
                    catch (Exception ex) { LogManager.GetCurrentClassLogger().Error(ex); }
                });

                // Clearing SelectedItem at the end raises this event again with null, and that
                // second call stops here.
                if (e.SelectedItem == null)
                {
                    return;
                }

                // The cast assumes every list item is a MasterDetailItem.
                Type sPageType = ((Models.MasterDetailItem)e.SelectedItem).TargetType;

                if (sPageType.Name != "")
                {
                    // A type name outside these five cases leaves Detail unchanged; the selection
                    // is still cleared.
                    switch (sPageType.Name)
                    {
                        case "HomeDashBoard":
                            Detail = App.Instance.oHomeDashBoard;
                            break;
                        case "MyNumbersPage":
                            // The Count check guards First(), which would throw on an empty stack.
                            // First() is the root page, so if My Numbers is already shown, the
                            // method only clears the selection and returns.
                            if (Detail.Navigation.NavigationStack.Count() != 0)
                            {
                                IEnumerable<Page> lstPages = Detail.Navigation.NavigationStack;
                                Page current = lstPages?.ToList()?.First();
                                if (current == App.Instance.oMyNumbersPage)
                                {
                                    ((ListView)sender).SelectedItem = null;
                                    return;
                                }
                            }

                            // Active numbers are loaded before the choice is made. If the list is
                            // null or empty, a toast is shown and Detail stays as it was.
                            App.Instance.oMyNumbersPage.myNumbersViewModel.GetActivePublicNumbers();

                            if (App.Instance.oMyNumbersPage.myNumbersViewModel.LstActiveNumbers != null && App.Instance.oMyNumbersPage.myNumbersViewModel.LstActiveNumbers.Count() > 0)
                            {
                                Detail = new NavigationPage(App.Instance.oMyNumbersPage);
                            }
                            else
                            {
                                CalbeVio.Helper.Utilities.ToastMessage("Something went wrong. Please try again...");
                            }

                            // The refresh runs whether or not the page was shown.
                            App.Instance.oMyNumbersPage.myNumbersViewModel.RefreshActivePublicNumbers(true);
                            break;
                        case "SettingsPage":
                            if (Detail.Navigation.NavigationStack.Count() != 0)
                            {
                                IEnumerable<Page> lstPages = Detail.Navigation.NavigationStack;
                                Page current = lstPages?.ToList()?.First();
                                if (current == App.Instance.oSettingsPage)
                                {
                                    ((ListView)sender).SelectedItem = null;
                                    return;
                                }
                            }
                            (App.Instance.oSettingsPage.Parent as NavigationPage)?.PopToRootAsync(false);
                            // The line above pops the settings page's previous NavigationPage to
                            // its root without animation; the page is then wrapped in a new
                            // NavigationPage each time.
                            Detail = new NavigationPage(App.Instance.oSettingsPage);
                            break;
                        case "SupportPage":
                            // Support and About pages are created anew on each pick, unlike the
                            // cached pages above.
                            Detail = new NavigationPage((Page)Activator.CreateInstance(sPageType));
                            break;
                        case "AboutPage":
                            Detail = new NavigationPage((Page)Activator.CreateInstance(sPageType));
                            break;
                    }
                }

                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
            }
        }
        #endregion
    }
}
