/*
 * Runs the Android call screen for a call being answered. It accepts the call invite passed in its
 * Intent, shows caller and callee, and runs a per-second duration timer. Its mute, speaker,
 * keypad, hold and end buttons drive the Twilio call and the AudioSwitch device selector. OnCreate
 * looks up the views, subscribes to the shared listener's connected event, starts the timer and
 * calls answer; OnResume starts AudioSwitch and OnDestroy stops it. Ending goes through
 * OnEndCall_Clicked, which disconnects the call or stops the notification service, then removes
 * the task and exits the process.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Kotlin.Jvm.Functions;
using CalbeVio.Droid.Classes;
using CalbeVio.Interfaces.Twilio;
using Xamarin.Twilio.AudioSwitch;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TwilioVoice;
using Application = Android.App.Application;
using ScreenOrientation = Android.Content.PM.ScreenOrientation;

namespace CalbeVio.Droid.Twilio
{
    [Activity(Label = "Vumber", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public partial class CallInProgressActivity : Activity
    {
        #region Fields

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Tag for this activity's LogService entries; the nested AudioSwitchListener uses it as
        /// well.
        /// </summary>
        private static readonly string TAG = "VUMBER_ACTIVITY";

        /// <summary>
        /// Seconds shown by the duration timer; each tick displays the value before incrementing
        /// it.
        /// </summary>
        public int Elapsed;
        public Timer tmrDurarionTimer;
        public CallInvite activeCallInvite;
        public int activeNotificationId;
        /// <summary>
        /// Static, so every instance shares it; this activity never assigns a call to it, it only
        /// uses and clears it, and null means no connected call.
        /// </summary>
        public static Call activeCall;
        public TextView callerName;
        public TextView calleeName;
        public TextView duration;
        public TextView feedbackText;
        public ImageButton micBtn;
        public ImageButton speakerBtn;
        public ImageButton keypadBtn;
        public ImageButton holdBtn;
        public ImageButton endBtn;
        public EditText dtmfEntry;
        /// <summary>
        /// Set to the newest instance in OnCreate so code outside the activity can reach it.
        /// </summary>
        public static CallInProgressActivity context;
        public AudioSwitch audioSwitch;
        /// <summary>
        /// Listener passed to CallInvite.Accept in answer; a separate object from
        /// TwilioListener.Instance, whose connected event OnCreate subscribes to.
        /// </summary>
        public TwilioListener twilioListener = new TwilioListener();
        /// <summary>
        /// Local toggle states: the mic and hold flags are re-read from the call after toggling,
        /// and the speaker flag is reset if no speakerphone is found.
        /// </summary>
        bool isMicMuted;
        bool isSpeakerEnabled;
        bool isOnHold;
        #endregion

        #region Activity

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.callactive);

                context = this;

                // Created here but not started until OnResume calls startAudioSwitch.
                audioSwitch = new AudioSwitch(Application.Context);

                callerName = FindViewById<TextView>(Resource.Id.callerName);
                calleeName = FindViewById<TextView>(Resource.Id.calleeName);
                duration = FindViewById<TextView>(Resource.Id.durationTxt);
                feedbackText = FindViewById<TextView>(Resource.Id.feedbackText);
                micBtn = FindViewById<ImageButton>(Resource.Id.soundimgbtn);
                speakerBtn = FindViewById<ImageButton>(Resource.Id.speakerimgbtn);
                keypadBtn = FindViewById<ImageButton>(Resource.Id.keypadimgbtn);
                holdBtn = FindViewById<ImageButton>(Resource.Id.holdimgbtn);
                endBtn = FindViewById<ImageButton>(Resource.Id.endimgbtn);
                dtmfEntry = FindViewById<EditText>(Resource.Id.textCodeBtn);

                micBtn.Click += OnMic_Clicked;
                speakerBtn.Click += OnSpeaker_Clicked;
                keypadBtn.Click += OnKeypad_Clicked;
                holdBtn.Click += OnHold_Clicked;
                endBtn.Click += OnEndCall_Clicked;

                // Subscribes to the shared singleton listener, so all five call buttons become
                // visible when it reports a connection.
                TwilioListener.Instance.eonConnected += OTwilioEvents_eonConnected;
                // First fires after 1000 ms and then every 1000 ms on a pool thread; the work is
                // posted to the UI thread because it touches views.
                tmrDurarionTimer = new Timer(x =>
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            // Post-increment shows the old value: the first tick shows 00:00, so
                            // the n-th tick shows n-1 seconds.
                            duration.Text = TimeSpan.FromSeconds(Elapsed++).ToString(@"mm\:ss");

                            // With no connected call, the screen is ended on the tick that shows
                            // 00:35, the 36th tick, about 36 seconds after OnCreate.
                            if (duration.Text == "00:35" && activeCall == null)
                            {
                                OnEndCall_Clicked(null, null);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogService.ErrorLog(TAG, ex);
                            Logger.Error(ex);
                        }
                    });
                }, null, 1000, 1000);
                // Each key the user types is sent as a DTMF tone and the box is cleared at once,
                // so the field never holds more than the last key.
                dtmfEntry.TextChanged += (sender, args) =>
                {
                    int Digit = 0;
                    try
                    {
                        LogService.DebugLog(TAG, "dtmfEntry TextChanged");
                        string DTMF = ((EditText)sender).Text;
                        // Clearing the text raises TextChanged again with an empty string, which
                        // reaches the default case and returns without sending anything.
                        if (!string.IsNullOrEmpty(((EditText)sender).Text))
                        {
                            ((EditText)sender).Text = string.Empty;
                        }
                        // Maps a single key to what is sent: * and # go straight out, A to D get
                        // codes 12 to 15, digits parse to 0 to 9, and anything else, including
                        // multi-character input or FLASH, sends nothing.
                        switch (DTMF)
                        {
                            case "*":
                            case "#": activeCall?.SendDigits(DTMF); return;
                            case "A": Digit = 12; break;
                            case "B": Digit = 13; break;
                            case "C": Digit = 14; break;
                            case "D": Digit = 15; break;
                            case "FLASH": return;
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
                                Digit = Convert.ToInt32(DTMF);
                                break;
                            default:
                                return;
                        }

                        if (activeCall != null)
                        {
                            // Digits below 10 are sent as their number; A to D have codes of 12 or
                            // more, so the letter itself is sent, e.g. "B" gives Digit 13 and
                            // sends "B".
                            activeCall.SendDigits(Digit < 10 ? Digit.ToString() : DTMF);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogService.ErrorLog(TAG, ex);
                    }
                };

                // The invite and notification id come from the Intent that started the activity; a
                // missing id defaults to 0.
                activeCallInvite = (CallInvite)Intent.GetParcelableExtra("INCOMING_CALL_INVITE");
                activeNotificationId = Intent.GetIntExtra("INCOMING_CALL_NOTIFICATION_ID", 0);
                // Accepts the invite during creation, before the activity becomes visible.
                answer();

                LogService.DebugLog("End_button", "End button begin");
                //Delaying End_Btn showing up for some time.
                Task.Delay(1300).ContinueWith((value) =>
                {
                    // Task.Delay continues on a pool thread, so the visibility change is posted
                    // back to the UI thread.
                    RunOnUiThread(() =>
                    {
                        LogService.DebugLog("End_button", "End button");
                        endBtn.Visibility = ViewStates.Visible;
                    });
                });
            }
            catch (Exception ex)
            {
                LogService.DebugLog("End_button", "End button Exception");

                LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Runs when the shared listener reports a connection and shows all five call controls; the
        /// caller and callee arguments are not used.
        /// </summary>
        private void OTwilioEvents_eonConnected(string caller, string callee)
        {
            endBtn.Visibility = ViewStates.Visible;
            micBtn.Visibility = ViewStates.Visible;
            speakerBtn.Visibility = ViewStates.Visible;
            keypadBtn.Visibility = ViewStates.Visible;
            holdBtn.Visibility = ViewStates.Visible;
        }
        #endregion

        #region OnClick

        private void OnMic_Clicked(object sender, EventArgs e)
        {
            try
            {
                LogService.DebugLog(TAG, "OnMic Muted : " + isMicMuted.ToString());
                // Flip first; then, if a call exists, apply the change and read back the real
                // state. With no call the ?? branch undoes the flip: false becomes true, then
                // !true restores false, so the icon stays the same.
                isMicMuted = !isMicMuted;

                if (activeCall != null)
                {
                    activeCall.Mute(isMicMuted);
                }

                isMicMuted = activeCall?.IsMuted ?? !isMicMuted;
                micBtn.SetImageResource(isMicMuted ? Resource.Drawable.ic_mute : Resource.Drawable.ic_unmute);
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }

        private void OnSpeaker_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                LogService.DebugLog(TAG, "OnSpeaker Enabled : " + isSpeakerEnabled.ToString());
                isSpeakerEnabled = !isSpeakerEnabled;

                var audioDevices = audioSwitch.AvailableAudioDevices;

                if (isSpeakerEnabled)
                {
                    // Only a Speakerphone device can turn the speaker on; if none is listed, the
                    // flag is reset so the icon stays on the muted image.
                    var speakerphone = audioDevices.FirstOrDefault(d => d is Xamarin.Twilio.AudioSwitch.AudioDevice.Speakerphone);
                    if (speakerphone != null)
                    {
                        audioSwitch.SelectDevice(speakerphone);
                    }
                    else
                    {
                        isSpeakerEnabled = false;
                    }
                }
                else
                {
                    // Turning the speaker off selects whichever non-speakerphone device
                    // AudioSwitch lists first.
                    var earpiece = audioDevices.FirstOrDefault(d => !(d is Xamarin.Twilio.AudioSwitch.AudioDevice.Speakerphone));
                    audioSwitch.SelectDevice(earpiece);
                }

                speakerBtn.SetImageResource(isSpeakerEnabled ? Resource.Drawable.ic_volume_up : Resource.Drawable.ic_volume_mute);

            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }

        private void OnKeypad_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                LogService.DebugLog(TAG, "OnKeypad Clicked");
                // Acts as a toggle: with focus, the keyboard is hidden; without focus, the field
                // is cleared and focused, and the soft keyboard is requested.
                if (dtmfEntry.HasFocus)
                {
                    dtmfEntry.ClearFocus();

                    var inputManager = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                    inputManager.HideSoftInputFromWindow(dtmfEntry.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                }
                else
                {
                    // Cleared before focusing; the resulting empty TextChanged sends nothing.
                    dtmfEntry.Text = string.Empty;

                    dtmfEntry.RequestFocus();
                    var inputManager = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                    inputManager.ShowSoftInput(dtmfEntry, Android.Views.InputMethods.ShowFlags.Implicit);
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }

        private void OnHold_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                LogService.DebugLog(TAG, "OnHold Clicked");

                // Same toggle-then-read-back pattern as the mic: IsOnHold decides the state when a
                // call exists, and without a call the flip is undone.
                isOnHold = !isOnHold;

                if (activeCall != null)
                {
                    activeCall.Hold(isOnHold);
                }

                isOnHold = activeCall?.IsOnHold ?? !isOnHold;
                holdBtn.SetImageResource(isOnHold ? Resource.Drawable.ic_hold : Resource.Drawable.ic_play);

            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }

        private void OnEndCall_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                LogService.DebugLog(TAG, "OnEndCall Clicked");

                // A connected call is disconnected and the static field cleared; otherwise, if the
                // notification service is still running, that service is stopped directly.
                if (activeCall != null)
                {
                    activeCall.Disconnect();
                    activeCall = null;

                    LogService.DebugLog("End_button", "End button activeCall !=null ");
                }
                else if (Utils.IsServiceRunning(typeof(IncomingCallNotificationService)))
                {
                    LogService.DebugLog("End_button", "End button activeCall ==null ");
                    IncomingCallNotificationService.context.StopSelf();
                }
                // The timer is disposed before finishing, so no later tick can call back into this
                // method.
                tmrDurarionTimer.Dispose();
                finishActivity();
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }
        #endregion

        public async void finishActivity()
        {
            try
            {
                LogService.DebugLog(TAG, "finishActivity");
                // After a 300 ms pause the task is removed from recents, and then the process
                // itself is ended with exit code 0.
                await Task.Delay(300);
                FinishAndRemoveTask();

                Java.Lang.JavaSystem.Exit(0);
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }

        private void startAudioSwitch()
        {
            try
            {
                LogService.DebugLog(TAG, "startAudioSwitch");
                // AudioSwitch reports device changes to this listener, which only logs them.
                var audioDeviceChangeListener = new AudioSwitchListener();

                audioSwitch.Start(audioDeviceChangeListener);
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }

        protected override void OnDestroy()
        {

            try
            {
                LogService.DebugLog(TAG, "override OnDestroy");
                twilioListener.eonConnected -= OTwilioEvents_eonConnected;
                // Null-conditional because OnCreate may have failed before the timer existed;
                // disposing again after OnEndCall_Clicked has no effect.
                tmrDurarionTimer?.Dispose();
                audioSwitch.Stop();
                base.OnDestroy();
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }

        protected override void OnResume()
        {

            try
            {
                LogService.DebugLog(TAG, "override OnResume");
                base.OnResume();
                // Starts device monitoring each time the activity resumes; OnDestroy stops it.
                startAudioSwitch();
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }

        private void answer()
        {
            try
            {
                LogService.DebugLog(TAG, "answer");
                // Ringing is stopped before the invite is accepted.
                IncomingCallNotificationService.SoundManager.getInstance().StopMediaPlayer();
                activeCallInvite.Accept(this, twilioListener);
                LogService.DebugLog("Call_Progress_Issue", "activeNotificationId = " + activeNotificationId.ToString());
                // The notification service leaves its foreground state and then posts an
                // in-progress notification under the same notification id.
                IncomingCallNotificationService.context.endForeground();
                IncomingCallNotificationService.context.setCallInProgressNotification(activeCallInvite, activeNotificationId, true);

                // Shows the stored name when one is set, otherwise a formatted number; names and
                // numbers come from CallService's static fields.
                callerName.Text = !string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : FormatUSPhoneNumber(CallService.CallerNumber);

                calleeName.Text = !string.IsNullOrEmpty(CallService.CalleeName) ? CallService.CalleeName : FormatUSPhoneNumber(CallService.CalleeNumber);
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Kotlin function for AudioSwitch.Start that receives the device list and the selected
        /// device; a Kotlin function with no result must return Unit.Instance.
        /// </summary>
        public class AudioSwitchListener : Java.Lang.Object, IFunction2
        {
            public Java.Lang.Object Invoke(Java.Lang.Object audioDevices, Java.Lang.Object audioDevice)
            {
                LogService.DebugLog(TAG, "AudioSwitchListener Invoke");

                return Kotlin.Unit.Instance;
            }
        }
    }
}
