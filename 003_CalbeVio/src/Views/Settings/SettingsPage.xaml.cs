/*
 * Lists settings entries and opens the tapped entry's page on the navigation stack. The
 * constructor builds the view model with a reference to this page and binds it. The view model
 * refreshes on every appearance. Errors from construction, refresh and navigation are logged, not
 * thrown.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.ViewModels;
using CalbeVio.ViewModels.Menu;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CalbeVio.ViewModels.Menu.SettingsPageViewModel;

namespace CalbeVio.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage, IView
    {
        public SettingsPageViewModel oSettingsPageViewModel;

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public SettingsPage()
        {
            try
            {
                InitializeComponent();
                // The same instance is both binding context and field, so refreshing it in
                // OnAppearing updates what the XAML bindings show.
                BindingContext = oSettingsPageViewModel = new SettingsPageViewModel(this);

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        protected override async void OnAppearing()
        {
            try
            {
                await oSettingsPageViewModel.RefreshData();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            // Runs even when the refresh fails, because that exception is caught above.
            base.OnAppearing();
        }
        public async Task Clear()
        {

        }
        private async void lvSettingsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The finally block resets this flag on every path, including the early return for
                // a null item and a failed push.
                lvSettingsList.IsRefreshing = true;
                if (e.Item == null)
                {
                    return;
                }
                // The selection is cleared only after the push completes.
                await Navigation.PushAsync(((SettingsPageItem)e.Item).oContentPage, AppSettings.Animations);
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                lvSettingsList.IsRefreshing = false;
            }
        }
    }
}
