/*
 * Drives the in-call screen for a VoIP call. When the page gets a parent, it resets its counters,
 * starts a one-second timer that writes the elapsed time into the view model, and refreshes the
 * button images. When the parent is removed, it disposes the timer and calls Clear. The mic and
 * speaker buttons call the call service and store the result in the static AppVoIP flags before
 * the images are redrawn. The keypad button focuses or unfocuses the entry entKey, and each
 * character typed into it is passed to sendDigits.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Timers;
using CalbeVio.Helper;
using CalbeVio.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallInProgressPage : ContentPage
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        public ViewModels.CallInProgressPageViewModel oCallInProgressPageViewModel;
        /// <summary>
        /// Created in OnParentSet each time the page is attached, and disposed there when the
        /// parent becomes null.
        /// </summary>
        public System.Threading.Timer tmrDurarionTimer;
        /// <summary>
        /// Seconds counter read and post-incremented by the timer callback on the main thread;
        /// reset to 0 by OnParentSet and Clear.
        /// </summary>
        public int Elapsed = 0;
        /// <summary>
        /// Tracks whether entKey has focus, set by entKey_Focused and entKey_Unfocused.
        /// </summary>
        public bool KeyPadEnabled = false;
        public Call oCall;
        bool enabledAudioControls = false;
        public bool EnabledAudioControls
        {
            get
            {
                return enabledAudioControls;
            }
            set
            {
                // Acting only on a real change avoids posting redundant visibility updates and
                // raising needless change notifications.
                if (enabledAudioControls != value)
                {                    
                    enabledAudioControls = value;
                    // The setter may be called off the UI thread, so control visibility is changed
                    // through the main-thread dispatcher.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {                            
                            btnMic.IsVisible = enabledAudioControls;
                            btnSpeaker.IsVisible = enabledAudioControls;                            
                            btnHold.IsVisible = enabledAudioControls;
                            btnKeypad.IsVisible = enabledAudioControls;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    });
                    // Raised right away, so listeners may be notified before the posted visibility
                    // change has run.
                    OnPropertyChanged("EnabledAudioControls");
                }
            }
        }
        public CallInProgressPage()
        {
            try
            {
                InitializeComponent();
                // The field and the BindingContext hold the same view model instance, so values
                // written by the timer and by Clear reach the XAML bindings.
                this.BindingContext = oCallInProgressPageViewModel = new ViewModels.CallInProgressPageViewModel();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        protected override async void OnParentSet()
        {
            base.OnParentSet();
            try
            {
                // A null Parent means the page has been removed from the visual tree, so the timer
                // is stopped and the displayed call data is reset.
                if (this.Parent == null)
                {
                    tmrDurarionTimer.Dispose();
                    await Clear();
                    return;
                }
                // Resetting here makes every attach count the duration from zero.
                Elapsed = 0;
                KeyPadEnabled = false;
                // The first tick fires after 1000 ms and then every 1000 ms on a thread-pool
                // thread, which is why the work is posted to the main thread.
                tmrDurarionTimer = new System.Threading.Timer((x) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // Post-increment means the first tick shows 00:00 and the second
                            // 00:01. The mm format shows only the minutes part, so 3725 s (1 h 2 m
                            // 5 s) displays as "02:05".
                            oCallInProgressPageViewModel.CallDuration = System.TimeSpan.FromSeconds(Elapsed++).ToString(@"mm\:ss");
                            // On Android, the string equals "00:35" on the 36th tick, and again
                            // after each further 3600 ticks. If the call service then reports no
                            // active call, the call is ended.
                            if (Device.RuntimePlatform == Device.Android && oCallInProgressPageViewModel.CallDuration == "00:35" && !App.Instance.AppVoIP.oCallService.IsActiveCall())
                            {
                                oCallInProgressPageViewModel.EndCall();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    });
                }, null, 1000, 1000);
                await UpdateButtonStatus();
                // Pan mode makes the Android soft keyboard shift the window instead of resizing it
                // when entKey is focused.
                Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);
                // Clears any leftover character from an earlier use of the page.
                entKey.Text = "";
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Runs when the page is detached. It resets counters, hides the keyboard through the
        /// platform service, blanks the caller fields on the main thread and redraws the buttons.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                Elapsed = 0;
                KeyPadEnabled = false;
                DependencyService.Get<Interfaces.IKeyboardHelper>().HideKeyboard();
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        oCallInProgressPageViewModel.CallState = "";
                        oCallInProgressPageViewModel.ContactName = "";
                        oCallInProgressPageViewModel.ContactPhoneType = "";
                        oCallInProgressPageViewModel.ContactPhoneFormatted = "";
                        oCallInProgressPageViewModel.CallDuration = "00:00";
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
                await UpdateButtonStatus();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Nothing here is awaited; the method returns once the update is posted, so images change
        /// later on the main thread. Each image reflects a static AppVoIP flag; the hold button
        /// shows the play icon while the call is on hold.
        /// </summary>
        public async Task UpdateButtonStatus()
        {
            try
            {
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            btnMic.Source = AppVoIP.MicMuted ? "resource://CalbeVio.Resource.ic_mic_mute.svg" : "resource://CalbeVio.Resource.ic_mic.svg";
                            btnSpeaker.Source = AppVoIP.LoudSpeakerStatus ? "resource://CalbeVio.Resource.ic_loud_active.svg" : "resource://CalbeVio.Resource.ic_volume.svg";
                            btnHold.Source = AppVoIP.CallOnHold ? "resource://CalbeVio.Resource.ic_play_call.svg" : "resource://CalbeVio.Resource.ic_pause_call.svg";
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    });
                };
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        async void OnMic_Clicked(object sender, EventArgs e)
        {
            int res = -1;
            try
            {
                Logger.Trace("");
                // The mute state asked for is the opposite of the current flag. A result of -1
                // means failure and leaves the flag unchanged; otherwise the flag becomes true
                // only when the result is 1. For example, when unmuted, a result of 1 sets
                // MicMuted and shows ic_mic_mute.
                res = await App.Instance.AppVoIP.oCallService.muteSession(!AppVoIP.MicMuted);
                if (res == -1)
                {
                    Logger.Error("muteSession failed, result:" + res.ToString() + ", MicStatus: " + (!AppVoIP.MicMuted).ToString());
                    return;
                }
                AppVoIP.MicMuted = (res == 1);
                await UpdateButtonStatus();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        async void OnSpeaker_Clicked(object sender, EventArgs e)
        {
            int res = -1;
            try
            {
                Logger.Trace("");
                // Unlike muteSession, this call is synchronous but uses the same result
                // convention: -1 for failure, 1 for on.
                res = App.Instance.AppVoIP.oCallService.setLoudspeakerStatus(!AppVoIP.LoudSpeakerStatus);
                if (res == -1)
                {
                    Logger.Error("setLoudspeakerStatus failed, result:" + res.ToString() + ", LoudSpeakerStatus: " + (!AppVoIP.LoudSpeakerStatus).ToString());
                    return;
                }
                AppVoIP.LoudSpeakerStatus = (res == 1);
                await UpdateButtonStatus();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        async void OnKeypad_Clicked(object sender, EventArgs e)
        {
            try
            {
                Logger.Trace("");
                // Toggling focus shows or hides the soft keyboard, and the focus handlers update
                // KeyPadEnabled.
                if (!entKey.IsFocused)
                {
                    entKey.Focus();
                }
                else
                {
                    entKey.Unfocus();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        async void OnentKeyPressed(object sender, TextChangedEventArgs e)
        {
            int digit = 0;
            try
            {                
                Logger.Trace("e.NewTextValue: " + e.NewTextValue);
                ((Xamarin.Forms.Entry)sender).Text = "";

                // The entry is emptied on every change, so it holds one character at a time.
                // Emptying it raises TextChanged again with an empty value, which falls to the
                // default case and is ignored.
                switch (e.NewTextValue)
                {
                    // Star and hash are sent unchanged.
                    case "*":
                    case "#":
                        App.Instance.AppVoIP.oCallService.sendDigits(e.NewTextValue);
                        return;
                    case "A":
                        digit = 12;
                        break;
                    case "B":
                        digit = 13;
                        break;
                    case "C":
                        digit = 14;
                        break;
                    case "D":
                        digit = 15;
                        break;
                    case "0":
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                        digit = Convert.ToInt32(e.NewTextValue);
                        break;
                    // Any other text, including the empty value from clearing, sends nothing.
                    default:
                        return;
                }
                App.Instance.AppVoIP.oCallService.sendDigits(digit < 10 ? digit.ToString() : e.NewTextValue);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        async void entKey_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                KeyPadEnabled = false;
                await UpdateButtonStatus();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        async void entKey_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                KeyPadEnabled = true;
                await UpdateButtonStatus();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

    }
}
