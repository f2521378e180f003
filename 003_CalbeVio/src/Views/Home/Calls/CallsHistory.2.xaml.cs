/*
 * Code-behind for a calls history page that forwards button clicks to the matching method of
 * callsHistoryPageViewModel. Call, text and block actions each have a start handler and a stop
 * handler. Every handler wraps its forwarded call in try/catch and logs any exception through the
 * shared class logger, so the exception does not leave the event handler. OnAppearingAsync is the
 * IView entry point and posts work to the main thread.
 */
using System;
using NLog;
using System.Threading.Tasks;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

using PhoneNumbers;

using Plugin.InputKit.Shared.Controls;

using CalbeVio.Views;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using CalbeVio.CustomControls;
using CalbeVio.ViewModels.Home.Calls;

namespace CalbeVio.Views.Home.Calls
{
    public partial class CallsHistory : ContentPage, IView
    {
        /// <summary>
        /// One static logger is shared by every instance of the page, and every catch block below
        /// writes to it.
        /// </summary>
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        bool pageFirstLoad = false;

        public CallsHistory ()
		{
            // Loads the page's XAML markup, so it must run before any handler below can be raised.
            this.InitializeComponent();
        }

        // IView Implementation -----------------------------------------------------
        public async Task OnAppearingAsync()
        {
            try
            {
                // BeginInvokeOnMainThread returns at once and runs the lambda later, so this catch
                // only sees errors from posting, not from the lambda body.
                Device.BeginInvokeOnMainThread(() =>
                {
                });
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // Call Button Clicked.  Call IS NOT Ringing
        async void StartCallPressed(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The view model call runs synchronously, so any exception it throws is caught and
                // logged here.
                callsHistoryPageViewModel.StartCallPressed();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // Call Button Clicked.  Call IS Ringing.
        async void StoptCallPressed(System.Object sender, System.EventArgs e)
        {
            try
            {
                // This is the stop counterpart of StartCallPressed and follows the same
                // forward-and-log pattern.
                callsHistoryPageViewModel.StoptCallPressed();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // Text Button Clicked.  Text IS NOT Ringing
        async void StartTextPressed(System.Object sender, System.EventArgs e)
        {
            try
            {
                callsHistoryPageViewModel.StartTextPressed();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // Text Button Clicked.  Text IS Ringing.
        async void StoptTextPressed(System.Object sender, System.EventArgs e)
        {
            try
            {
                // This forwards to the text stop method, matching StartTextPressed above.
                callsHistoryPageViewModel.StoptTextPressed();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // Block Button Clicked.  Block IS NOT Blocked
        async void StartBlockPressed(System.Object sender, System.EventArgs e)
        {
            try
            {
                callsHistoryPageViewModel.StartBlockPressed();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // Block Button Clicked.  Block IS Blocked.
        async void StoptBlockPressed(System.Object sender, System.EventArgs e)
        {
            try
            {
                // This forwards to the block stop method, matching StartBlockPressed above.
                callsHistoryPageViewModel.StoptBlockPressed();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
