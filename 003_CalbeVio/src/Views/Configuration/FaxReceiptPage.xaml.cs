/*
 * Shows fax receipt settings bound to the configure page's shared view model, applies a
 * platform-specific picker style and row, loads public numbers on first attachment and clears list
 * selections.
 */
using System;
using NLog;
using CalbeVio.CustomControls;
using CalbeVio.Models;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaxReceiptPage : KeyBoardOverlapPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public FaxReceiptPage()
        {
            this.InitializeComponent();

            this.disabledNotice.Text =
                $"Please Enable to switch on{Environment.NewLine}the Fax Receipt";

            // The view model belongs to the app's configure page, so changes here are shared with
            // it.
            this.BindingContext = App.Instance.oConfigurePage.oConfigurePageViewModel;
            this.Resources["PublicNumberPickerStyle"] = this.Resources["PublicNumberGridAndroid"];

            // Android default is row 0; iOS replaces it with row 1 and the iOS style.
            App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 0;
            if (Device.RuntimePlatform == Device.iOS)
            {
                App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 1;
                this.Resources["PublicNumberPickerStyle"] = this.Resources["PublicNumberGridiOS"];
            }
        }

        /// <summary>
        /// Being async void, errors are caught here; the fetch only runs while the list is empty.
        /// </summary>
        protected override async void OnParentSet()
        {
            base.OnParentSet();
            try
            {
                if (this.BindingContext is ConfigurePageViewModel viewModel && viewModel.PublicNumberList.Count <= 0)
                {
                    await viewModel.GetPublicNumbers();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void listEmails_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem == null)
                {
                    return;
                }

                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
