/*
 * Holds three developer flags in static fields, so every instance of this view model sees the same
 * values. Each flag setter writes the new value into the matching AppSettings property too, raises
 * the change notice, refreshes the command state and sets SettingChanged. RefreshData does not
 * read any stored values. It re-raises change notices for the public writable properties so bound
 * controls read the static values again. The constructor subscribes to the UnAuthenticated
 * message, whose handler clears the view, and the back command pops the navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;

using Xamarin.Forms;

namespace CalbeVio.ViewModels.Settings
{
    public class DeveloperSettingsPageViewModel : ViewModelBase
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
                // A change in busy state can change whether RefreshDataCommand may run, so its
                // CanExecute is re-evaluated here.
                RefreshCanExecutes();
            }
        }

        /// <summary>
        /// Static, so every instance shows the same flag values. Persisted by Helper/AppSettings;
        /// the setters also update the AppSettings copies the app reads at run time.
        /// </summary>
        public static bool toastsEnabled = true;

        public static bool callDirectoryExtensionEnabled = false;

        public static bool ignoreContactIgnores = false;

        public bool ToastsEnabled
        {
            get => toastsEnabled;

            set
            {
                if (toastsEnabled == value)
                    return;
                // The chained assignment stores the same value in AppSettings.ToastsEnabled and in
                // the static field, so the app's copy and the page's copy agree.
                toastsEnabled = AppSettings.ToastsEnabled = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                // This is reached only when the value really changed, because an equal value
                // returns early above.
                SettingChanged = true;
            }
        }

        public bool CallDirectoryExtensionEnabled
        {
            get => callDirectoryExtensionEnabled;

            set
            {
                if (callDirectoryExtensionEnabled == value)
                    return;
                callDirectoryExtensionEnabled = AppSettings.CallDirectoryExtensionEnabled = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        public bool IgnoreContactIgnores
        {
            get => ignoreContactIgnores;

            set
            {
                if (ignoreContactIgnores == value)
                    return;
                ignoreContactIgnores = AppSettings.IgnoreContactIgnores = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        #endregion Public Properties

        #region Public Data

        /// <summary>
        /// Set to true by any of the three flag setters and never reset in this class, so it
        /// records whether anything changed during this instance's life.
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

        public DeveloperSettingsPageViewModel(INavigation navigation, IView View)
        {
            try
            {
                this.View = View;
                // The command's int parameter is ignored; every run does the same full refresh.
                RefreshDataCommand = new Command<int>(async (x) => await RefreshData());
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
            // These two are assigned outside the try, so the back button works even if the
            // subscription above throws.
            CmdBackTapped = new Command(BackButtonTapped);
            Navigation = navigation;
        }

        #endregion Constructors

        #region Private Methods

        private void RefreshCanExecutes()
        {
            ((Command)RefreshDataCommand).ChangeCanExecute();
        }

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
        /// Clears the events and messages subscribed
        /// </summary>
        public async Task Clear()
        {
            try
            {
                // The view is cleared on the UI thread, and Clear returns without waiting for that
                // to run.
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
                // && binds tighter than ||, so the method stops when the app is neither
                // initialized nor initializing, or when it is sleeping after initialization. For
                // example, Initialized=true and Sleeping=true stops here.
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

                // The filter picks public instance properties with any setter, including a private
                // one, so IsBusy and the three flags are re-announced. The get-only
                // RefreshDataCommand is skipped.
                foreach (var Property in typeof(DeveloperSettingsPageViewModel).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Where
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
                // This also runs after the early return above, where it is a no-op because IsBusy
                // is already false.
                IsBusy = false;
            }
            await Task.Yield();
        }

        #endregion Public Methods
    }
}
