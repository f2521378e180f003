/*
 * A settings page that binds to the configure page's shared view model, picks an Android or iOS
 * grid style and row for the public number picker, and clears list selections after each tap.
 */
using System;
using NLog;
using Plugin.ContactService;
using CalbeVio.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallNotificationPage : KeyBoardOverlapPage
    {
        public CallNotificationPage()
        {

            InitializeComponent();

            BindingContext = App.Instance.oConfigurePage.oConfigurePageViewModel;
            // Android is the default; on iOS this resource is overwritten below.
            this.Resources["PublicNumberPickerStyle"] = this.Resources["PublicNumberGridAndroid"];

            // The row value is set on every construction because the shared view model keeps it
            // between pages.
            App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 0;
            if (Device.RuntimePlatform == "iOS")
            {
                App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 1;
                this.Resources["PublicNumberPickerStyle"] = this.Resources["PublicNumberGridiOS"];

            }
        }

        private void listEmails_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing the selection raises ItemSelected again with a null item, and this
                // early return ends that second call.
                if (e.SelectedItem == null)
                    return;
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }

}
