/*
 * Shows the sound settings page and binds it to a view model built with the page's Navigation and
 * the page itself. Setting the parent triggers a data refresh, appearing hides the dashboard's
 * public number picker, and disappearing saves app settings only when the view model flags a
 * change. Each step logs and swallows its own exceptions, and the base handlers still run.
 */
using System;
using System.Resources;
using System.Threading.Tasks;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundSettings : ContentPage, IView
    {
        // ***************** Define *****************
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        public SoundSettingsPageViewModel oSoundSettingsPageViewModel;

        // ***************** Construct *****************
        public SoundSettings()
        {
            try
            {
                InitializeComponent();
                // One instance serves as both BindingContext and the field the lifecycle handlers
                // read. If construction throws, the field stays null and those handlers only log
                // the resulting errors.
                BindingContext = oSoundSettingsPageViewModel = new SoundSettingsPageViewModel(Navigation, this);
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
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            base.OnAppearing();
        }

        protected override async void OnDisappearing()
        {
            try
            {
                if (this.oSoundSettingsPageViewModel.SettingChanged)
                {
                    // The flag is cleared before the awaited save, so a failed save is logged but
                    // not retried on the next disappearance.
                    this.oSoundSettingsPageViewModel.SettingChanged = false;
                    await Helper.AppSettings.Save();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            base.OnDisappearing();
        }

        protected override async void OnParentSet()
        {
            base.OnParentSet();

            try
            {
                await this.oSoundSettingsPageViewModel.RefreshData();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task Clear()
        {

        }
    }
}
