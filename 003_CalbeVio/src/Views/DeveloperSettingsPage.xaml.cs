/*
 * Provides a developer settings page whose switches are backed by a view model and whose buttons
 * run test actions. The constructor creates that view model and makes it the BindingContext. Each
 * time the page gets a parent it asks the view model to reload its data. When the page disappears
 * it saves AppSettings only if the view model set its SettingChanged flag. Errors in construction
 * and in the contact buttons are logged through a shared NLog logger instead of being rethrown.
 */
using System;
using System.Threading.Tasks;
using PhoneNumbers;
using Plugin.ContactService;
using Plugin.ContactService.Shared;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.Views;
using CalbeVio.Views.Popup;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeveloperSettingsPage : ContentPage, IView
    {
        public ViewModels.Settings.DeveloperSettingsPageViewModel oDeveloperSettingsPageViewModel;

        public DeveloperSettingsPage()
        {
            try
            {
                this.InitializeComponent();
                // The view model receives this page's Navigation and the page itself as its view,
                // and the field keeps it for the lifecycle handlers below.
                this.BindingContext = (oDeveloperSettingsPageViewModel = new ViewModels.Settings.DeveloperSettingsPageViewModel(this.Navigation, this));

                // The CDE label and switch can be used only when running on iOS.
                this.lCDE.IsEnabled = Device.RuntimePlatform == Device.iOS;
                this.swCDE.IsEnabled = Device.RuntimePlatform == Device.iOS;
            }
            catch (Exception oException)
            {
                // Errors here are logged and swallowed, so the page is still created.
                Logger.Error(oException);
            }
        }

        protected override async void OnAppearing()
        {
            // Hides the dashboard's public number picker while this page is visible.
            App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);

            base.OnAppearing();
        }

        protected override async void OnDisappearing()
        {
            if (this.oDeveloperSettingsPageViewModel.SettingChanged)
            {
                // The flag is cleared before the save is awaited, so a later change sets it again
                // for the next disappearance.
                this.oDeveloperSettingsPageViewModel.SettingChanged = false;
                await AppSettings.Save();
            }

            base.OnDisappearing();
        }

        protected override async void OnParentSet()
        {
            base.OnParentSet();
            // Reloads the view model after the base handler has run.
            await this.oDeveloperSettingsPageViewModel.RefreshData();
        }
        public async Task Clear()
        {
        }

        private void btnTest_Clicked(object sender, EventArgs e)
        {
            Xamarin.Essentials.Vibration.Vibrate();
        }

        private async void btnUpdateLocation_Clicked(object sender, EventArgs e)
        {
        }
        private async void btnAdd200Contacts_Clicked(object sender, EventArgs e)
        {
            try
            {
                await App.Instance.AddTestContacts(200);
                // The alert appears only after all 200 contacts are added; on an exception the
                // error is logged and no alert is shown.
                await this.DisplayAlert("Done.", "", "OK");
            }
            catch (Exception oException)
            {
                Logger.Error(oException);
            }
        }
        private async void btnRemoveTestContacts_Clicked(object sender, EventArgs e)
        {
            try
            {
                await App.Instance.RemoveTestContacts();
                await this.DisplayAlert("Done.", "", "OK");
            }
            catch (Exception oException)
            {
                Logger.Error(oException);
            }
        }

        /// <summary>
        /// A static logger shared by every instance of the page.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
