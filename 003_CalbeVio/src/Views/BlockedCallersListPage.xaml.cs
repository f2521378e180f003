/*
 * Builds a page that shares the configure page's view model and picks the public number picker's
 * grid style and row by platform, with Android values as the default.
 */
using Xamarin.Forms;
using NLog;
using CalbeVio.ViewModels.Configuration;

namespace CalbeVio.Views
{
    public partial class BlockedCallersListPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetLogger("BlockedCallersListPageLogger");

        public BlockedCallersListPage()
        {
            try
            {
                InitializeComponent();
                // The binding context is the same view model object the configure page holds, so
                // both pages see the same values.
                BindingContext = App.Instance.oConfigurePage.oConfigurePageViewModel;

                Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridAndroid"];
                App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 0;

                // On iOS, row 1 and the iOS grid replace the defaults; other platforms keep row 0
                // and the Android grid.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 1;
                    Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridiOS"];
                }

            }
            catch (System.Exception ex)
            {
                // Any exception is only logged, so the page may still show with setup partly done.
                Logger.Error(ex);
            }
        }
    }
}
