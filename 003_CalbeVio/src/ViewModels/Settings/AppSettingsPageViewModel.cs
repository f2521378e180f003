/*
 * Backs the app settings page. Nine boolean options live in static fields behind instance
 * properties. Each setter ignores an unchanged value; otherwise it notifies, re-queries
 * RefreshDataCommand and sets SettingChanged, so a caller can tell that something was edited.
 * DevicePhoneNumber follows the same pattern but stores its value in AppSettings. RefreshData
 * re-announces the writable public properties so bindings re-read the current values, and Clear,
 * which runs on the UnAuthenticated message subscribed in the constructor, clears the view on the
 * main thread. The back command pops the page, and DeviceNumberPage pushes a cached phone-linking
 * page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views;

using Xamarin.Forms;

namespace CalbeVio.ViewModels.Settings
{
    public class AppSettingsPageViewModel : ViewModelBase
    {
        #region Public Properties

        public ICommand RefreshDataCommand { get; }

        public INavigation Navigation
        {
            get => navigation;
            set => Set(ref navigation, value);
        }

        /// <summary>
        /// The setter is private, so only the constructor assigns the command.
        /// </summary>
        public Command CmdBackTapped
        {
            get => cmdBackTapped;
            private set => Set(ref cmdBackTapped, value);
        }

        public bool IsBusy
        {
            get
            {
                return busy;
            }
            set
            {
                if (busy == value)
                    return;
                busy = value;
                OnPropertyChanged();
                RefreshCanExecutes();
            }
        }

        /// <summary>
        /// Static, so every instance shows the same flag values. Persisted by Helper/AppSettings.
        /// </summary>
        public static bool voipDefault = false;

        public static bool callConfirmations = true;

        public static bool deleteConfirmations = true;

        public static bool useContacts = true;

        public static bool addVumbersToContacts = true;

        public static bool touchTone = true;

        public static bool autoLogin = false;

        /// <summary>
        /// SettingsPageViewModel reads this field to decide whether to list the Test page.
        /// </summary>
        public static bool appTestMode = false;

        public static bool vibrate = true;

        /// <summary>
        /// Every flag property below follows this pattern. For example, setting true over false
        /// stores it, notifies, and sets SettingChanged; setting true again returns early and
        /// leaves SettingChanged untouched.
        /// </summary>
        public bool VoIPDefault
        {
            get => voipDefault;

            set
            {
                if (voipDefault == value)
                    return;
                voipDefault = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                // Nothing in this class sets it back to false, so once set it stays true until a
                // caller resets it.
                SettingChanged = true;
            }
        }

        public bool CallConfirmations
        {
            get => callConfirmations;

            set
            {
                if (callConfirmations == value)
                    return;
                callConfirmations = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        public bool DeleteConfirmations
        {
            get => deleteConfirmations;

            set
            {
                if (deleteConfirmations == value)
                    return;
                deleteConfirmations = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        public bool UseContacts
        {
            get => useContacts;

            set
            {
                if (useContacts == value)
                    return;
                useContacts = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        public bool AddVumbersToContacts
        {
            get => addVumbersToContacts;

            set
            {
                if (addVumbersToContacts == value)
                    return;
                addVumbersToContacts = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        public bool TouchTone
        {
            get => touchTone;

            set
            {
                if (touchTone == value)
                    return;
                touchTone = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        public bool AutoLogin
        {
            get => autoLogin;

            set
            {
                if (autoLogin == value)
                    return;
                autoLogin = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        public bool AppTestMode
        {
            get => appTestMode;

            set
            {
                if (appTestMode == value)
                    return;
                appTestMode = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        public bool Vibrate
        {
            get => vibrate;

            set
            {
                if (vibrate == value)
                    return;
                vibrate = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        public string DevicePhoneNumber
        {
            get => AppSettings.DevicePhoneNumber;

            set
            {
                // The ordinal comparison treats "0123" and "0123 " as different, and two nulls as
                // equal.
                if (string.Equals(AppSettings.DevicePhoneNumber, value, StringComparison.Ordinal))
                    return;
                AppSettings.DevicePhoneNumber = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        #endregion Public Properties

        #region Public Data

        /// <summary>
        /// A public field rather than a property, so changes to it raise no notification.
        /// </summary>
        public bool SettingChanged = false;

        #endregion Public Data

        #region Private Data

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private volatile bool busy;

        private IView View
        {
            get => view;
            set => Set(ref view, value);
        }

        private IView view;

        private INavigation navigation;

        private Command cmdBackTapped;

        #endregion Private Data

        #region Constructors

        public AppSettingsPageViewModel(INavigation navigation, IView View)
        {
            try
            {
                this.View = View;
                // The int argument is ignored. Command<int> derives from Command, so the cast in
                // RefreshCanExecutes holds.
                RefreshDataCommand = new Command<int>(async (x) => await RefreshData());
                // The message name is the enum member's name as a string, and the sender must be
                // an AppStates. Passing this as the subscriber ties the subscription to this
                // instance.
                MessagingCenter.Subscribe<AppStates>(this,
AppStates.StateChanges.UnAuthenticated.ToString(), async (x) =>
{
                await Clear();
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            // These come after the catch, so the back command and navigation are set even if the
            // subscription throws.
            CmdBackTapped = new Command(BackButtonTapped);
            Navigation = navigation;
        }

        #endregion Constructors

        #region Private Methods

        private void RefreshCanExecutes()
        {
            ((Command)RefreshDataCommand).ChangeCanExecute();
        }

        /// <summary>
        /// This is async void because Command takes an action; the catch keeps a failed pop from
        /// escaping.
        /// </summary>
        private async void BackButtonTapped(object obj)
        {
            try
            {
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Opens the page that links this device's phone number, starting from the given number.
        /// </summary>
        public async Task DeviceNumberPage(string devicePhoneNumber)
        {
            try
            {
                // A non-empty number picks the constructor that takes it. Either way the page is
                // built only once and then kept on App.Instance, so a later call reuses the
                // existing page and a different number passed later does not reach it.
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
        /// Clears the events and messages subscribed
        /// </summary>
        public async Task Clear()
        {
            try
            {
                // View.Clear is queued to the UI thread, so Clear returns before it runs, and an
                // exception inside is logged there instead of reaching the caller.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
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

        /// <summary>
        /// Reads, sets and publishes all the properties to be visuallized
        /// </summary>
        public async Task RefreshData()
        {
            try
            {
                // && binds tighter than ||. The method continues while the app is initializing,
                // and while it is initialized and awake. For example, Initialized=false with
                // Initializing=true continues, and Initialized=true with Sleeping=true returns.
                if (
    !App.Instance.AppStates.Initialized &&
    !App.Instance.AppStates.Initializing
    ||
    (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized))
                {
                    Logger.Warn("Shouldn't get here!");
                    return;
                }

                IsBusy = true;

                // CanWrite is true for any set accessor, including a private one, so CmdBackTapped
                // is announced as well; RefreshDataCommand has only a getter and is skipped.
                foreach (var Property in typeof(AppSettingsPageViewModel).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Where
                    (c => c.CanWrite))
                {
                    OnPropertyChanged(Property.Name);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Runs even after a logged exception, so IsBusy cannot stay true.
                IsBusy = false;
            }
            // This is the only await, so the notifications are all raised before the method
            // yields.
            await Task.Yield();
        }

        #endregion Public Methods
    }
}
