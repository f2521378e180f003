/*
 * Backs a test settings page. Feature and connection flags live in public static fields, and each
 * is surfaced through a read-only instance property for binding; a log level is stored in
 * AppSettings. Changing LogLevel stores the name, sets SettingChanged and reconfigures NLog at the
 * new level. VoIPStatus asks the app's VoIP object to register or unregister while a dialog is
 * shown and the toggle is disabled. RefreshData re-announces every readable property so that
 * bindings pick up direct changes to the static fields.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;

using Xamarin.Forms;

using static CalbeVio.Helper.AppConstants;

namespace CalbeVio.ViewModels.Settings
{
    public class TestSettingsPageViewModel : ViewModelBase
    {
        #region Public Properties

        public ICommand RefreshDataCommand { get; }
        public INavigation Navigation
        {
            get => navigation;
            set => Set(ref navigation, value);
        }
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
        /// These statics are shared by all instances and change without notification. The wrapper
        /// properties below report a new value only after RefreshData or an explicit
        /// PropertyChanged for that property.
        /// </summary>
        public static bool voIPEnabled = true;

        public static bool voIPToggleEnabled = true;

        /// <summary>
        /// Evaluated once, when the type initializes; it is true only on the phone idiom.
        /// </summary>
        public static bool tDMEnabled = Device.Idiom == TargetIdiom.Phone;

        public static bool sMSEnabled = true;

        public bool VoIPEnabled => voIPEnabled;

        public bool VoIPToggleEnabled => voIPToggleEnabled;

        public bool TDMEnabled => tDMEnabled;

        public bool SMSEnabled => sMSEnabled;

        public static bool forceSIPUDP = true;

        public static bool logToFile = false;

        public static bool sIPIPV6Default = false;

        public static bool useBravetoApiLocalHost = false;

        public static string strLocalHostURL = "https://dev-tunnel.example/api/v1.2/account/";

        public static bool pushSandBox = false;

        
        public static bool useBravetoAPIStage = false;

        public bool UseBravetoAPIStage  => useBravetoAPIStage;

        public bool UseBravetoApiLocalHost => useBravetoApiLocalHost;

        public bool PushSandBox => pushSandBox;

        public bool ForceSIPUDP => forceSIPUDP;

        public bool SIPIPV6Default => sIPIPV6Default;

        public bool LogToFile => logToFile;

        public string LogLevel
        {
            get => AppSettings.LogLevel;

            set
            {
                // Ordinal comparison with the stored name, so an unchanged level returns before
                // any notification or logging reconfiguration.
                if (string.Equals(LogLevel, value, StringComparison.Ordinal))
                    return;
                if (AppSettings.LogLevel == value)
                    return;
                AppSettings.LogLevel = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
                // Runs after the name is already stored and announced. It points NLog at
                // AppLogging.oAsyncTargetWrapperWS with the parsed level, so the value must be a
                // name NLog.LogLevel.FromString accepts, such as "Debug".
                NLog.Config.SimpleConfigurator.ConfigureForTargetLogging(AppLogging.oAsyncTargetWrapperWS, NLog.LogLevel.FromString(value));
            }
        }

        public string StrLocalHostURL => strLocalHostURL;

        #endregion Public Properties

        #region Public Data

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

        /// <summary>
        /// All setup, including the back command and navigation, sits in one try. A failure is
        /// logged, and every member assigned after the failing step stays unset.
        /// </summary>
        public TestSettingsPageViewModel(INavigation navigation, IView View)
        {
            try
            {
                this.View = View;
                CmdBackTapped = new Command(BackButtonTapped);
                Navigation = navigation;

                RefreshDataCommand = new Command<int>(async (x) => await RefreshData());

                // The handler runs when AppStates sends the UnAuthenticated state name, and it
                // clears the view through Clear.
                MessagingCenter.Subscribe<AppStates>(this,
    AppStates.StateChanges.UnAuthenticated.ToString(), async (x) =>
    {
                        await Clear();
                });
                CmdBackTapped = new Command(BackButtonTapped);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        #endregion Constructors

        #region Private Methods

        private void RefreshCanExecutes()
        {
            ((Command)RefreshDataCommand).ChangeCanExecute();
        }

        /// <summary>
        /// An exception escaping an async void method has no caller to observe it, so navigation
        /// failures are logged here.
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

        /// <summary>
        /// Disables the bound toggle, shows a turning-on or turning-off dialog, then awaits
        /// registration with the Settings page type. VoIPEnabled is then re-announced so bindings
        /// reread the static flag. Only the failure path here hides the dialog and re-enables the
        /// toggle.
        /// </summary>
        public async void VoIPStatus(bool Register)
        {
            try
            {
                voIPToggleEnabled = false;
                OnPropertyChanged(nameof(VoIPToggleEnabled));
                Utilities.ShowUserDialog(Register ? AppStrings.TurningOnVoIP : AppStrings.TurningOffVoIP);
                await App.Instance.AppVoIP.RegisterVoIP(Register, AppStates.VoIPPageType.Settings);
                OnPropertyChanged(nameof(VoIPEnabled));
            }
            catch (Exception ex)
            {
                Utilities.HideUserDialog();
                voIPToggleEnabled = true;
                OnPropertyChanged(nameof(VoIPToggleEnabled));
                Logger.Error(ex);
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Clears the events and messages subscribed
        /// </summary>
        public async Task Clear()
        {
            try
            {
                // Queues View.Clear on the main thread and returns immediately, so callers
                // awaiting Clear resume before the view is cleared.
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
                // && binds tighter than ||, so the refresh is skipped when the app is neither
                // initialized nor initializing, or is initialized but sleeping.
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

                // CanRead matches every public instance property, including the getter-only
                // wrappers around the static flags. Those wrappers never notify on their own, so
                // this loop is what makes direct changes to the static fields reach the bindings.
                foreach (var Property in typeof(TestSettingsPageViewModel).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Where
                    (c => c.CanRead))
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
                IsBusy = false;
            }
            // The refresh has already completed synchronously here; the yield only makes awaiting
            // callers resume asynchronously.
            await Task.Yield();
        }

        #endregion Public Methods
    }
}
