/*
 * Backs an address-book contact screen that lists one contact's phone numbers and offers a button
 * that opens the all-numbers popup. RefreshData copies the contact's Numbers into Items on the
 * main thread while IsBusy is true, and an UnAuthenticated message from MessagingCenter clears
 * Items and the view. The constructor calls Listen(true); Listen(false) removes the subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CalbeVio.Interfaces;
using Plugin.ContactService.Shared;
using Xamarin.Forms;
using System.Windows.Input;
using NLog;
using CalbeVio.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using CalbeVio.Views;
using CalbeVio.Helper;

namespace CalbeVio.ViewModels
{
    public class ContactsAddressbookViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private IView _View;
        private IView View
        {
            get => _View;
            set
            {
                if (Equals(_View, value)) return;
                _View = value;
                OnPropertyChanged("View");
            }
        }
        /// <summary>
        /// Backing field for CmdAllVumbers; the private setter means it is assigned only inside
        /// this class, in the constructor.
        /// </summary>
        private Command cmdAllVumbers;

        public Command CmdAllVumbers
        {
            get => cmdAllVumbers;
            private set
            {
                if (Equals(cmdAllVumbers, value))
                {
                    return;
                }

                cmdAllVumbers = value;
                OnPropertyChanged("CmdAllVumbers");
            }
        }
        private Contact ocontact;
        /// <summary>
        /// Backing field for IsBusy; volatile, so a read on any thread sees the latest write.
        /// </summary>
        private volatile bool busy;

        public ObservableCollection<string> Items { get; } = new ObservableCollection<string>();

        public ICommand RefreshDataCommand { get; }

        public bool IsBusy
        {
            get => busy;
            set
            {
                if (busy == value)
                {
                    return;
                }

                busy = value;
                OnPropertyChanged("IsBusy");
                RefreshCanExecutes();
            }
        }
        public Contact oContact
        {
            get => ocontact;
            set
            {
                if (ocontact == value)
                {
                    return;
                }

                ocontact = value;
                OnPropertyChanged("oContact");
                RefreshCanExecutes();
            }
        }
        public ContactsAddressbookViewModel(IView View, Contact inContact)
        {
            try
            {
                this.View = View;
                // Sets the field directly so that RefreshCanExecutes does not run before
                // RefreshDataCommand exists.
                ocontact = inContact;
                // Created before RefreshDataCommand, so its own PropertyChanged is raised during
                // construction.
                CmdAllVumbers = new Command(AllVumbersTapped);

                // The int parameter is ignored; every invocation reloads the same contact.
                RefreshDataCommand = new Command<int>(async (x) => await RefreshData());

                Listen(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }
        /// <summary>
        /// Only RefreshDataCommand is re-queried; CmdAllVumbers is not tied to the busy state.
        /// </summary>
        private void RefreshCanExecutes()
        {
            ((Command)RefreshDataCommand).ChangeCanExecute();
        }
        public void Listen(bool Enable)
        {
            try
            {
                Logger.Trace($"Enable: {Enable.ToString()}");
                if (Enable)
                {
                    // Only messages sent by an AppStates instance under the enum member's name
                    // reach this handler.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async delegate (AppStates x)
                    {
                        await Clear();
                    });

                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// async void because it is the Command's action; exceptions from the popup push are logged
        /// here, since no caller can observe them.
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
        public async Task Clear()
        {

            try
            {
                // Not awaited, so Clear returns before the UI-thread work runs.
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        Items.Clear();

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
                // intentionally prevent polling API after logging out. 
                if (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized)
                {
                    Logger.Warn("Shouldn't get here!");
                    return;
                }

                Logger.Trace($"CallerName: {CallerName}");
                IsBusy = true;

                // Holds RefreshData until the UI-thread refill finishes, so IsBusy covers the
                // whole refill.
                var refillDone = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        Items.Clear();

                        foreach (var number in ocontact.Numbers)
                        {
                            Items.Add(number);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                    finally
                    {
                        // Completed in finally so that the await returns even when reading Numbers
                        // throws.
                        refillDone.TrySetResult(true);
                    }
                });
                await refillDone.Task;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Runs on every path, including the early return for a sleeping app.
                IsBusy = false;
            }
            await Task.Yield();
        }
    }
}
