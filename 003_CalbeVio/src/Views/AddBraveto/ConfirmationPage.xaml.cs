/*
 * Displays an order-success message bound to the search-number page's view model and, once the
 * success animation ends, hides the animation and arrow.
 */
using Acr.UserDialogs;
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.AddBraveto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : ContentPage
    {
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public ConfirmationPage()
        {
            try
            {
                InitializeComponent();
                lblOrderSuccess.Text = CalbeVio.Helper.AppStrings.SuccessOrder;
                // Uses the search page's own view model object, so the IsAnimationVisible flag
                // cleared below is changed on the same instance that page holds.
                BindingContext = App.Instance.oSearchNumberPage.oSearchNumberPageViewModel;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async void Animation_OnFinished(object sender, EventArgs e)
        {
            try
            {
                // Awaited so the flag and arrow change only after the 500 ms shrink to zero
                // completes.
                await frameSuccessAnimation.ScaleTo(0, 500);
                App.Instance.oSearchNumberPage.oSearchNumberPageViewModel.IsAnimationVisible = false;
                boxViewArrow.IsVisible = false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }

    }
}
