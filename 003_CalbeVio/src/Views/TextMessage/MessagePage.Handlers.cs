/*
 * Handles two page events: a change of app state scrolls the list back to the top, and a tap on
 * the NEW header control opens the shared new-message page. The tap does nothing while the view
 * model's AmendSwipe() returns true, and any error from the push is logged.
 */
using System;
using Xamarin.Essentials;
using NLog;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.TextMessage
{
    public partial class MessagePage : IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private void OnAppStateChanged(AppStates state)
        {
            ScrollToTop();
        }

        private async void NewMessageButtonClicked(object sender, EventArgs e)
        {
            try
            {
                    if(this.oMessagePageViewModel.AmendSwipe())return;
                    // The page is pushed only while it has no parent, which keeps the same page
                    // instance from being pushed onto the navigation stack twice.
                    if (App.Instance.oNewMessagePage.Parent == null)
                    {
                        await Navigation.PushAsync(App.Instance.oNewMessagePage, CalbeVio.Helper.AppConstants.IsAnimated);
                    }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
