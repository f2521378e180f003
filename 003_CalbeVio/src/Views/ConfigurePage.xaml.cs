/*
 * Shows a configuration page for a list of active public numbers and binds it to a view model
 * built from the page's navigation and that list. The constructor picks the Android grid style and
 * row 0, or the iOS variants when running on iOS. When the page is detached after a setting
 * change, it asks the My Numbers page's view model to refresh active public numbers. The change
 * flag is cleared only after that refresh succeeds, and errors are logged rather than thrown.
 */
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    using static CalbeVio.Helper.BravetoAPI;
    using CalbeVio.ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurePage : ContentPage
    {
        public ConfigurePageViewModel oConfigurePageViewModel;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public ConfigurePage(System.Collections.ObjectModel.ObservableCollection<VirtualNumberWithDetail> LstActivePublicNumbers)
        {
            try
            {
                InitializeComponent();

                // The view model is also kept in a field because OnParentSet later reads its
                // ConfigureSettingChanged flag.
                this.BindingContext = oConfigurePageViewModel = new ConfigurePageViewModel(Navigation, LstActivePublicNumbers);

                Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridAndroid"];
                oConfigurePageViewModel.PublicNumberRowValue = 0;
                if (Device.RuntimePlatform == "iOS")
                {
                    oConfigurePageViewModel.PublicNumberRowValue = 1;
                    Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridiOS"];
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        protected override void OnParentSet()
        {
            try
            {
                // Parent becomes null when the page is removed. Nothing is refreshed unless a
                // setting changed.
                if (Parent == null && oConfigurePageViewModel.ConfigureSettingChanged)
                {
                    App.Instance.oMyNumbersPage.myNumbersViewModel.RefreshActivePublicNumbers(false).ContinueWith(oConfigureDetails =>
                    {
                        if (oConfigureDetails.IsCompletedSuccessfully)
                        {
                            try
                            {
                                // A failed or cancelled refresh leaves the flag set, so a later
                                // detach tries the refresh again.
                                oConfigurePageViewModel.ConfigureSettingChanged = false;
                            }
                            catch (Exception exception)
                            {
                                Logger.Error(exception);
                            }
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
            base.OnParentSet();
        }
    }
}
