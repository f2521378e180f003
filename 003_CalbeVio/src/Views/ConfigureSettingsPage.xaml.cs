/*
 * A settings page that shares one view model held on the app instance. The constructor picks an
 * Android or iOS picker style and row. When the page appears on Android, it makes the window pan
 * for the keyboard. When the page is attached to a parent, it fetches configuration details for
 * the active public number and stores them on the view model, then on the main thread drops any
 * pending nickname edit.
 */
using NLog;
using System;
using System.CodeDom;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using static CalbeVio.Helper.Utilities;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigureSettingsPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public ConfigureSettingsPage()
        {
            InitializeComponent();
            BindingContext = App.Instance.oConfigurePage.oConfigurePageViewModel;

            // Android style and row 0 are the defaults; the iOS branch below overrides both.
            this.Resources["PublicNumberPickerStyle"] = this.Resources["PublicNumberGridAndroid"];
            App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 0;

            if (Device.RuntimePlatform == "iOS")
            {
                App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 1;
                this.Resources["PublicNumberPickerStyle"] = this.Resources["PublicNumberGridiOS"];
            } 
        }

        protected override void OnAppearing()
        {
            try
            {
                // Pan shifts the window instead of resizing it when the keyboard opens; any
                // failure is only logged, and the page still appears.
                if (Device.RuntimePlatform == "Android")
                {
                    Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Pan);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnAppearing();
        }

        protected async override void OnParentSet()
        {
            try
            {
                // OnParentSet also runs on removal with a null Parent, so only attachment triggers
                // the fetch.
                if (Parent != null)
                {
                   
                    await App.Instance.BravetoAPI.GetConfigureDetails(App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber)
                        .ContinueWith(ConfigureDetails =>
                        {
                            // A null result keeps the earlier details and status; a faulted fetch
                            // throws here on Result, surfaces at the await and lands in the catch.
                            if (ConfigureDetails.Result != null)
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = ConfigureDetails.Result;
                                App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails);
                            }
                        });

                    

                    // UI-bound properties and the nickName entry are touched on the main thread,
                    // since the continuation may not run there.
                    await Device.InvokeOnMainThreadAsync(()=>
                    {
                        if (App.Instance.oConfigurePage.oConfigurePageViewModel.SaveVisible)
                        {
                            // The unsaved nickname reverts to the fetched alias, or to empty when
                            // no details exist.
                            App.Instance.oConfigurePage.oConfigurePageViewModel.NickName = App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails?.alias ?? "";
                            App.Instance.oConfigurePage.oConfigurePageViewModel.SaveVisible = false;
                            nickName.Unfocus();
                        }
                    });
                    
                }
            }
            catch (Exception ex)
            {
                HideUserDialog();
                Logger.Error(ex);
            }
            base.OnParentSet();
        }
    }
}
