/*
 * Backs the sound settings page. Its bound properties read and write the AppSettings values for
 * ringtone, outgoing and incoming text tones and sound volume, plus a VoIP default flag held in a
 * static field of AppSettingsPageViewModel. Each setter ignores an unchanged value. Otherwise it
 * stores the value, raises change notifications, re-queries the refresh command and sets
 * SettingChanged, and the tone setters also play the chosen sound as a preview. RefreshData
 * re-announces the properties so bindings reread stored values, and an UnAuthenticated message
 * from AppStates triggers Clear.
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
    public class SoundSettingsPageViewModel : ViewModelBase
    {
        #region Public Properties

        public Command CmdBackTapped
        {
            get => cmdBackTapped;
            private set => Set(ref cmdBackTapped, value);
        }

        public INavigation Navigation
        {
            get => navigation;
            set => Set(ref navigation, value);
        }

        /// <summary>
        /// Created in the constructor with no CanExecute predicate, so it can always execute; the
        /// parameter is ignored and each execution runs RefreshData.
        /// </summary>
        public ICommand RefreshDataCommand { get; }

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

        public string Ringtone
        {
            get => AppSettings.Ringtone;

            set
            {
                // Ordinal comparison with the stored value, so an unchanged selection returns
                // before any notification, preview playback or SettingChanged flag.
                if (string.Equals(Ringtone, value, StringComparison.Ordinal))
                    return;
                if (AppSettings.Ringtone == value)
                    return;
                AppSettings.Ringtone = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                // Previews the newly stored ringtone, then passes the new value to oAudio when
                // that object exists.
                App.Instance.AppAudio.Play(AppSettings.Ringtone, AppAudio.SoundType.RingTone, false);
                App.Instance.oAudio?.RingtoneUpdated(value);
                SettingChanged = true;
            }
        }

        public string OutTexttone
        {
            get => AppSettings.OutTexttone;

            set
            {
                if (string.Equals(OutTexttone, value, StringComparison.Ordinal))
                    return;
                if (AppSettings.OutTexttone == value)
                    return;
                AppSettings.OutTexttone = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                // The null-conditional calls skip the preview when the app instance or its audio
                // object is absent.
                App.Instance?.AppAudio?.Play(AppSettings.OutTexttone, AppAudio.SoundType.TextTone, false);
                SettingChanged = true;
            }
        }

        public string InTexttone
        {
            get => AppSettings.InTexttone;

            set
            {
                if (string.Equals(InTexttone, value, StringComparison.Ordinal))
                    return;
                if (AppSettings.InTexttone == value)
                    return;
                AppSettings.InTexttone = value;
                OnPropertyChanged();
                RefreshCanExecutes();
                App.Instance?.AppAudio?.Play(AppSettings.InTexttone, AppAudio.SoundType.TextTone, false);
                SettingChanged = true;
            }
        }

        public double SoundsVolume
        {
            get => AppSettings.SoundsVolume;

            set
            {
                if (AppSettings.SoundsVolume == value)
                    return;
                AppSettings.SoundsVolume = value;
                OnPropertyChanged();
                // SoundsVolumePercent is computed from SoundsVolume and has no setter, so it must
                // be announced here or its label stays stale.
                OnPropertyChanged(nameof(SoundsVolumePercent));
                RefreshCanExecutes();
                SettingChanged = true;
            }
        }

        /// <summary>
        /// Scales the stored volume by 100 and rounds with Convert.ToInt32, which rounds halves to
        /// even: 0.125 gives 12.5, then 12, shown as "12%".
        /// </summary>
        public string SoundsVolumePercent => Convert.ToInt32(AppSettings.SoundsVolume * 100d).ToString() + "%";

        public bool VoIPDefault
        {
            // Backed by a static field of AppSettingsPageViewModel, so the value is shared with
            // that class and with every instance of this one.
            get => AppSettingsPageViewModel.voipDefault;

            set
            {
                if (VoIPDefault == value)
                    return;
                if (AppSettingsPageViewModel.voipDefault == value)
                    return;
                AppSettingsPageViewModel.voipDefault = value;
                OnPropertyChanged();
                ((Command)RefreshDataCommand).ChangeCanExecute();
                SettingChanged = true;
            }
        }

        #endregion Public Properties

        #region Public Data

        /// <summary>
        /// Set by every setting setter and never reset in this class, so it records whether
        /// anything was edited since construction.
        /// </summary>
        public bool SettingChanged = false;

        #endregion Public Data

        #region Private Data

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private volatile bool busy;

        private Xamarin.Forms.Command cmdBackTapped;

        private INavigation navigation;

        private IView View
        {
            get => view;
            set => Set(ref view, value);
        }

        private IView view;

        #endregion Private Data

        #region Constructors

        /// <summary>
        /// A failure in the try block is logged. The back command and navigation are assigned after
        /// it, so they are still set if that setup throws.
        /// </summary>
        public SoundSettingsPageViewModel(INavigation navigation, IView View)
        {
            try
            {
                this.View = View;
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
        /// An exception escaping an async void method has no caller to observe it, so PopAsync
        /// failures are caught and logged here.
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
        /// Clears the events and messages subscribed
        /// </summary>
        public async Task Clear()
        {
            try
            {
                // Queues View.Clear on the main thread and returns at once, so the returned Task
                // completes before the view is cleared; errors inside the queued action are logged
                // there.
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
                // initialized nor initializing, or is initialized but sleeping. The early return
                // still runs the finally block.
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

                // CanWrite also matches private setters, so every public instance property with
                // any setter is announced and rereads AppSettings. The read-only
                // SoundsVolumePercent is not matched and is raised separately below.
                foreach (var Property in typeof(SoundSettingsPageViewModel).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Where
                    (c => c.CanWrite))
                {
                    OnPropertyChanged(Property.Name);
                }
                OnPropertyChanged(nameof(SoundsVolumePercent));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                IsBusy = false;
            }
            // The refresh work has already run synchronously by this point; the yield only makes
            // awaiting callers resume asynchronously.
            await Task.Yield();
        }

        #endregion Public Methods
    }
}
