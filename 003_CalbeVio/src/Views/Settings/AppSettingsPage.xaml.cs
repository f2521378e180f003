/*
 * Backs the app settings screen: the constructor binds a new view model to the page, and lifecycle
 * overrides drive it. Attaching the page to a parent refreshes the view model's data. Leaving the
 * page saves settings and re-applies the API root only when the view model reports a change.
 * Tapping the phone number field starts the app-wide phone number setup.
 */
using NLog;
using System;
using System.Threading.Tasks;
using CalbeVio.CustomControls;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Settings
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppSettingsPage : ContentPage, IView
    {
        public AppSettingsPageViewModel oAppSettingsPageViewModel;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public AppSettingsPage()
        {
            try
            {
                InitializeComponent();

                // The view model receives the page's Navigation and the page itself as its IView.
                BindingContext = oAppSettingsPageViewModel = new AppSettingsPageViewModel(Navigation, this);

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }

        protected async override void OnDisappearing()
        {

            try
            {
                
                if (oAppSettingsPageViewModel.SettingChanged)
                {

                    // Clearing the flag first means a later disappearance saves again only if the
                    // view model sets it anew.
                    oAppSettingsPageViewModel.SettingChanged = false;
                    // Skipped when no API object exists.
                    App.Instance.BravetoAPI?.SetAPIRoot();
                    await CalbeVio.Helper.AppSettings.Save();

                }

                txtDevicePhoneNumber.Unfocus();
                
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }

        protected async override  void OnParentSet()
        {
            try
            {
                base.OnParentSet();
                // Runs after the base call, each time the page's parent changes.
                await oAppSettingsPageViewModel.RefreshData();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }

        public async Task Clear()
        {

        }

        private async void txtDevicePhoneNumber_Tapped(object sender, EventArgs e)
        {

            try
            {
                // The handler is async void, so nothing above it could catch a failure; errors are
                // logged here instead.
                await App.Instance.SetupDevicePhoneNumber(true);
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }

        }
    }
}
