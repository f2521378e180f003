/*
 * Reacts to chat page UI events: it clears the message list's selection after a tap, clears the
 * chat input on the main thread, and scrolls the list to its last message.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage, IView
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        public static bool ifLastListAppeared = true;

        private async void OnChatSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem raises this handler again with a null item. The null check
                // stops that second pass, and the reset lets the same row be tapped again.
                if (e.SelectedItem != null)
                {
                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception err)
            {
                Logger.Error(err);
            }
        }

        private async Task HandleSend()
        {
            try
            {
                // Controls must be changed on the main thread. BeginInvokeOnMainThread queues the
                // clear without waiting, so the catch only sees errors from queuing it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    chatInput.clearText();
                });
            }
            catch (Exception err)
            {
                Logger.Error(err);
            }
        }

        private void BarApp_EditPhoto(AppStates obj)
        {
            ScrollToEnd();
        }

        private void ScrollToEnd()
        {
            // ItemsSource is non-generic, so Cast<object> lets LastOrDefault pick the final
            // message. A null or empty source gives null, and then no scroll happens.
            var t = lvSMSMessages?.ItemsSource?.Cast<object>().LastOrDefault();
            if (t != null) lvSMSMessages.ScrollTo(t, ScrollToPosition.End, false);
        }
    }
}
