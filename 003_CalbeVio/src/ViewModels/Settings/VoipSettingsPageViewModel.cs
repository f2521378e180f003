/*
 * View model behind a VoIP settings page, binding an output volume setting and a set of on/off
 * audio flags. OutputVolumeScaling reads and writes AppVoIP.OutputVolumeScaling directly, and a
 * percent text is derived from it. RefreshData makes the bindings re-read by raising change
 * notifications, with IsBusy set around that work. The constructor subscribes to the
 * UnAuthenticated app-state message, which clears the view on the main thread. The back command
 * pops the injected navigation stack.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Settings
{
    public class VoipSettingsPageViewModel : ViewModelBase
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Backing field for IsBusy. Its setter also re-evaluates RefreshDataCommand's can-execute
        /// state on every change.
        /// </summary>
        private volatile bool busy = false;

        /// <summary>
        /// Public static fields like this one are shared by every instance, and the getter-only
        /// AEC, AGC, ANS, CNG and VAD properties only read them. No code in this class assigns
        /// them.
        /// </summary>
        public static bool aec = false;
        public bool AEC
        {
            get => aec;
        }

        public static bool agc = false;
        public bool AGC
        {
            get => agc;
        }

        public static bool ans = false;
        public bool ANS
        {
            get => ans;
        }

        public static bool cng = false;
        public bool CNG
        {
            get => cng;
        }

        public static bool vad = false;
        public bool VAD
        {
            get => vad;
        }

        private bool _IsVADEnabled = false;
        public bool IsVADEnabled
        {
            get => _IsVADEnabled;
            set
            {
                if (_IsVADEnabled == value) return;
                _IsVADEnabled = value;
                OnPropertyChanged(nameof(IsVADEnabled));
            }
        }

        private bool _IsAECEnabled = false;
        public bool IsAECEnabled
        {
            get => _IsAECEnabled;
            set
            {
                if (_IsAECEnabled == value) return;
                _IsAECEnabled = value;
                OnPropertyChanged(nameof(IsAECEnabled));
            }
        }

        private bool _IsCNGEnabled = false;
        public bool IsCNGEnabled
        {
            get => _IsCNGEnabled;
            set
            {
                if (_IsCNGEnabled == value) return;
                _IsCNGEnabled = value;
                OnPropertyChanged(nameof(IsCNGEnabled));
            }
        }

        private bool _IsAGCEnabled = false;
        public bool IsAGCEnabled
        {
            get => _IsAGCEnabled;
            set
            {
                if (_IsAGCEnabled == value) return;
                _IsAGCEnabled = value;
                OnPropertyChanged(nameof(IsAGCEnabled));
            }
        }

        private bool _IsANSEnabled = false;
        public bool IsANSEnabled
        {
            get => _IsANSEnabled;
            set
            {
                if (_IsANSEnabled == value) return;
                _IsANSEnabled = value;
                OnPropertyChanged(nameof(IsANSEnabled));
            }
        }

        public ICommand RefreshDataCommand { get; }

        /// <summary>
        /// Set only by the OutputVolumeScaling setter when a new value is stored. Nothing in this
        /// class resets it.
        /// </summary>
        public bool SettingChanged = false;
        public bool IsBusy
        {
            get => busy;
            set
            {
                if (busy == value)
                    return;

                busy = value;
                OnPropertyChanged(nameof(IsBusy));
                RefreshCanExecutes();
            }
        }

        private Command _CmdBackTapped;
        public Command CmdBackTapped
        {
            get => _CmdBackTapped;
            private set
            {
                if (Equals(_CmdBackTapped, value))
                    return;
                _CmdBackTapped = value;
                OnPropertyChanged(nameof(CmdBackTapped));
            }
        }

        private INavigation _Navigation;
        public INavigation Navigation
        {
            get => _Navigation;
            set
            {
                if (Equals(_Navigation, value))
                    return;
                _Navigation = value;
                OnPropertyChanged(nameof(Navigation));
            }
        }

        private IView _View;
        private IView View
        {
            get => _View;
            set
            {
                if (Equals(_View, value))
                    return;
                _View = value;
                OnPropertyChanged(nameof(View));
            }
        }

        public int OutputVolumeScaling
        {
            get
            {
                return AppVoIP.OutputVolumeScaling;
            }
            set
            {
                if (OutputVolumeScaling == value) return;
                if (AppVoIP.OutputVolumeScaling == value) return;

                // The value is written straight through to AppVoIP. The percent text is then
                // re-raised as well, because it is computed from the same source.
                AppVoIP.OutputVolumeScaling = value;

                OnPropertyChanged(nameof(OutputVolumeScaling));
                OnPropertyChanged(nameof(OutputVolumeScalingPercent));
                RefreshCanExecutes();

                SettingChanged = true;
            }
        }

        public string OutputVolumeScalingPercent
        {
            // Treats 1000 as 100%. For example, 750 gives 0.75 × 100 = 75 and shows "75%", while
            // 1234 gives 123.4, which Convert.ToInt32 rounds to 123 and shows "123%".
            get => Convert.ToInt32(((double)AppVoIP.OutputVolumeScaling / 1000) * 100).ToString() + "%";
        }


        public VoipSettingsPageViewModel(INavigation navigation, IView View)
        {
            try
            {
                this.View = View;

                // The command must exist before IsBusy changes, because RefreshCanExecutes casts
                // and calls it.
                RefreshDataCommand = new Command(async () => await RefreshData());

                // The message name is the enum member's text, so senders must publish that exact
                // string.
                MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async x => await Clear());
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            // These are assigned outside the try, so the back command and navigation are set even
            // if the block above throws.
            CmdBackTapped = new Command(BackButtonTapped);

            Navigation = navigation;
        }

        private void RefreshCanExecutes()
        {
            (RefreshDataCommand as Command).ChangeCanExecute();
        }

        /// <summary>
        /// Because this is async void, callers cannot observe failures, so PopAsync errors are
        /// caught and logged here.
        /// </summary>
        private async void BackButtonTapped(object obj)
        {
            try
            {
                await Navigation.PopAsync();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// This returns as soon as the work is queued. The inner try is needed because View.Clear
        /// runs later on the main thread, outside the outer handler.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        View.Clear();
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public async Task RefreshData()
        {
            try
            {
                // && binds tighter than ||, so refresh is skipped when the app is neither
                // initialized nor initializing, or is sleeping after initialization. For example,
                // Initialized=false and Initializing=true passes the check.
                if (!App.Instance.AppStates.Initialized && !App.Instance.AppStates.Initializing ||
                    App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized)
                {
                    Logger.Warn("Shouldn't get here!");
                    return;
                }

                // The finally block sets IsBusy to false on every path, including the early return
                // above, where it is already false and the setter returns at once.
                IsBusy = true;

                // Only public instance properties with a set accessor are raised, including ones
                // whose setter is private. Getter-only properties such as AEC or
                // OutputVolumeScalingPercent are skipped, and View is left out because it is
                // private.
                foreach (var prop in typeof(VoipSettingsPageViewModel).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (prop.CanWrite)
                        OnPropertyChanged(prop.Name);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                IsBusy = false;
            }

            // Runs after the try/finally, so the early return inside the try skips it and only a
            // completed refresh reaches this await.
            await Task.Yield();
        }
    }
}
