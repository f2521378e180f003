/*
 * Receives callbacks from the TwilioVoice SDK for push registration, unregistration, call invites
 * and the life of each call, and turns each one into an event that shared app code can subscribe
 * to. Before raising its event, each handler updates shared state: registration flags in the
 * default shared preferences, the static call fields on CallService, MainActivity and
 * CallInProgressActivity, and the IncomingCallNotificationService, which it starts or stops
 * through intents. Call-ending handlers check whether MainActivity is still alive to decide whose
 * audio switch to use and whether to close CallInProgressActivity themselves. Every handler
 * catches and logs its own exceptions, so a failure inside a callback never propagates back into
 * the SDK.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Preferences;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using TwilioVoice;
using CalbeVio.Interfaces.Twilio;

namespace CalbeVio.Droid.Twilio
{
    /// <summary>
    /// Inherits Java.Lang.Object so the SDK can hold it as a Java listener, and implements several
    /// listener interfaces so one object serves registration, unregistration, call and message
    /// callbacks.
    /// </summary>
    public class TwilioListener : Java.Lang.Object, IUnregistrationListener,
                                  IRegistrationListener, Call.IListener, IMessageListener, ITwilioEvents
    {

        #region Private Variables

        /// <summary>
        /// Tag passed to the LogService debug and error calls in this class.
        /// </summary>
        private static readonly string TAG = "BRAVETO_ACTIVITY";
        /// <summary>
        /// Static handle to the most recently constructed listener; each new instance overwrites it
        /// and nothing here clears it.
        /// </summary>
        public static TwilioListener Instance;
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Delegate

        /// <summary>
        /// Every event is raised with the null-conditional operator, so a handler runs normally
        /// with no subscribers. The invite and cancelled-invite events are the exception: their
        /// handlers check for subscribers and run a fallback when there are none.
        /// </summary>
        public event dlgonRegisterSuccess eonRegisterSuccess;
        public event dlgonRegisterFailure eonRegisterFailure;
        public event dlgonUnRegisterSuccess eonUnRegisterSuccess;
        public event dlgonUnRegisterFailure eonUnRegisterFailure;
        public event dlgonRinging eonRinging;
        public event dlgonConnectFailure eonConnectFailure;
        public event dlgonConnected eonConnected;
        public event dlgonReconnected eonReconnected;
        public event dlgonReconnecting eonReconnecting;
        public event dlgonDisconnected eonDisconnected;
        public event dlgonCallQualityWarningsChanged eonCallQualityWarningsChanged;
        public event dlgDispose eDispose;
        public event dlgDisposed eDisposed;
        public event dlgDisposeUnlessReferenced eDisposeUnlessReferenced;
        public event dlgFinalized eFinalized;
        public event dlgonCallInvite eonCallInvite;
        public event dlgonCancelledCallInvite eonCancelledCallInvite;
        public event dlgSetJniIdentityHashCode eSetJniIdentityHashCode;
        public event dlgSetJniManagedPeerState eSetJniManagedPeerState;
        public event dlgSetPeerReference eSetPeerReference;
        public event dlgUnregisterFromRuntime eUnregisterFromRuntime;

        #endregion

        #region Constructors

        /// <summary>
        /// Only publishes this instance through the static Instance field; subscribers attach to
        /// the events afterwards.
        /// </summary>
        public TwilioListener()
        {
            try
            {
                Instance = this;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Listener Implemetation

        /// <summary>
        /// Registration or unregistration failure. The failure flag in preferences is set only when
        /// the explanation exactly matches the expired-token text. Any other error leaves the flag
        /// unchanged, but eonRegisterFailure is still raised for every error.
        /// </summary>
        public void OnError(RegistrationException error, string accessToken, string fcmToken)
        {
            try
            {
                if (error?.Explanation == "20104 : Access token expired or expiration date invalid")
                {
                    // Apply updates the in-memory preferences at once and writes to disk in the
                    // background, so later reads in the process see the flag immediately.
                    var preferences = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                    var editor = preferences.Edit();
                    editor.PutBoolean("IsTwilioRegUnregFailed", true);
                    editor.Apply();
                }

                // The trace line pairs the SDK message with the app's current VoIP registration
                // state, to help match SDK failures with app state.
                Logger.Trace(error.Message + " VoIP Status : " + App.Instance.AppVoIP.IsVoIPRegistered.ToString());
                Classes.LogService.DebugLog(TAG, error.Message);
                Classes.LogService.ErrorLog(TAG, error);
                eonRegisterFailure?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Marks the device as registered and clears any earlier expired-token failure flag before
        /// subscribers are told, so they read the new state.
        /// </summary>
        public void OnRegistered(string accessToken, string fcmToken)
        {
            try
            {
                var preferences = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                var editor = preferences.Edit();
                editor.PutBoolean("IsTwilioRegistered", true);
                editor.PutBoolean("IsTwilioRegUnregFailed", false);
                editor.Apply();
                Logger.Trace("");
                eonRegisterSuccess?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Mirror of OnRegistered: stores registered as false, clears the failure flag, then raises
        /// eonUnRegisterSuccess.
        /// </summary>
        public void OnUnregistered(string accessToken, string fcmToken)
        {
            try
            {
                Logger.Trace("");
                var preferences = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                var editor = preferences.Edit();
                editor.PutBoolean("IsTwilioRegistered", false);
                editor.PutBoolean("IsTwilioRegUnregFailed", false);
                editor.Apply();
                eonUnRegisterSuccess?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Outgoing call is ringing at the far end. The call Sid is stored on CallService before
        /// the notification service starts, so the service can read it.
        /// </summary>
        public void OnRinging(Call oCall)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "OnRinging");
                CallService.Sid = oCall.Sid;
                // The millisecond clock is cast to int, which in the default unchecked context
                // keeps only the low 32 bits. For example, 5,000,000,000 ms becomes 705,032,704,
                // and larger values can come out negative. This is used only as a notification id.
                handleOutbound((int)Java.Lang.JavaSystem.CurrentTimeMillis());
                eonRinging?.Invoke(oCall.Sid);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Starts IncomingCallNotificationService with the outgoing-call action and notification
        /// id. From API 26, StartForegroundService is needed to start a service from the
        /// background, and the service must then promote itself to the foreground. If
        /// MainActivity.mainContext is null, the exception is logged and no service starts.
        /// </summary>
        private void handleOutbound(int notificationId)
        {
            try
            {
                Intent resultIntent = new Intent(MainActivity.mainContext, typeof(IncomingCallNotificationService));
                resultIntent.SetAction("ACTION_OUTGOING_CALL");
                resultIntent.PutExtra("OUTGOING_CALL_NOTIFICATION_ID", notificationId);

                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    MainActivity.mainContext.StartForegroundService(resultIntent);
                }
                else
                {
                    MainActivity.mainContext.StartService(resultIntent);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Call could not be set up. Clears the pending invite, turns audio routing off, closes the
        /// call screen when the main activity is gone, notifies subscribers, stops the notification
        /// service, and clears every active-call reference.
        /// </summary>
        public void OnConnectFailure(Call oCall, CallException error)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "OnConnectFailure , Explanation : " + error?.Explanation + " , Error Code : " + error?.ErrorCode);
                MainActivity.activeCallInvite = null;

                // Alive means mainContext exists and is not finishing. A null context or a
                // finishing activity both give false, which sends the audio switch call and the
                // cleanup to CallInProgressActivity instead.
                var IsAlive = MainActivity.mainContext == null || MainActivity.mainContext.IsFinishing ? false : true;

                if (IsAlive)
                    MainActivity.mainContext?.audioSwitch?.Deactivate();
                else
                    CallInProgressActivity.context?.audioSwitch?.Deactivate();

                // With no live main activity, nothing else will stop the ringing sound or close
                // the call screen, so both are done here.
                if (!IsAlive)
                {
                    Classes.LogService.DebugLog(TAG, "OnConnectFailure & !IsAlive : " + IsAlive.ToString());
                    IncomingCallNotificationService.SoundManager.getInstance().StopMediaPlayer();
                    CallInProgressActivity.context?.finishActivity();
                }
                // Raised before the service is stopped and before the activeCall fields are
                // cleared, so subscribers can still read the call that failed. The explanation is
                // null when error is null.
                eonConnectFailure?.Invoke(error?.Explanation);
                // The stop intent is sent only when the service is running.
                if (Classes.Utils.IsServiceRunning(typeof(IncomingCallNotificationService)))
                {
                    Intent intent = new Intent(Android.App.Application.Context, typeof(IncomingCallNotificationService));
                    Android.App.Application.Context.StopService(intent);
                }
                CallService.activeCall = null;
                CallInProgressActivity.activeCall = null;

                // Clears the sign-out popup's active-call flag, but only if that view model
                // exists.
                if (Views.Popup.SignoutPopup.oSignoutPopupViewModel != null)
                {
                    Views.Popup.SignoutPopup.oSignoutPopupViewModel.ActiveCall = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Call is established. Audio routing is activated on the live activity, with
        /// CallInProgressActivity as the fallback, and any ringing sound is stopped when the main
        /// activity is gone.
        /// </summary>
        public void OnConnected(Call oCall)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "OnConnected");

                var IsAlive = MainActivity.mainContext == null || MainActivity.mainContext.IsFinishing ? false : true;

                if (IsAlive)
                    MainActivity.mainContext?.audioSwitch?.Activate();
                else
                    CallInProgressActivity.context?.audioSwitch?.Activate();

                if (!IsAlive)
                {
                    IncomingCallNotificationService.SoundManager.getInstance().StopMediaPlayer();
                }
                Classes.LogService.DebugLog(TAG, "OnConnected");
                // Chained assignment gives CallInProgressActivity and CallService the same Call
                // object. OnDisconnected and OnConnectFailure set both back to null.
                CallInProgressActivity.activeCall = CallService.activeCall = oCall;
                // Subscribers get the caller and callee addresses taken from the Call object.
                eonConnected?.Invoke(oCall.From, oCall.To);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Network dropped mid-call. The call screen's views are changed here only when the main
        /// activity is not alive. Otherwise subscribers are expected to show the state.
        /// </summary>
        public void OnReconnecting(Call oCall, CallException exception)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "OnReconnecting");

                var IsAlive = MainActivity.mainContext == null || MainActivity.mainContext.IsFinishing ? false : true;

                if (!IsAlive && CallInProgressActivity.context != null)
                {
                    // Shows the reconnecting text in place of the duration display. OnReconnected
                    // restores this exact layout.
                    CallInProgressActivity.context.feedbackText.Text = "Reconnecting...";
                    CallInProgressActivity.context.feedbackText.Visibility = Android.Views.ViewStates.Visible;
                    CallInProgressActivity.context.duration.Visibility = Android.Views.ViewStates.Gone;
                }

                eonReconnecting?.Invoke();

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Reverses OnReconnecting: empties and hides the feedback text and shows the duration
        /// again, under the same alive check.
        /// </summary>
        public void OnReconnected(Call oCall)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "OnReconnected");

                var IsAlive = MainActivity.mainContext == null || MainActivity.mainContext.IsFinishing ? false : true;

                if (!IsAlive && CallInProgressActivity.context != null)
                {
                    CallInProgressActivity.context.feedbackText.Text = "";
                    CallInProgressActivity.context.feedbackText.Visibility = Android.Views.ViewStates.Gone;
                    CallInProgressActivity.context.duration.Visibility = Android.Views.ViewStates.Visible;
                }

                eonReconnected?.Invoke();

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Call ended. Follows the same cleanup order as OnConnectFailure, but also logs the error
        /// when there is one and passes the Sid to subscribers.
        /// </summary>
        public void OnDisconnected(Call oCall, CallException error)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "OnDisconnected");
                MainActivity.activeCallInvite = null;

                var IsAlive = MainActivity.mainContext == null || MainActivity.mainContext.IsFinishing ? false : true;

                if (IsAlive)
                    MainActivity.mainContext?.audioSwitch?.Deactivate();
                else
                    CallInProgressActivity.context?.audioSwitch?.Deactivate();

                if (!IsAlive)
                {
                    Classes.LogService.DebugLog(TAG, "OnDisconnected & IsAlive : " + IsAlive.ToString());
                    IncomingCallNotificationService.SoundManager.getInstance().StopMediaPlayer();
                    CallInProgressActivity.context?.finishActivity();
                }

                // Error is null-checked here, so a disconnect without an error only clears state
                // and raises the event.
                if (error != null)
                {
                    Logger.Trace("OnDisconnected Error Code : " + error.ErrorCode.ToString() + " Error Message : " + error.Message);
                    Classes.LogService.DebugLog(TAG, error.Message);
                    Classes.LogService.ErrorLog(TAG, error);
                }
                // Both arguments may be null. The event fires before the service stops and before
                // the call references are cleared, as in OnConnectFailure.
                eonDisconnected?.Invoke(oCall?.Sid, error?.Explanation);

                if (Classes.Utils.IsServiceRunning(typeof(IncomingCallNotificationService)))
                {
                    Classes.LogService.DebugLog("Service stopped", "OnDisconnected");
                    Intent intent = new Intent(Android.App.Application.Context, typeof(IncomingCallNotificationService));
                    Android.App.Application.Context.StopService(intent);
                }
                CallService.activeCall = null;
                CallInProgressActivity.activeCall = null;

                if (Views.Popup.SignoutPopup.oSignoutPopupViewModel != null)
                {
                    Views.Popup.SignoutPopup.oSignoutPopupViewModel.ActiveCall = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Only logs that call quality warnings changed. The event carries no data, so subscribers
        /// that need the current warnings cannot get them from it.
        /// </summary>
        public void OnCallQualityWarningsChanged(Call oCall, ICollection<Call.CallQualityWarning> currentWarnings, ICollection<Call.CallQualityWarning> previousWarnings)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "OnCallQualityWarningsChanged");
                _ = previousWarnings.Count;
                // The collections are joined by string concatenation, which uses each collection's
                // own ToString.
                Classes.LogService.DebugLog(TAG, "Newly raised warnings: " + currentWarnings + " Clear warnings " + previousWarnings);
                eonCallQualityWarningsChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Logs and raises eDispose, and releases nothing itself.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "Dispose");
                eDispose?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Logs and raises eDisposed, and does nothing else.
        /// </summary>
        public void Disposed()
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "Disposed");
                eDisposed?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Logs and raises eDisposeUnlessReferenced, and does nothing else.
        /// </summary>
        public void DisposeUnlessReferenced()
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "DisposeUnlessReferenced");
                eDisposeUnlessReferenced?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Logs and raises eFinalized, and does nothing else.
        /// </summary>
        public void Finalized()
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "Finalized");
                eFinalized?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Incoming call invite. Logging is configured first, then caller and callee details are
        /// copied from the invite's custom parameters into CallService. The notification service is
        /// started with the invite, and then either subscribers are told or, if there are none, the
        /// ringtone plays directly.
        /// </summary>
        public void OnCallInvite(CallInvite callInvite)
        {
            try
            {
                Classes.Utils.LogConfigure();
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "OnCallInvite 1");
                // Each key is copied only if present. A missing key leaves the value from an
                // earlier invite on CallService, so for example a call without "cname" keeps the
                // previous caller's name.
                if (callInvite.CustomParameters.TryGetValue("pn", out _))
                {
                    CallService.CalleeNumber = callInvite.CustomParameters["pn"];
                }
                if (callInvite.CustomParameters.TryGetValue("cid", out _))
                {
                    CallService.CallerNumber = callInvite.CustomParameters["cid"];
                }
                if (callInvite.CustomParameters.TryGetValue("pndesc", out _))
                {
                    CallService.CalleeName = callInvite.CustomParameters["pndesc"];
                }
                if (callInvite.CustomParameters.TryGetValue("cname", out _))
                {
                    CallService.CallerName = callInvite.CustomParameters["cname"];
                }
                Classes.LogService.DebugLog(TAG, "OnCallInvite 2");
                // Same truncating int cast as in OnRinging, for the incoming-call notification id.
                int notificationId = (int)Java.Lang.JavaSystem.CurrentTimeMillis();
                handleInvite(callInvite, notificationId);
                // With subscribers, playing the ringtone is left to them. Without any, for example
                // when no page has subscribed yet, App.AppAudio plays the configured ringtone
                // instead.
                if(eonCallInvite != null)
                {
                    eonCallInvite?.Invoke();
                }
                else
                {
                    App.Instance?.AppAudio?.Play(Helper.AppSettings.Ringtone, Helper.AppAudio.SoundType.Ringtone, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Caller hung up before the invite was answered. Clears the pending invite and sends the
        /// cancel intent. If there are no subscribers, it stops audio itself and, when the incoming
        /// or in-progress page is on top of the modal stack, also closes that page.
        /// </summary>
        public void OnCancelledCallInvite(CancelledCallInvite cancelledCallInvite, CallException callException)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "OnCancelledCallInvite");
                MainActivity.activeCallInvite = null;
                handleCanceledCallInvite(cancelledCallInvite);
                if(eonCancelledCallInvite != null)
                {
                    eonCancelledCallInvite?.Invoke();
                }
                else if (Helper.Utilities.IsTopOfModalStack(typeof(Views.IncomingCallPage)) || Helper.Utilities.IsTopOfModalStack(typeof(Views.CallInProgressPage)))
                {
                    App.Instance?.AppAudio?.Stop();
                    // The pop is not awaited, so the handler returns while navigation is still
                    // running, and a navigation failure is not caught here.
                    App.Instance?.oMasterDetailedPage?.Navigation?.PopModalAsync(Helper.AppSettings.Animations);
                }
                else
                {
                    App.Instance?.AppAudio?.Stop();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Logs and raises eSetJniIdentityHashCode, ignoring the value.
        /// </summary>
        public void SetJniIdentityHashCode(int value)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "SetJniIdentityHashCode");
                eSetJniIdentityHashCode?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Logs and raises eSetJniManagedPeerState, ignoring the state passed in.
        /// </summary>
        public void SetJniManagedPeerState(Java.Interop.JniManagedPeerStates value)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "SetJniManagedPeerState");
                eSetJniManagedPeerState?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Logs and raises eSetPeerReference, ignoring the reference passed in.
        /// </summary>
        public void SetPeerReference(Java.Interop.JniObjectReference reference)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "SetPeerReference");
                eSetPeerReference?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Logs and raises eUnregisterFromRuntime, and does nothing else.
        /// </summary>
        public void UnregisterFromRuntime()
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "SetPeerReference");
                eUnregisterFromRuntime?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }
       #endregion End Implementatation

        #region Private Methods

        /// <summary>
        /// Starts the notification service from the FCM service's context, passing the action,
        /// notification id and the parcelable CallInvite, so the service holds the invite needed to
        /// accept or reject. The service start follows the same API 26 rule as handleOutbound.
        /// </summary>
        private void handleInvite(CallInvite callInvite, int notificationId)
        {
            try
            {
                Logger.Trace("");
                Intent resultIntent = new Intent(Classes.FcmService.fcmService, typeof(IncomingCallNotificationService));
                resultIntent.SetAction("ACTION_INCOMING_CALL");
                resultIntent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                resultIntent.PutExtra("INCOMING_CALL_INVITE", callInvite);

                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    Classes.FcmService.fcmService.StartForegroundService(resultIntent);
                }
                else
                {
                    Classes.FcmService.fcmService.StartService(resultIntent);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Sends the cancel action with the cancelled invite to the same service. Unlike the
        /// incoming path, no notification id is added, so the service has to find the notification
        /// from the invite.
        /// </summary>
        private void handleCanceledCallInvite(CancelledCallInvite cancelledCallInvite)
        {
            try
            {
                Logger.Trace("");
                Classes.LogService.DebugLog(TAG, "handleCanceledCallInvite");
                Intent resultIntent = new Intent(Classes.FcmService.fcmService, typeof(IncomingCallNotificationService));
                resultIntent.SetAction("ACTION_CANCEL_CALL");
                resultIntent.PutExtra("CANCELLED_CALL_INVITE", cancelledCallInvite);
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    Classes.FcmService.fcmService.StartForegroundService(resultIntent);
                }
                else
                {
                    Classes.FcmService.fcmService.StartService(resultIntent);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Classes.LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Resolves this device's host name and returns the first address the resolver lists, which
        /// may be IPv4 or IPv6. Returns an empty string when there is no address or the lookup
        /// throws.
        /// </summary>
        public string GetIPAddress()
        {
            // Stays empty unless an address is found, so callers get "" rather than null on
            // failure.
            string IP = "";

            try
            {
                Logger.Trace("");
                var host = System.Net.Dns.GetHostName();
                System.Net.IPAddress _ip = System.Net.Dns.GetHostAddresses(host).FirstOrDefault();
                if (_ip != null)
                {
                    IP = _ip.ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return IP;
        }


        #endregion

    }
}
