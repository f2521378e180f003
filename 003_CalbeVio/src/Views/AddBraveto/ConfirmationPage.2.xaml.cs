/*
 * Shows an order confirmation page whose success label keeps its XAML text when the flag is true
 * and switches to the attachment message when it is false.
 */
using Lottie.Forms;
using Plugin.InputKit.Shared;
using Plugin.InputKit.Shared.Controls;
using CalbeVio.CustomControls;
using CalbeVio.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.AddBraveto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : ContentPage
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public ConfirmationPage(bool flag)
        {
            // This must run first, because it creates lblOrderSuccess, which the flag check below
            // writes to.
            InitializeComponent();

            if (!flag)
            {
                lblOrderSuccess.Text = Constants.OrderSuccessWithAttachment;
            }
        }
        
    }
}
