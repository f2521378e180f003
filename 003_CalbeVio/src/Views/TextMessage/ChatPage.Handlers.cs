/*
 * Handles events and scrolling for the chat page's message list and input bar. Each catch block
 * logs its exception through the shared class logger, and nothing is rethrown. Selecting or
 * tapping a list item only clears the ListView selection. Showing links unfocuses the editor,
 * extracts URLs from the message text and offers them in an action sheet. Scrolling and clearing
 * work directly on lvSMSMessages and inputBarView.
 */
using NLog;
using System;
using System.Linq;
using CalbeVio.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.TextMessage
{
    public partial class ChatPage : ContentPage, IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public static bool ifLastListAppeared = true;
        /// <summary>
        /// The state argument is ignored; the list is just scrolled to its last message.
        /// </summary>
        void completeSwitchToInactiveState(Helper.AppStates x)
        {
            ScrollToEnd();
        }

        async System.Threading.Tasks.Task ShowMessageLinksAsync(Helper.BravetoAPI.smsMessage smsMessage)
        {
            try
            {
                if (smsMessage != null)
                {
                    if (inputBarView.IsEditorFocused())
                    {
                        inputBarView.unfocusEntry();
                    }
                    if (!string.IsNullOrEmpty(smsMessage.messageText))
                    {
                        var urlList = GetUrls(smsMessage.messageText);
                        // The action sheet opens only when at least one URL was found, so a null
                        // message, empty text or text without links does nothing.
                        if (urlList.Count > 0)
                        {
                            OpenActionSheet(smsMessage.messageText, urlList);
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        async void OnListSMSItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            
            try
            {
                // Disable the Item Selection
                if (e.SelectedItem != null)
                {
                    ((Xamarin.Forms.ListView)sender).SelectedItem = null;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }

        }
        public async void OnListSMSItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ((Xamarin.Forms.ListView)sender).SelectedItem = null;

            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }
        private void ScrollToEnd()
        {
            try
            {
                // LastOrDefault gives null for a missing list, a null ItemsSource or an empty
                // source, so ScrollTo is skipped. Passing false scrolls without animation.
                var collection = lvSMSMessages?.ItemsSource?.Cast<object>().LastOrDefault();
                if (collection != null)
                {
                    lvSMSMessages.ScrollTo(collection, ScrollToPosition.End, false);
                }

            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
            
        }

        async System.Threading.Tasks.Task ClearEntryAsync()
        {
            try
            {
                // The queued action runs later on the main thread, so its own catch is needed; the
                // outer catch cannot see exceptions thrown there.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        inputBarView.clearText();
                    }
                    catch (System.Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
           
        }
    }
}
