/*
 * Code-behind for a settings page with a volume slider. The constructor builds the view model from
 * the page's Navigation and the page itself, and that shared field serves both lifecycle
 * overrides: each time the parent is set the view model refreshes its data, and on disappearing
 * the app settings are saved only if the view model flagged a change. Exceptions are logged rather
 * than rethrown.
 */
using NLog;
using System;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundSettings : ContentPage,IView
    {
        public SoundSettingsPageViewModel oSoundSettingsPageViewModel;
        /// <summary>
        /// Logger to Log Information and Errors
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public SoundSettings()
        {
            try
            {
                InitializeComponent();

                // The Material visual is applied to the slider on iOS only; other platforms keep
                // the default renderer.
                if (Device.RuntimePlatform == "iOS")
                {
                    sliderVolume.Visual = VisualMarker.Material;
                }

                BindingContext = oSoundSettingsPageViewModel = new SoundSettingsPageViewModel(Navigation, this);
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }
        protected override async void OnDisappearing()
        {
            try
            {
                if (oSoundSettingsPageViewModel.SettingChanged)
                {
                    // The flag is reset before the save is awaited, so a later disappearance saves
                    // only after a new change.
                    oSoundSettingsPageViewModel.SettingChanged = false;
                    await AppSettings.Save();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // This runs after the awaited save finishes or its exception is logged.
            base.OnDisappearing();
        }

        protected override async void OnParentSet()
        {
            base.OnParentSet();
            try
            {
                // This runs on every parent change, including when the page is removed.
                await oSoundSettingsPageViewModel.RefreshData();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async System.Threading.Tasks.Task Clear()
        {
            
        }
    }
}
