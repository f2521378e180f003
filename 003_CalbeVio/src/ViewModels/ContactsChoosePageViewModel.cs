/*
 * View model for a page that lets the user choose from device contacts: it mirrors grouped
 * contacts from DeviceContacts into ItemsGrouped for binding and exposes commands to refresh the
 * list, ask the app to reload contacts, and open a popup of all numbers. The constructor
 * subscribes to MessagingCenter, so an initialized or refresh-display message repopulates the list
 * and an unauthenticated message clears it. RefreshData waits for retrieval to finish, copies the
 * groups on the main thread and reapplies any search text through the contacts page. IsBusy and
 * IsRecordsVisible carry the busy and empty-list states to the UI.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Input;
using CalbeVio.Helper;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;
using MvvmHelpers;
using Plugin.ContactService.Shared;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using CalbeVio.Interfaces;
using NLog;
using CalbeVio.Views;

namespace CalbeVio.ViewModels
{
    public class ContactsChoosePageViewModel : Base.ViewModelBase
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        public Contact oContact;
        /// <summary>
        /// Backing field for IsBusy, marked volatile so that async continuations on other threads
        /// read the latest value.
        /// </summary>
        private volatile bool busy;
        private IView _view;
        /// <summary>
        /// Set once from the constructor argument; Clear calls its Clear method on the main thread
        /// alongside emptying ItemsGrouped.
        /// </summary>
        private IView View
        {
            get => _view;
            set
            {
                if (Equals(_view, value))
                {
                    return;
                }
                _view = value;
                OnPropertyChanged();
            }
        }
        private Command _cmdAllVumbers;
        public Command CmdAllVumbers
        {
            get => _cmdAllVumbers;
            private set
            {
                if (Equals(_cmdAllVumbers, value))
                {
                    return;
                }
                _cmdAllVumbers = value;
                OnPropertyChanged();
            }
        }

        public string emptyListView;
        public string strSearch;
        public bool isRecordsVisible;
        public double profileIconWidthHeight;

        /// <summary>
        /// Every exception is caught and logged, so a failure part-way leaves the later members
        /// unset, for example RefreshDataCommand staying null.
        /// </summary>
        public  ContactsChoosePageViewModel(IView View)
        {
            try
            {
                this.View = View;

                CmdAllVumbers = new Command(AllVumbersTapped);

                EmptyListView = "resource://CalbeVio.Resource.ic_alert_img.svg";

                // The int command parameter is ignored; every execution runs a full RefreshData.
                RefreshDataCommand = new Command<int>(async x =>
                {
                    await RefreshData();
                });

                ReloadDataCommand = new Command(async () =>
                {
                    await ReloadData();
                });

                // Subscriptions register this instance as subscriber and stay active until
                // Listen(false) is called.
                Listen(true);

                ProfileIconWidthHeight = App.PercentageWithScreen(7);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Neither command was built with a canExecute delegate, so this only raises
        /// CanExecuteChanged; the casts hold because Command&lt;int&gt; derives from Command.
        /// </summary>
        private void RefreshCanExecutes()
        {
            ((Command)RefreshDataCommand).ChangeCanExecute();
            ((Command)ReloadDataCommand).ChangeCanExecute();
        }
        public void Listen(bool Enable)
        {
            try
            {
                Logger.Trace($"Enable: {Enable}");

                if (Enable)
                {
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.Initialized.ToString(), async (x) => await RefreshData());
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.RefreshContactsDisplay.ToString(), async (x) => await RefreshData());
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async (x) => await Clear());
                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.Initialized.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.RefreshContactsDisplay.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Async void because Command takes an Action; exceptions from the popup push are caught
        /// here, since nothing awaits this method.
        /// </summary>
        private async void AllVumbersTapped(object obj)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new AllVumbersMasterDetailedPage(true));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        public System.Windows.Input.ICommand RefreshDataCommand { get; }
        public System.Windows.Input.ICommand ReloadDataCommand { get; }
        /// <summary>
        /// Nothing is awaited, so the returned task completes as soon as the clearing is queued;
        /// the collection and view are emptied later on the main thread.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        ItemsGrouped.Clear();
                        View.Clear();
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
        public async Task RefreshData([CallerMemberName] string CallerName = "")
        {
            try
            {
                // True only when the list exists and has no groups; since ItemsGrouped is assigned
                // at construction, this amounts to Count == 0.
                IsRecordsVisible = ItemsGrouped == null || ItemsGrouped.Count > 0 ? false : true;
                // Skips the refresh entirely while the app is both initialized and sleeping.
                if (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized)
                {
                    Logger.Warn("Shouldn't get here!");
                    return;
                }
                Logger.Trace($"CallerName: {CallerName}");
                int i = 0;
                // Polls every 200 ms for at most 150 rounds, about 30 seconds, then continues even
                // if retrieval is still running; i%5==1 logs on rounds 1, 6, 11 and so on.
                while (DeviceContacts.Retrieving && i++ < 150)
                {
                    await Task.Delay(200);
                    if (i % 5 == 1)
                    {
                        Logger.Debug($"Waiting...");
                    }
                }
                // The copy below is only queued, so the finally block sets IsBusy back to false as
                // soon as it is scheduled, not when the copy finishes.
                IsBusy = true;
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        ItemsGrouped.Clear();
                        foreach (var oItem in DeviceContacts.oContactListGrouped)
                        {
                            ItemsGrouped.Add(oItem);
                        }
                        // With search text present, the page's handler is called with old text ""
                        // and the current search as new text, so the page re-filters the freshly
                        // copied list; the empty-state flag is not recomputed on this path.
                        if (!string.IsNullOrEmpty(StrSearch))
                        {
                            var AEvent = new TextChangedEventArgs("", StrSearch);
                            App.Instance.oContactsPage.SearchBar_OnTextChanged(null, AEvent);
                        }
                        else
                        {
                            IsRecordsVisible = ItemsGrouped == null || ItemsGrouped.Count > 0 ? false : true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
                return;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                IsBusy = false;
                IsRecordsVisible = ItemsGrouped == null || ItemsGrouped.Count > 0 ? false : true;
            }
            return;
        }
        /// <summary>
        /// Only broadcasts RefreshContacts with App.Instance.AppStates as sender; any reload is
        /// done by the message's subscribers, not here.
        /// </summary>
        public async Task ReloadData()
        {
            try
            {
                Logger.Debug("");
                MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshContacts.ToString());
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // Makes the method yield once so it returns to the caller asynchronously even though
            // nothing else is awaited.
            await Task.Yield();
            return;
        }
        public bool IsBusy
        {
            get { return busy; }
            set
            {
                if (busy == value) return;
                busy = value;
                OnPropertyChanged();
                RefreshCanExecutes();
            }
        }
        /// <summary>
        /// Holds the image shown for an empty list, set in the constructor to an embedded SVG
        /// resource path.
        /// </summary>
        public string EmptyListView
        {
            get { return this.emptyListView; }
            set
            {
                if (string.Equals(emptyListView, value))
                    return;
                emptyListView = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Search string
        /// </summary>
        public string StrSearch
        {
            get { return this.strSearch; }
            set
            {
                if (string.Equals(strSearch, value))
                    return;
                strSearch = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True means the contact list is empty, so the empty-list content should be shown.
        /// </summary>
        public bool IsRecordsVisible
        {
            get { return this.isRecordsVisible; }
            set
            {
                if (isRecordsVisible == value)
                    return;
                isRecordsVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The reference is never replaced, only cleared and refilled on the main thread, so
        /// bindings to it remain attached.
        /// </summary>
        public ObservableCollection<Grouping<string, Contact>> ItemsGrouped { get; } = new ObservableCollection<Grouping<string, Contact>>();
        /// <summary>
        /// Set once in the constructor from App.PercentageWithScreen(7); the setter skips the
        /// change notification when the value is unchanged.
        /// </summary>
        public double ProfileIconWidthHeight
        {
            get { return this.profileIconWidthHeight; }
            set
            {
                if (profileIconWidthHeight == value)
                    return;
                profileIconWidthHeight = value;
                OnPropertyChanged();
            }
        }
    }
}
