/*
 * Implements ICallService for Android on top of the Twilio Voice SDK. It registers the device for
 * incoming calls over FCM, places outgoing calls, and controls the current call's mute, hold, DTMF
 * tones and audio device. Call state lives in static fields, so every instance shares activeCall
 * and the caller and callee details that the call screen reads. Incoming invites are accepted or
 * rejected by sending an action Intent to IncomingCallNotificationService. InitDelegate must run
 * before the echo and noise settings, because it creates the audio device they change.
 */
using Android.Content;
using Android.Preferences;
using NLog;
using Plugin.PushNotification;
using CalbeVio.Droid.Classes;
using CalbeVio.Helper;
using CalbeVio.Interfaces.Twilio;
using CalbeVio.Views;
using Xamarin.Twilio.AudioSwitch;
using AudioDevice = Xamarin.Twilio.AudioSwitch.AudioDevice;
using System.Collections.Generic;
using System.Linq;
using TwilioVoice;
using Call = TwilioVoice.Call;
using System.Threading.Tasks;
using System;
using Android.OS;

namespace CalbeVio.Droid.Twilio
{
    public class CallService : Java.Lang.Object, ICallService
    {
        #region Fields

        /// <summary>
        /// Token saved by Register when registration is attempted; UnRegister reuses it.
        /// </summary>
        public static string AccessJwtToken { get; set; }
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private DefaultAudioDevice defaultAudioDevice;
        /// <summary>
        /// Set by Call and cleared by hangUp; null means no outgoing call is being tracked.
        /// </summary>
        public static Call activeCall = null;

        public static string Sid;
        public static string CalleeName;
        public static string CallerName;
        public static string CalleeNumber;
        public static string CallerNumber;

        #endregion

        #region TwilioVoice Methods

        public void InitDelegate()
        {
            try
            {
                // Setup delegate     
                AppVoIP.oTwilioEvents = TwilioListener.Instance;
                // Keeps the Twilio default audio device so enableAEC and enableANS can change its
                // hardware options; until this runs, those methods throw and only log.
                defaultAudioDevice = new DefaultAudioDevice();
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void Register(string accessJwtToken)
        {
            try
            {
                // Registration needs both a non-empty access token and an FCM push token; if
                // either is missing, control falls through to the log line below and nothing is
                // registered.
                if (!string.IsNullOrEmpty(accessJwtToken))
                {
                    if (!string.IsNullOrEmpty(Plugin.PushNotification.CrossPushNotification.Current?.Token) && Voice.RegistrationChannel.Fcm != null)
                    {
                        LogService.DebugLog("VUMBER_ACTIVITY", "FCM : " + Voice.RegistrationChannel.Fcm.ToString() + " ,Token : " + Plugin.PushNotification.CrossPushNotification.Current?.Token);
                        // Stored only when registration is actually attempted, so UnRegister uses
                        // the token of the last attempt.
                        AccessJwtToken = accessJwtToken;
                        Voice.Register(AccessJwtToken, Voice.RegistrationChannel.Fcm, Plugin.PushNotification.CrossPushNotification.Current?.Token, MainActivity.twilioListener);
                        return;
                    }
                }
                LogService.DebugLog("VUMBER_ACTIVITY", "AccessToken is NULL");
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void UnRegister()
        {
            try
            {
                // Unregisters with the saved token, the current FCM token and the same listener
                // Register used.
                Voice.Unregister(AccessJwtToken, Voice.RegistrationChannel.Fcm, Plugin.PushNotification.CrossPushNotification.Current?.Token, MainActivity.twilioListener);
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public bool IsTwilioRegistered()
        {
            bool isRegistered = false;
            try
            {
                var sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                // A missing key reads as false, so a fresh install counts as not registered.
                isRegistered = sharedPreferences.GetBoolean("IsTwilioRegistered", false);
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
            return isRegistered;
        }

        public bool IsTwilioRegUnregFailed()
        {
            bool isRegUnregFailed = false;
            try
            {
                var sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                isRegUnregFailed = sharedPreferences.GetBoolean("IsTwilioRegUnregFailed", false);
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
            return isRegUnregFailed;
        }

        /// <summary>
        /// Stores the inverse of its argument under IsTwilioRegistered: passing true marks the
        /// device as not registered, so IsTwilioRegistered returns false until true is stored
        /// again.
        /// </summary>
        public void IsJWTRefreshed(bool isRefreshed)
        {
            try
            {
                var sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                var editor = sharedPreferences.Edit();
                editor.PutBoolean("IsTwilioRegistered", !isRefreshed);
                // Apply updates the in-memory preferences at once and writes them to disk in the
                // background.
                editor.Apply();
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public bool IsActiveCall()
        {
            bool isActiveCall = false;
            try
            {
                isActiveCall = activeCall != null;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
            return isActiveCall;
        }

        public void Call(string jwtToken, string publicNumber, string otherPartyNumber, string guid)
        {
            try
            {
                // Connect parameters: From and PublicNumber both carry the app's public number,
                // and To carries the number being dialled.
                Dictionary<string, string> callParams = new Dictionary<string, string>();
                callParams.Add("From", publicNumber);
                callParams.Add("To", otherPartyNumber);
                callParams.Add("PublicNumber", publicNumber);

                // The dialled number is stored as CallerName, which the call screen shows in its
                // caller field.
                CallerName = otherPartyNumber;
                ConnectOptions asdf = new ConnectOptions.Builder(jwtToken).Params(callParams).Build();

                // Keeps the returned Call as the shared active call; its events go to
                // MainActivity.twilioListener.
                activeCall = TwilioVoice.Voice.Connect(Android.App.Application.Context, asdf, MainActivity.twilioListener);
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void hangUp()
        {
            try
            {
                if (activeCall != null)
                {
                    activeCall.Disconnect();
                    activeCall = null;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns 1 if the call is muted after the change, 0 if not, and -1 with no call or on
        /// error; with no await inside, it completes synchronously.
        /// </summary>
        public async Task<int> muteSession(bool micStatus)
        {
            int status = 0;
            try
            {
                if (activeCall != null)
                {
                    activeCall.Mute(micStatus);
                    status = activeCall.IsMuted ? 1 : 0;
                }
                else
                {
                    status = -1;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
                status = -1;
            }
            return status;
        }

        /// <summary>
        /// Returns 1 when a speakerphone was selected, 0 after switching away from it, and -1 when
        /// none is available or an error occurs; devices come from MainActivity's AudioSwitch
        /// instance.
        /// </summary>
        public int setLoudspeakerStatus(bool loudSpeakerStatus)
        {
            int status = 0;
            try
            {
                IList<AudioDevice> audioDevices = MainActivity.mainContext.audioSwitch.AvailableAudioDevices;

                if (loudSpeakerStatus)
                {
                    AudioDevice speakerphone = null;
                    foreach (AudioDevice device in audioDevices)
                    {
                        if (device is AudioDevice.Speakerphone)
                        {
                            speakerphone = device;
                            break;
                        }
                    }
                    if (speakerphone != null)
                    {
                        MainActivity.mainContext.audioSwitch.SelectDevice(speakerphone);
                        status = 1;
                    }
                    else
                    {
                        status = -1;
                    }
                }
                else
                {
                    AudioDevice earpiece = audioDevices.FirstOrDefault(d => !(d is AudioDevice.Speakerphone));
                    MainActivity.mainContext.audioSwitch.SelectDevice(earpiece);
                    status = 0;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                status = -1;
            }
            return status;
        }

        /// <summary>
        /// Returns 1 when the call is on hold after the request, 0 when it is not, and -1 whenever
        /// an exception is caught.
        /// </summary>
        public async Task<int> hold(bool holdCall)
        {
            int status = 0;
            try
            {
                if (activeCall != null)
                {
                    activeCall.Hold(holdCall);
                }
                status = activeCall.IsOnHold ? 1 : 0;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
                status = -1;
            }
            return status;
        }

        public void sendDigits(string number)
        {
            try
            {
                if (activeCall != null)
                {
                    activeCall.SendDigits(number);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Accepting is handed to IncomingCallNotificationService with ACTION_ACCEPT and the
        /// pending invite; with no pending invite, nothing happens.
        /// </summary>
        public void acceptCall()
        {

            try
            {
                if (MainActivity.activeCallInvite != null)
                {
                    var acceptIntent = new Intent(MainActivity.mainContext, typeof(IncomingCallNotificationService));
                    acceptIntent.SetAction("ACTION_ACCEPT");
                    acceptIntent.PutExtra("INCOMING_CALL_INVITE", MainActivity.activeCallInvite);
                    acceptIntent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", MainActivity.activeCallNotificationId);

                    // From API 26 onward, the service is started with StartForegroundService;
                    // older versions use StartService.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        MainActivity.mainContext.StartForegroundService(acceptIntent);
                    }
                    else
                    {
                        MainActivity.mainContext.StartService(acceptIntent);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void declineCall()
        {
            try
            {
                // App audio is stopped before rejecting, even when no invite is pending.
                App.Instance.AppAudio.Stop();
                if (MainActivity.activeCallInvite != null)
                {
                    var rejectIntent = new Intent(MainActivity.mainContext, typeof(IncomingCallNotificationService));
                    // Unlike the accept Intent, the reject Intent carries no notification id.
                    rejectIntent.SetAction("ACTION_REJECT");
                    rejectIntent.PutExtra("INCOMING_CALL_INVITE", MainActivity.activeCallInvite);

                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        MainActivity.mainContext.StartForegroundService(rejectIntent);
                    }
                    else
                    {
                        MainActivity.mainContext.StartService(rejectIntent);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void stopRinging()
        {

        }

        /// <summary>
        /// Closes the incoming-call page only when it is the top modal, so no other modal page is
        /// popped.
        /// </summary>
        public static async void CallRejectPop()
        {
            try
            {
                if (Utilities.IsTopOfModalStack(typeof(IncomingCallPage)))
                {
                    await App.Instance.oMasterDetailedPage.Navigation.PopModalAsync(AppSettings.Animations);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void enableVAD(bool state)
        {
        }

        public void enableAEC(bool state)
        {
            try
            {
                // Sets the flag on the stored device, then assigns that device to
                // Voice.AudioDevice.
                defaultAudioDevice.SetUseHardwareAcousticEchoCanceler(state);
                Voice.AudioDevice = defaultAudioDevice;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void enableCNG(bool state)
        {
        }

        public void enableAGC(bool state)
        {
        }

        public void enableANS(bool state)
        {
            try
            {
                // Same pattern as enableAEC, applied to the hardware noise suppressor.
                defaultAudioDevice.SetUseHardwareNoiseSuppressor(state);
                Voice.AudioDevice = defaultAudioDevice;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void setChannelOutputVolumeScaling(int outputVolumeScaling)
        {
        }
        #endregion
    }
}
