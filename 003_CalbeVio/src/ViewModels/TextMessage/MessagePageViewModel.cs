/*
 * Keeps the list of text threads for the active public number in step with the server. Listen
 * wires five AppStates messages to RefreshData, CheckNewTexts, MoveToChat and Clear. RefreshData
 * first replays thread deletions that were queued while offline, then loads one page of threads
 * and hides those still queued. It marks threads updated since AppSettings.MessageLastUpdateId as
 * new, replaces Items on the UI thread, and advances that stored id. Delete removes a thread on
 * the server, or queues it in the app database when offline. The tap handler and RefreshData both
 * drive the shared chat page held on App.Instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.TextMessage
{
    /// <summary>
    /// The list of text threads of the active public number: loaded with GetMessages, checked
    /// for news with GetMessagesPing, threads deleted with DeleteThreads (queued in AppDatabase
    /// while offline).
    /// </summary>
    public class MessagePageViewModel : ViewModelBase
    {
        #region Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These paging values are passed unchanged to GetMessages, and nothing here changes them,
        /// so every refresh asks for the same page (index 0, length 200, first row 0).
        /// </summary>
        int PageIndex = 0;
        int PageLength = 200;
        int FirstRow = 0;
        volatile bool busy;
        /// <summary>
        /// Set only while RefreshData runs. A second call that arrives meanwhile returns at once
        /// instead of overlapping.
        /// </summary>
        volatile bool refreshing;

        #endregion

        #region Properties

        INavigation navigation;
        public INavigation Navigation
        {
            get { return navigation; }
            set { if (Equals(navigation, value)) { return; } navigation = value; OnPropertyChanged("Navigation"); }
        }

        IView _view;
        private IView View
        {
            get { return _view; }
            set { if (Equals(_view, value)) { return; } _view = value; OnPropertyChanged("View"); }
        }

        /// <summary>
        /// RefreshData replaces the whole collection. Delete and Clear edit it in place.
        /// </summary>
        ObservableCollection<smsMessageThread> _items = new ObservableCollection<smsMessageThread>();
        public ObservableCollection<smsMessageThread> Items
        {
            get { return _items; }
            set { if (Equals(_items, value)) { return; } _items = value; OnPropertyChanged("Items"); }
        }

        /// <summary>
        /// Edit toggles this flag, and tapping a thread resets it to false.
        /// </summary>
        bool hasDelete;
        public bool HasDelete
        {
            get { return hasDelete; }
            set { if (hasDelete == value) { return; } hasDelete = value; OnPropertyChanged("HasDelete"); }
        }

        bool _isSwipeEnabled = true;
        public bool IsSwipeEnabled
        {
            get { return _isSwipeEnabled; }
            set { if (_isSwipeEnabled == value) { return; } _isSwipeEnabled = value; OnPropertyChanged("IsSwipeEnabled"); }
        }

        public bool IsBusy
        {
            get { return busy; }
            set { if (busy == value) { return; } busy = value; OnPropertyChanged("IsBusy"); }
        }

        bool isEmptyVisible;
        public bool IsEmptyVisible
        {
            get { return isEmptyVisible; }
            set { if (isEmptyVisible == value) { return; } isEmptyVisible = value; OnPropertyChanged("IsEmptyVisible"); }
        }

        string emptyListView;
        public string EmptyListView
        {
            get { return emptyListView; }
            set { if (string.Equals(emptyListView, value, StringComparison.Ordinal)) { return; } emptyListView = value; OnPropertyChanged("EmptyListView"); }
        }

        #endregion

        #region Commands

        public ICommand RefreshDataCommand { get; }
        public ICommand EditCommand { get; }
        public Command CmdDelete { get; }

        #endregion

        #region Constructor

        public MessagePageViewModel(INavigation navigation, IView View)
        {
            try
            {
                this.View = View;
                Navigation = navigation;
                // An embedded image resource path, shown when IsEmptyVisible is true.
                EmptyListView = "resource://CalbeVio.Resource.img_emptylist.svg";

                // When offline, this turns off IsBusy so the list's refresh indicator stops, and
                // tells the user why. RefreshData would otherwise return silently.
                RefreshDataCommand = new Command(async () =>
                {
                    if (!Utilities.NetworkConnected())
                    {
                        IsBusy = false;
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                        return;
                    }
                    await RefreshData();
                });
                EditCommand = new Command(Edit);
                CmdDelete = new Command<smsMessageThread>(async (smsMessageThread x) => await Delete(x));

                // Listen runs last, so it is skipped if an earlier step throws.
                Listen(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// true subscribes and false unsubscribes the same five message names, with this instance
        /// as the subscriber.
        /// </summary>
        public void Listen(bool Enable)
        {
            try
            {
                Logger.Trace("Enable: " + Enable.ToString());
                if (Enable)
                {
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString(), async (x) =>
                    {
                        await RefreshData();
                    });
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.RefreshRecentMessageActivity.ToString(), async (x) =>
                    {
                        await RefreshData();
                    });
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.CheckNewTexts.ToString(), async (x) =>
                    {
                        await CheckNewTexts();
                    });
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.MoveToChat.ToString(), async (x) =>
                    {
                        await MoveToChat();
                    });
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async (x) =>
                    {
                        await Clear();
                    });
                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.RefreshRecentMessageActivity.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.CheckNewTexts.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.MoveToChat.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Reloads the threads of the active public number. Threads whose last message arrived
        /// since the last load are marked new, and the in-text tone plays.
        /// </summary>
        public async Task RefreshData([CallerMemberName] string CallerName = "")
        {
            // This is the same lifecycle gate as in the settings page. The app must be initialized
            // or initializing, and must not be sleeping once initialized.
            if (!App.Instance.AppStates.Initialized && !App.Instance.AppStates.Initializing
                || (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized))
            {
                Logger.Warn("Shouldn't get here!");
                return;
            }
            // The method returns quietly when offline or while another refresh runs, so callers
            // get no signal that it was skipped.
            if (!Utilities.NetworkConnected() || refreshing)
            {
                return;
            }
            Logger.Trace("CallerName: " + CallerName);
            try
            {
                // The list's pull-to-refresh also sets IsBusy, so a second flag keeps refreshes apart.
                refreshing = true;
                IsBusy = true;

                // Queued deletions are sent first, so any the server accepts are already gone from
                // the list loaded next.
                await OfflineDeleteItemAsync();

                var oRecentMessageActivity = await App.Instance.BravetoAPI.GetMessages(App.Instance.AppStates.ActivePublicNumber, null, null, 0, PageIndex, PageLength, FirstRow);
                if (oRecentMessageActivity?.smsMessageThreads == null)
                {
                    // A missing response keeps the current Items. The finally block still clears
                    // both flags.
                    return;
                }

                // Threads deleted while offline stay hidden until the server has deleted them.
                var offlineItems = await App.Instance.AppDatabase.GetMessageOfflineItemsAsync();
                // For example, if the server returns threads 1, 2 and 3 and thread 2 is still
                // queued for deletion, only 1 and 3 are shown.
                var threads = oRecentMessageActivity.smsMessageThreads.Where(t => !offlineItems.Any(o => o.threadId == t.threadId)).ToList();

                int lastUpdateId = AppSettings.MessageLastUpdateId;
                bool newInbound = false;
                foreach (var thread in threads)
                {
                    // Say the stored id is 500 and a thread has updateId 512 with a direction
                    // starting "in" (any case). It counts as new inbound. A stored id of 0 (after
                    // Clear) marks nothing new, and a null direction never counts.
                    bool isNewInbound = lastUpdateId != 0 && thread.updateId > lastUpdateId
                        && thread.lastMessageDirection?.StartsWith("in", StringComparison.OrdinalIgnoreCase) == true;
                    newInbound |= isNewInbound;
                    // A thread already flagged in the old list keeps its flag until a tap clears
                    // it, even if no newer message arrived.
                    thread.HasNewMessage = isNewInbound || Items.Any(i => i.threadId == thread.threadId && i.HasNewMessage);
                }

                // Items is bound to the list view, so it is replaced on the UI thread.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    Items = new ObservableCollection<smsMessageThread>(threads);
                    IsEmptyVisible = Items.Count == 0;
                });
                // An open thread reloads as ListMessageItemTapped loads it.
                var oChat = App.Instance.oChatPage?.oChatPageViewModel;
                // This finds the thread open in the chat page whose updateId differs from the
                // chat's copy. Resetting LastMessageId and smsMessages makes the chat reload from
                // the start when the details message is handled.
                var openThread = threads.FirstOrDefault(t => t.threadId == oChat?.smsMessageThread?.threadId && t.updateId != oChat.smsMessageThread.updateId);
                if (openThread != null)
                {
                    oChat.LastMessageId = 0;
                    oChat.smsMessages = null;
                    MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivityDetails.ToString(), openThread);
                }

                // The stored id only moves forward. For example, a max of 512 against a stored 500
                // saves 512 and scrolls the list to the top. An unchanged max does neither.
                if (threads.Count > 0 && threads.Max(t => t.updateId) > lastUpdateId)
                {
                    AppSettings.MessageLastUpdateId = threads.Max(t => t.updateId);
                    AppSettings.SaveLastUpdateId();
                    MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.ScrollToTop.ToString());
                }

                if (newInbound)
                {
                    // The tone plays once per refresh, however many threads are newly inbound.
                    App.Instance.AppAudio.Play(AppSettings.InTexttone, AppAudio.SoundType.TextTone);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                IsBusy = false;
                refreshing = false;
            }
        }

        /// <summary>
        /// Asks the server whether any thread changed since the last load, and reloads if so.
        /// </summary>
        public async Task CheckNewTexts()
        {
            try
            {
                // An empty list always reloads without asking the server. Otherwise
                // GetMessagesPing is asked about changes since the stored update id.
                if (Items.Count == 0 ||
                    await App.Instance.BravetoAPI.GetMessagesPing(App.Instance.AppStates.ActivePublicNumber, null, null, AppSettings.MessageLastUpdateId))
                {
                    await RefreshData();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Opens the chat page prepared by the sender of MoveToChat (a text just sent).
        /// </summary>
        private async Task MoveToChat()
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // The shared chat page is pushed only when it has no Parent, which keeps it
                    // from being pushed a second time.
                    if (App.Instance.oChatPage.Parent == null)
                    {
                        await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Opens the tapped thread in the chat page.
        /// </summary>
        public async void ListMessageItemTapped(object obj)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // When a swipe view is open, the first tap only closes it and opens no thread.
                if (AmendSwipe())
                {
                    return;
                }
                HasDelete = false;

                // obj is expected to be the tapped smsMessageThread. Its new-message flag is
                // cleared as soon as it is opened.
                var oThread = obj as smsMessageThread;
                oThread.HasNewMessage = false;

                Utilities.ShowUserDialog(AppStrings.Loading);

                App.Instance.oChatPage.oChatPageViewModel.CallerIDName = oThread.callerIdName;

                // InitLoading fills the chat's Items first. If messages are already there, the
                // page is pushed at once and a full reload starts without being awaited. Otherwise
                // the reload is awaited before the push, so the page opens with content.
                await App.Instance.oChatPage.oChatPageViewModel.InitLoading(oThread, true);
                if ((App.Instance.oChatPage.oChatPageViewModel.Items != null) &&
                    (App.Instance.oChatPage.oChatPageViewModel.Items.Count() > 0))
                {
                    if (App.Instance.oChatPage.Parent == null)
                    {
                        await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
                        App.Instance.oChatPage.oChatPageViewModel.LastMessageId = 0;
                        App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread);
                    }
                }
                else
                {
                    if (App.Instance.oChatPage.Parent == null)
                    {
                        await App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread);
                        await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // This runs on every exit, including the early returns before the dialog was
                // shown.
                Utilities.HideUserDialog();
            }
        }

        /// <summary>
        /// Closes a thread's open swipe view; true if one was open.
        /// </summary>
        public bool AmendSwipe()
        {
            bool SwipeReset = false;
            try
            {
                // The swipe view is closed only when exactly one is recorded. With none or
                // several, nothing is closed and false is returned.
                if (App.Instance.oMessagePage.swipeViews.Count == 1)
                {
                    App.Instance.oMessagePage.swipeViews[0].Close();
                    App.Instance.oMessagePage.swipeViews.Remove(App.Instance.oMessagePage.swipeViews[0]);
                    SwipeReset = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return SwipeReset;
        }

        public void Edit()
        {
            try
            {
                AmendSwipe();
                // Any open swipe view is closed first, then delete mode is toggled.
                HasDelete = !HasDelete;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task Delete(smsMessageThread oThread)
        {
            try
            {
                Logger.Trace("");
                // The SMS refresh timer is paused during the delete. The finally block restarts it
                // at 8000 ms only when SMS is enabled and the app is not sleeping.
                App.Instance.tmrRefreshSMS.Change(-1, -1);

                // The dialog shows the caller ID name, or the destination number when the name is
                // empty.
                string name = string.IsNullOrEmpty(oThread.callerIdName) ? oThread.destinationNumber : oThread.callerIdName;
                // The Yes/No dialog appears only when AppSettingsPageViewModel.deleteConfirmations
                // is set. Otherwise the delete goes ahead at once.
                if (!AppSettingsPageViewModel.deleteConfirmations || await App.Instance.MainPage.DisplayAlert("Delete?", "Delete conversation with " + System.Environment.NewLine + name + "?", "Yes", "No"))
                {
                    if (!Utilities.NetworkConnected())
                    {
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                        // When offline, the thread id and updateId are queued and the item is
                        // removed from the list only. RefreshData keeps it hidden and sends the
                        // delete later.
                        await App.Instance.AppDatabase.SaveMessageOfflineItemAsync(new MessageOfflineThreadItem { threadId = oThread.threadId, updateId = oThread.updateId });
                        Items.Remove(oThread);
                        IsEmptyVisible = Items.Count == 0;
                        return;
                    }

                    Utilities.ShowUserDialog(AppStrings.Deleting);
                    // On a false result the item stays in the list and the user is asked to try
                    // again.
                    if (await App.Instance.BravetoAPI.DeleteThreads(oThread.threadId.ToString()))
                    {
                        Items.Remove(oThread);
                        IsEmptyVisible = Items.Count == 0;
                    }
                    else
                    {
                        Utilities.ToastMessage(AppStrings.TryAgainMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                Utilities.HideUserDialog();
                if (AppSettings.SMSEnabled && !App.Instance.AppStates.Sleeping)
                {
                    App.Instance.tmrRefreshSMS.Change(8000, 8000);
                }
            }
        }

        /// <summary>
        /// Sends the thread deletions queued while offline; each is dropped from the queue once
        /// the server has deleted it.
        /// </summary>
        public async Task OfflineDeleteItemAsync()
        {
            try
            {
                var offlineItems = await App.Instance.AppDatabase.GetMessageOfflineItemsAsync();
                // Queued deletions are sent one at a time. A failed one stays queued for the next
                // refresh. An exception ends the loop, so the rest wait for the next refresh.
                foreach (var offlineItem in offlineItems)
                {
                    if (await App.Instance.BravetoAPI.DeleteThreads(offlineItem.threadId.ToString()))
                    {
                        await App.Instance.AppDatabase.DeleteMessageOfflineItemAsync(offlineItem.threadId);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Updates the caller ID name shown on the threads with this number.
        /// </summary>
        public async Task ActivityStatusChanged(string number, string callerIdName)
        {
            try
            {
                // Numbers are compared after StripNonNumeric, so differences in formatting between
                // the two numbers do not stop a match.
                foreach (var thread in Items.Where(t => Utilities.StripNonNumeric(t.destinationNumber, true) == Utilities.StripNonNumeric(number, true)))
                {
                    thread.callerIdName = callerIdName;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            await Task.Yield();
        }

        /// <summary>
        /// LinkYourMobilePage is created once and cached on App.Instance. The number is used only
        /// when the page is first created; later calls push the cached page whatever number is
        /// passed.
        /// </summary>
        public async Task DeviceNumberPage(string devicePhoneNumber)
        {
            try
            {
                if (!string.IsNullOrEmpty(devicePhoneNumber))
                {
                    if (App.Instance.oLinkYourMobilePage == null)
                    {
                        App.Instance.oLinkYourMobilePage = new LinkYourMobilePage(devicePhoneNumber);
                    }
                    await Navigation.PushAsync(App.Instance.oLinkYourMobilePage);
                }
                else
                {
                    if (App.Instance.oLinkYourMobilePage == null)
                    {
                        App.Instance.oLinkYourMobilePage = new LinkYourMobilePage();
                    }
                    await Navigation.PushAsync(App.Instance.oLinkYourMobilePage);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Empties the list when the user is signed out.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                // Resetting the stored update id to 0 means the next load marks no thread as new
                // and plays no tone, as the check in RefreshData requires a non-zero id.
                AppSettings.MessageLastUpdateId = 0;
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        Items.Clear();
                        View.Clear();
                        IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion
    }
}
