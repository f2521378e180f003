/*
 * Handles VoIP over Twilio: registering and unregistering the device, placing outgoing calls, and
 * turning Twilio callbacks into call state and page changes. The constructor gets the platform
 * ICallService and calls InitDelegate. It then uses the static oListeningAppVoIP to move the event
 * subscriptions from the previous instance to this one. RegisterVoIP creates tcsRegistration and
 * asks the service to register or unregister. It waits up to RegistrationTimeOut for one of the
 * four registration handlers to complete the wait, then updates the server and the asking page.
 * MakeCall refreshes the token when needed, fills and pushes the call in progress page and starts
 * the call; the ringing, connected, failure and disconnect handlers then update oCall and that
 * page, and CallEnded clears oCall, resets the static mute, speaker and hold flags and pops the
 * page.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using NLog;

using CalbeVio.Interfaces.Twilio;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views;

namespace CalbeVio.Helper
{
    /// <summary>
    /// VoIP over Twilio: registers this device for VoIP calls, places VoIP calls and follows their events.
    /// The platform's ICallService does the calling; its ITwilioEvents (oTwilioEvents, set by InitDelegate) reports back.
    /// </summary>
    public class AppVoIP
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Milliseconds RegistrationResult waits for Twilio to answer, so 30000 is 30 seconds; an
        /// answer arriving later no longer changes what RegisterVoIP returns.
        /// </summary>
        private const int RegistrationTimeOut = 30000;

        // Persisted by AppSettings; OutputVolumeScaling counts 1000 as 100%.
        public static int AudioDeviceLayer = 0;
        /// <summary>
        /// Read by each MakeCall and passed to setChannelOutputVolumeScaling, so a change takes
        /// effect from the next call; on this scale 500 would be half volume.
        /// </summary>
        public static int OutputVolumeScaling = 1000;

        // Sent to the server by BravetoAPI.VoIPCallUpdate.
        public static string SIPRegistrationName = "";

        public static bool IsVoIPReachable = false;

        /// <summary>
        /// Must be set before Listen runs; if it is still null, Listen throws, the constructor logs
        /// the error and this instance follows no Twilio events.
        /// </summary>
        public static ITwilioEvents oTwilioEvents = null;

        /// <summary>
        /// Shared by all instances; MakeCall and CallEnded both set all three back to false, so a
        /// new call never starts muted, on speaker or on hold.
        /// </summary>
        public static bool MicMuted = false;
        public static bool LoudSpeakerStatus = false;
        public static bool CallOnHold = false;

        // Only the newest AppVoIP follows the events (App makes a new one at each login).
        private static AppVoIP oListeningAppVoIP = null;

        /// <summary>
        /// Obtained from DependencyService in the constructor; every registration, unregistration
        /// and call request goes through it.
        /// </summary>
        public ICallService oCallService = null;

        /// <summary>
        /// Written at the start of each RegisterVoIP and read only after Twilio answers, so a
        /// second RegisterVoIP started meanwhile also decides which page the first one finishes.
        /// </summary>
        public AppStates.VoIPPageType VoIPPageType { get; set; } = AppStates.VoIPPageType.Other;

        /// <summary>
        /// Changed only by the register and unregister success handlers; a failure or a timeout
        /// leaves the last value in place.
        /// </summary>
        public bool IsVoIPRegistered { get; set; } = false;

        /// <summary>
        /// Replaced by each RegisterVoIP before the service is asked, so even a fast answer finds
        /// it. The handlers use TrySetResult, so only the first answer counts and later ones are
        /// ignored. While it is null, before the first RegisterVoIP, the handlers leave it alone.
        /// </summary>
        private TaskCompletionSource<bool> tcsRegistration = null;

        /// <summary>
        /// The outgoing call being followed: set by MakeCall and set back to null by CallEnded. The
        /// ringing and connected handlers only touch it while it is not null.
        /// </summary>
        private Call oCall = null;

        public AppVoIP()
        {
            try
            {
                oCallService = DependencyService.Get<ICallService>();
                // Must come before Listen, which subscribes to the event source this call sets up.
                oCallService.InitDelegate();

                // The previous instance unsubscribes first, so each Twilio event is handled by one
                // instance only, rather than completing two registration waits and updating the
                // pages twice.
                oListeningAppVoIP?.Listen(false);
                Listen(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Adds or removes all eight handlers as one set. A handler added in one branch must also
        /// be removed in the other, or an older instance keeps reacting after a newer one takes
        /// over.
        /// </summary>
        private void Listen(bool Enable)
        {
            Logger.Trace($"Enable: { Enable.ToString() }");

            if (Enable)
            {
                oTwilioEvents.eonRegisterSuccess += oTwilioEvents_eonRegisterSuccess;
                oTwilioEvents.eonRegisterFailure += oTwilioEvents_eonRegisterFailure;
                oTwilioEvents.eonUnRegisterSuccess += oTwilioEvents_eonUnRegisterSuccess;
                oTwilioEvents.eonUnRegisterFailure += oTwilioEvents_eonUnRegisterFailure;
                oTwilioEvents.eonRinging += oTwilioEvents_eonRinging;
                oTwilioEvents.eonConnected += oTwilioEvents_eonConnected;
                oTwilioEvents.eonConnectFailure += oTwilioEvents_eonConnectFailure;
                oTwilioEvents.eonDisconnected += oTwilioEvents_eonDisconnected;
                // Disabling does not clear this reference; the next instance that enables simply
                // overwrites it.
                oListeningAppVoIP = this;
            }
            else
            {
                oTwilioEvents.eonRegisterSuccess -= oTwilioEvents_eonRegisterSuccess;
                oTwilioEvents.eonRegisterFailure -= oTwilioEvents_eonRegisterFailure;
                oTwilioEvents.eonUnRegisterSuccess -= oTwilioEvents_eonUnRegisterSuccess;
                oTwilioEvents.eonUnRegisterFailure -= oTwilioEvents_eonUnRegisterFailure;
                oTwilioEvents.eonRinging -= oTwilioEvents_eonRinging;
                oTwilioEvents.eonConnected -= oTwilioEvents_eonConnected;
                oTwilioEvents.eonConnectFailure -= oTwilioEvents_eonConnectFailure;
                oTwilioEvents.eonDisconnected -= oTwilioEvents_eonDisconnected;
            }
        }

        /// <summary>
        /// If decryption throws, the error is logged and SIPRegistrationName keeps its previous
        /// value. GetJWT also writes SIPRegistrationName from the token's regUserName, so whichever
        /// runs last wins.
        /// </summary>
        public void CopyFromSIPRegistrationProfile(BravetoAPI.SIPRegistrationProfile oSIPRegistrationProfile)
        {
            try
            {
                // The server sends the registration name encrypted.
                SIPRegistrationName = StringCipher.Decrypt(oSIPRegistrationProfile.registrationName, AppConstants.SIPRegProfilePassPhrase);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Registers (with a new Twilio access token) or unregisters this device for VoIP calls, waits for Twilio's answer,
        /// then tells the server where to send this device's calls and finishes what the asking page started.
        /// </summary>
        public async Task<bool> RegisterVoIP(bool register, AppStates.VoIPPageType type = AppStates.VoIPPageType.Other)
        {
            bool ret = false;

            Logger.Debug("Register: " + register.ToString() + ", VoIPPageType: " + type.ToString());

            try
            {
                VoIPPageType = type;
                // RunContinuationsAsynchronously stops the rest of this method (server calls and
                // page updates) from running inline on the thread that raised the Twilio event
                // when a handler calls TrySetResult.
                tcsRegistration = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (register)
                {
                    // If no token can be fetched, Register is never called and ret stays false.
                    // The page step below still runs and reports the failure.
                    if (await GetJWT())
                    {
                        oCallService.Register(App.Instance.BravetoAPI.twilioJWT.jwt);
                        ret = await RegistrationResult(tcsRegistration);
                    }
                }
                else
                {
                    oCallService.UnRegister();
                    ret = await RegistrationResult(tcsRegistration);
                }

                Logger.Debug("Register: " + register.ToString() + ", Result: " + ret.ToString());

                // The server hears of a change only after Twilio confirmed it. A registration goes
                // through VoIPCallUpdate, an unregistration through TDMCallUpdate with the
                // device's own number, and the latter's result is not checked.
                if (ret)
                {
                    if (register)
                        Logger.Debug("VoIPCallUpdate: " + (await App.Instance.BravetoAPI.VoIPCallUpdate(AppSettings.PushSandBox)).ToString());
                    else
                        await App.Instance.BravetoAPI.TDMCallUpdate(AppSettings.DevicePhoneNumber, AppSettings.PushSandBox);
                }

                // Page work runs on the main thread whether or not the request worked, so the
                // progress dialog is hidden either way. An exception inside it comes back through
                // the await and is logged by the catch below.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    switch (VoIPPageType)
                    {
                        // VoIPDefault is set and saved before VoIPRegistered is called, so the
                        // link page already sees the new default.
                        case AppStates.VoIPPageType.LinkNumberPage:
                            if (ret)
                            {
                                App.Instance.oAppSettingsPage.oAppSettingsPageViewModel.VoIPDefault = true;
                                await AppSettings.Save();
                            }
                            Utilities.uDialogs.Title = "";
                            Utilities.HideUserDialog();
                            if (ret)
                                await App.Instance.oLinkYourMobilePage.oLinkYourMobilePageViewModel.VoIPRegistered();
                            else
                                Utilities.ToastMessage(AppStrings.VoIPRegFailed);
                            break;

                        case AppStates.VoIPPageType.Settings:
                            if (ret)
                            {
                                // VoIPEnabled follows register only on success; on failure the
                                // saved setting keeps its previous value. In both cases the toggle
                                // is made usable again and the page is refreshed.
                                TestSettingsPageViewModel.voIPEnabled = AppSettings.VoIPEnabled = register;
                                await AppSettings.Save();
                            }
                            TestSettingsPageViewModel.voIPToggleEnabled = true;
                            Utilities.uDialogs.Title = "";
                            Utilities.HideUserDialog();
                            if (!ret)
                                Utilities.ToastMessage(register ? AppStrings.VoIPRegFailed : AppStrings.VoIPUnregFailed);
                            await App.Instance.oTestSettingsPage.oTestSettingsPageViewModel.RefreshData();
                            break;

                        default:
                            // Callers without a page of their own only get a warning in the log.
                            if (!ret)
                                Logger.Warn(register ? AppStrings.VoIPRegFailed : AppStrings.VoIPUnregFailed);
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            // False after a token failure, a timeout, a Twilio failure or an exception. If a
            // server update throws after a confirmed registration, the page step is skipped but
            // true is still returned.
            return ret;
        }

        /// <summary>
        /// Places a VoIP call from inCall.PublicNumber (the caller id) to inCall.OtherPartyNumber_E164 and shows the call in progress page;
        /// the call's events update and close that page.
        /// </summary>
        public async Task<Boolean> MakeCall(Page oContentPage, Call inCall)
        {
            Boolean ret = false;

            Logger.Debug("Source PublicNumber: " + inCall.PublicNumber + ", OtherPartyNumber: " + inCall.OtherPartyNumber);

            try
            {
                // A Twilio access token is needed to call; get a new one when there is none or it has expired.
                if (App.Instance.BravetoAPI.twilioJWT == null || BravetoAPI.UTCLastJWTRefreshTime <= DateTime.UtcNow)
                {
                    // UTCLastJWTRefreshTime holds the token's expiry as set by GetJWT, so a token
                    // expiring at 12:00:00 UTC is refreshed for a call placed at 12:00:00. The
                    // connecting dialog is shown only while the token is fetched.
                    Utilities.ShowUserDialog(AppStrings.ConnectingCall);
                    var jwt = await GetJWT();
                    Utilities.HideUserDialog();

                    // On failure the method returns false before oCall, the flags or the page are
                    // touched.
                    if (!jwt)
                    {
                        await App.Instance.oMasterDetailedPage.DisplayAlert("Error", "There was a problem making the call.", "OK");
                        return ret;
                    }
                }

                oCall = inCall;
                oCall.CallType = CallType.VoIP;
                // The state goes to Dialing here and to Calling once the service took the request;
                // the Twilio handlers later move it to Ringing, Connected, Error or OnHook.
                oCall.CallState = CallState.Dialing;
                oCall.StartTimeUTC = DateTime.UtcNow;

                MicMuted = LoudSpeakerStatus = CallOnHold = false;

                App.Instance.oCallInProgressPage.oCall = oCall;
                // The audio controls stay off until the connected handler turns them on.
                App.Instance.oCallInProgressPage.EnabledAudioControls = false;
                App.Instance.oCallInProgressPage.oCallInProgressPageViewModel.CallState = AppStrings.Calling;
                App.Instance.oCallInProgressPage.oCallInProgressPageViewModel.ContactName = inCall.OtherPartyNumber_Friendly;
                App.Instance.oCallInProgressPage.oCallInProgressPageViewModel.ContactPhoneType = inCall.OtherPartyNumber_ContactPhoneType;
                App.Instance.oCallInProgressPage.oCallInProgressPageViewModel.ContactPhoneFormatted = inCall.OtherPartyNumber_Formatted;

                // The page is pushed before the call starts, so an end event finds it on top of
                // the modal stack and CallEnded can pop it.
                await App.Instance.oMasterDetailedPage.Navigation.PushModalAsync(App.Instance.oCallInProgressPage, AppSettings.Animations);

                // The audio settings of the VoIP settings page.
                oCallService.enableVAD(VoipSettingsPageViewModel.vad);
                oCallService.enableAEC(VoipSettingsPageViewModel.aec);
                oCallService.enableCNG(VoipSettingsPageViewModel.cng);
                oCallService.enableAGC(VoipSettingsPageViewModel.agc);
                oCallService.enableANS(VoipSettingsPageViewModel.ans);
                oCallService.setChannelOutputVolumeScaling(OutputVolumeScaling);

                // A new GUID is made for every call and passed as the last argument; it is not
                // kept here.
                oCallService.Call(App.Instance.BravetoAPI.twilioJWT.jwt, inCall.PublicNumber, inCall.OtherPartyNumber_E164, Guid.NewGuid().ToString());

                oCall.CallState = CallState.Calling;
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            // True once the service took the call request, not once the call connected; false when
            // the token refresh failed or any step threw.
            return ret;
        }

        /// <summary>
        /// Fetches a token through BravetoAPI. On success it stores the token's expiry in
        /// UTCLastJWTRefreshTime for MakeCall's check, and its regUserName in SIPRegistrationName.
        /// On failure or exception both keep their old values and false is returned.
        /// </summary>
        private async Task<bool> GetJWT()
        {
            bool ret = false;

            try
            {
                if (await App.Instance.BravetoAPI.GetJWT())
                {
                    BravetoAPI.UTCLastJWTRefreshTime = JWTService.GetExpiryTimestamp(App.Instance.BravetoAPI.twilioJWT.jwt);
                    SIPRegistrationName = App.Instance.BravetoAPI.twilioJWT.regUserName;
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }

        /// <summary>
        /// Races the answer against a RegistrationTimeOut delay. An answer after, say, 31 seconds
        /// still lets the success handler set IsVoIPRegistered to true, while RegisterVoIP has
        /// already returned false, so the two can disagree.
        /// </summary>
        private async Task<bool> RegistrationResult(TaskCompletionSource<bool> tcs)
        {
            if (await Task.WhenAny(tcs.Task, Task.Delay(RegistrationTimeOut)) == tcs.Task)
                return tcs.Task.Result;

            Logger.Warn("No answer from Twilio in " + RegistrationTimeOut.ToString() + " ms");
            return false;
        }

        #region Twilio Events
        /// <summary>
        /// The four registration handlers only record the outcome and complete the pending wait;
        /// RegisterVoIP does the rest once it resumes.
        /// </summary>
        private void oTwilioEvents_eonRegisterSuccess()
        {
            Logger.Trace("");
            IsVoIPRegistered = true;
            tcsRegistration?.TrySetResult(true);
        }

        // Twilio reports an unregistration error as a registration failure too.
        private void oTwilioEvents_eonRegisterFailure()
        {
            Logger.Trace("");
            tcsRegistration?.TrySetResult(false);
        }

        /// <summary>
        /// A successful unregistration completes the wait with true, while marking the device as no
        /// longer registered.
        /// </summary>
        private void oTwilioEvents_eonUnRegisterSuccess()
        {
            Logger.Trace("");
            IsVoIPRegistered = false;
            tcsRegistration?.TrySetResult(true);
        }

        private void oTwilioEvents_eonUnRegisterFailure()
        {
            Logger.Trace("");
            tcsRegistration?.TrySetResult(false);
        }

        /// <summary>
        /// The state changes on the event's own thread, the label on the main thread.
        /// BeginInvokeOnMainThread does not wait, so this handler returns before the label changes,
        /// and the label is updated even when no call is followed.
        /// </summary>
        private void oTwilioEvents_eonRinging(string callSID)
        {
            try
            {
                Logger.Trace("CallSID: " + callSID);

                if (oCall != null)
                    oCall.CallState = CallState.Ringing;

                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        App.Instance.oCallInProgressPage.oCallInProgressPageViewModel.CallState = "Ringing...";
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
        /// Turns back on the audio controls that MakeCall turned off; as with ringing, the page
        /// changes even when no call is followed.
        /// </summary>
        private void oTwilioEvents_eonConnected(string caller, string callee)
        {
            try
            {
                Logger.Trace("Caller: " + caller + ", Callee: " + callee);

                if (oCall != null)
                    oCall.CallState = CallState.Connected;

                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        App.Instance.oCallInProgressPage.oCallInProgressPageViewModel.CallState = "Connected";
                        App.Instance.oCallInProgressPage.EnabledAudioControls = true;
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
        /// Both end events go through CallEnded: a failure to connect records Error, a normal end
        /// records OnHook, and the text Twilio gives is shown as a toast.
        /// </summary>
        private void oTwilioEvents_eonConnectFailure(string error)
        {
            Logger.Trace("Error: " + error);
            CallEnded(CallState.Error, error);
        }

        private void oTwilioEvents_eonDisconnected(string callSID, string error)
        {
            Logger.Trace("CallSID: " + callSID + ", Error: " + error);
            CallEnded(CallState.OnHook, error);
        }

        /// <summary>
        /// The call is over: resets the call controls and closes the call in progress page if it is still shown.
        /// </summary>
        private void CallEnded(CallState inCallState, string error)
        {
            try
            {
                // oCall is stamped and released here, so a second end event for the same call
                // finds null and only resets the flags, shows its toast and checks the page.
                if (oCall != null)
                {
                    oCall.CallState = inCallState;
                    oCall.EndTimeUTC = DateTime.UtcNow;
                    oCall = null;
                }

                MicMuted = LoudSpeakerStatus = CallOnHold = false;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        Utilities.ToastMessage(error);

                        // The page is popped only when it is the top modal page, so a second end
                        // event, or a page the user already left, pops nothing else.
                        if (Utilities.IsTopOfModalStack(typeof(CallInProgressPage)))
                        {
                            await App.Instance.oMasterDetailedPage.Navigation.PopModalAsync(AppSettings.Animations);
                        }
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
        #endregion
    }
}
