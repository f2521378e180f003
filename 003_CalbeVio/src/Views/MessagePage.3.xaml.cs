/*
 * Part of the message page: a state callback scrolls back to the top, and a menu tap opens the
 * shared new-message page unless AmendSwipe returns true.
 */
using System;
using CalbeVio.Interfaces;
using CalbeVio.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.ViewModels;
using Acr.UserDialogs;
using NLog;

using CalbeVio.CustomControls;
using Plugin.DeviceInfo;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : ContentPage, IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The state argument is ignored, so every call scrolls to the top.
        /// </summary>
        private void asx(AppStates x)
        {
            ScrollToTop();
        }

        async void MenuItem_Clicked(object sender, System.EventArgs e)
        {
            // This handler is async void, so an uncaught exception would surface on the UI
            // context; here it is only logged.
            try
            {
                if (!oMessagePageViewModel.AmendSwipe())
                {
                    await Navigation.PushAsync(App.Instance.oNewMessagePage, AppConstants.IsAnimated);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
