/*
 * A Xamarin.Forms page that puts two caller-supplied formatted numbers into its labels and, each
 * time it appears, hides the public number picker on the app's home dashboard; each step logs
 * exceptions instead of letting them escape.
 */
using FFImageLoading.Transformations;
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallInstructionsPage : ContentPage
    {
        private static Logger Logger = LogManager.GetCurrentClassLogger();

        public CallInstructionsPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                // A failure here is only logged, so base.OnAppearing still runs.
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnAppearing();
        }

        public void SetCallInstructions(String otherPartyNumber_Formatted, String publicNumber_Formatted)
        {
            try
            {
                // The caller formats both numbers; this method assigns them as given, without
                // checking them.
                lCallInstructions.Text = otherPartyNumber_Formatted;
                lblFromBraveto.Text = publicNumber_Formatted;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
