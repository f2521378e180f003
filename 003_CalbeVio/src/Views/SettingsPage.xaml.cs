/*
 * Settings screen whose view model gets this page as its view and is also the binding context.
 * Each time the page appears, it hides the dashboard's public number picker and refreshes the view
 * model's data. Tapping a list item pushes the page that item carries. Exceptions are logged, not
 * rethrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using CalbeVio.ViewModels;
using CalbeVio.Helper;
using NLog;
using CalbeVio.Interfaces;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage, IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public SettingsPageViewModel oSettingsPageViewModel;

        public SettingsPage()
        {
            try
            {
                InitializeComponent();
                // The same instance goes into the field so OnAppearing can refresh it; if
                // construction throws, the field stays null and the later refresh fails into the
                // logger.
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
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
                await oSettingsPageViewModel.RefreshData();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // This runs only after the refresh has finished or failed.
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public async Task Clear()
        {

        }

        async void lvSettingsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The finally block clears the indicator on every path, including the early return
                // for a null item.
                lvSettingsList.IsRefreshing = true;
                if (e.Item == null)
                {
                    return;
                }

                // Each item holds a ready-built page, so navigating twice to one row reuses the
                // same page instance.
                await Navigation.PushAsync(((SettingsPageViewModel.SettingsPageItem)e.Item).oContentPage, AppSettings.Animations);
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
