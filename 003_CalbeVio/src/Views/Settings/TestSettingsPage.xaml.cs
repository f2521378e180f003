/*
 * Code-behind for a settings page run by TestSettingsPageViewModel, which is built with the page
 * and its navigation. The model's data is refreshed each time the page's parent is set. When the
 * page disappears, settings are saved through AppSettings.Save, but only if SettingChanged is set.
 * The VoIP switch forwards only real changes to the model, and exceptions in each step are logged
 * rather than thrown.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestSettingsPage : ContentPage, IView
    {
        public TestSettingsPageViewModel oTestSettingsPageViewModel;

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public TestSettingsPage()
        {
            try
            {
                InitializeComponent();
                BindingContext = oTestSettingsPageViewModel = new TestSettingsPageViewModel(Navigation, this);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override async void OnDisappearing()
        {
            try
            {
                if (oTestSettingsPageViewModel.SettingChanged)
                {
                    // Cleared before the save, so a later disappearance saves only after a new
                    // change; if Save throws, the flag stays cleared and the error is only logged.
                    oTestSettingsPageViewModel.SettingChanged = false;
                    await AppSettings.Save();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // Outside the try, so the base handler runs even when saving failed.
            base.OnDisappearing();
        }

        protected override async void OnParentSet()
        {
            base.OnParentSet();
            try
            {
                // Runs on every parent change, so the model reloads whenever the page is attached.
                await oTestSettingsPageViewModel.RefreshData();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task Clear()
        {

        }

        private void switchVoIP_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // The binding sets the switch to the current value too; only a change by the user registers or unregisters.
                if (e.Value != TestSettingsPageViewModel.voIPEnabled)
                {
                    oTestSettingsPageViewModel.VoIPStatus(e.Value);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
