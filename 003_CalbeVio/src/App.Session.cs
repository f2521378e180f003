/*
 * Manages the user session for the app: message subscriptions, logging out, resetting the client,
 * asking for the device phone number, retrying API and JWT refreshes, polling timers, settings
 * changes on a version change, and exit and crash logging. LogoutFull is the central path: it
 * waits on oSemaphoreSignOut, flushes pending offline deletions, unregisters VoIP, signs out on
 * the server, wipes cached account data, then calls Logout and UnPreInitialize. Everything works
 * through shared singletons (Instance, AppSettings, AppStates, AppStats) and the
 * isTwilioRegistered and isTwilioRegUnregFailed fields, which UnregisterOnLogout sets and
 * LogoutFull reads. Exit sets AppStates.Terminating before a final logout so that the refresh
 * retry loops stop early.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CalbeVio.Helper.BravetoAPI;
using System.Diagnostics;
using CalbeVio.Helper;
using CalbeVio.Service;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views;
using CalbeVio.Views.Menu;
using CalbeVio.Views.Settings;
using CalbeVio.Views.TextMessage;
using CalbeVio.Interfaces;
using Plugin.PushNotification;
using Plugin.Permissions;
using NLog;
using Xamarin.Essentials;

namespace CalbeVio
{
    public partial class App : Application
    {
        // Supplimental Methods follow

        public void Listen(bool Enable, [CallerMemberName] string CallerName = "")
        {
            // With Enable true, three MessagingCenter handlers are attached, each keyed by the
            // string name of an AppStates enum member. With false, the same three keys are
            // detached. CallerName is filled in by the compiler, so the trace log shows which
            // member toggled the subscriptions.
            try
            {
                Logger.Trace($"Enable: { Enable.ToString() }, CallerName: { CallerName }");

                if (Enable)
                {
                    // A change of active public number restarts all polling timers, so each timer
                    // begins a full new period from this moment.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString(), (sender) => {
                        ResetTimers();
                    });

                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.RefreshContacts.ToString(), async (sender) =>
                    {
                        try
                        {
                            // The refresh is skipped when contacts are turned off in settings or a
                            // retrieval is already running, so two fetches never overlap from this
                            // handler.
                            if (AppSettingsPageViewModel.useContacts && !DeviceContacts.Retrieving)
                            {
                                Utilities.ShowUserDialog("Refreshing Contacts, Please wait...");
                                await DeviceContacts.GetContactsAsync("Listen");
                                // The display refresh is sent only after the fetch has finished,
                                // so subscribers redraw from the updated contact list.
                                MessagingCenter.Send(Instance.AppStates, AppStates.Commands.RefreshContactsDisplay.ToString());
                                Utilities.HideUserDialog();
                            }
                        }
                        catch (Exception ex1)
                        {
                            // The busy dialog is hidden on failure too; otherwise a throwing fetch
                            // would leave it on screen.
                            Utilities.HideUserDialog();
                            Logger.Error(ex1);
                        }
                    });

                    // AttemptRefresh sends this command when the stored access token has outlived
                    // its lifetime, and that leads into the full logout here.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.Logout.ToString(), async (sender) =>
                    {
                        await LogoutFull();
                    });
                }
                else
                {
                    // The keys must match the subscription strings above exactly, or the handlers
                    // stay attached.
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.RefreshContacts.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.Logout.ToString());
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void Logout()
        {
            // Local teardown only: it stops timers, marks the session unauthenticated, unregisters
            // VoIP and resets per-login stats. It does not clear stored credentials or change the
            // page. LogoutFull calls it near its end, after the cached data is wiped.
            try
            {
                Logger.Debug($"UserName: { AppSettings.UserNameTemporal }");
                SetTimers(false);
                AppStates.Authenticated = false;

                // VoIP is unregistered only when it is enabled and is the default, the same pair
                // of conditions LogoutFull checks.
                if (AppSettings.VoIPEnabled && Instance.oAppSettingsPage.oAppSettingsPageViewModel.VoIPDefault)
                {
                    Instance.AppVoIP.RegisterVoIP(false);
                }


                BravetoAPI?.Logout();

                // Clearing AllowOncePerLogin lets actions limited to once per login run again
                // after the next sign-in.
                AppStats.UTCLoginTime = null;
                AppStats.AllowOncePerLogin = false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task LogoutFull(bool Final = false)
        {
            var tempAuthenticated = false;

            // Final is true only on the quit path from Exit. It skips the server SignOut, the
            // credential and page resets and the switch to the login page, and it adds a 200 ms
            // pause.
            try
            {
                // The semaphore makes concurrent logout requests (for example the Logout message
                // arriving during a manual sign-out) run one at a time. The finally block releases
                // it on every exit, early returns included.
                await oSemaphoreSignOut.WaitAsync();

                // When the user is still authenticated, signing out needs the network, so an
                // offline attempt stops here. An unauthenticated session is allowed to continue
                // offline.
                if (!Utilities.NetworkConnected() && Instance.AppStates.Authenticated)
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }

                Utilities.ShowUserDialog(Final ? "Quitting..." : "Please wait.... Signing out..");

                // Each view model first tries to send its queued offline deletions to the server.
                // The database is then read again below to see what is still left.
                await Instance.oMessagePage.oMessagePageViewModel.OfflineDeleteItemAsync();
                await Instance.oCallsPage.oCallsPageViewModel.OfflineDeleteItemAsync();

                var messageDelete = Instance.AppDatabase != null ? await Instance.AppDatabase.GetMessageOfflineItemsAsync() : null;
                var callDelete = Instance.AppDatabase != null ? await Instance.AppDatabase.GetOfflineItemsAsync() : null;

                // Unread items are deleted before the check below, so they are gone even if the
                // logout then stops and asks the user to retry.
                if (Instance.AppDatabase != null)
                    await Instance.AppDatabase.DeleteUnreadItems();

                // Any deletion still queued stops the logout so it is not lost. For example, one
                // remaining offline message gives a count of 1, so the method returns. Remaining
                // call items block the logout only while authenticated.
                if (messageDelete?.Count() > 0 || (callDelete?.Count() > 0 && Instance.AppStates.Authenticated))
                {
                    Utilities.ToastMessage("Please try again...");
                    return;
                }

                if (AppSettings.VoIPEnabled && Instance.oAppSettingsPage.oAppSettingsPageViewModel.VoIPDefault)
                {
                    await UnregisterOnLogout();

                    // After UnregisterOnLogout, still being registered with no failure flag means
                    // the 30 second wait ran out, so the user is asked to retry.
                    if (isTwilioRegistered && !isTwilioRegUnregFailed)
                    {
                        Logger.Trace($"isTwilioRegistered : { isTwilioRegistered.ToString() } " +
                             $"isTwilioRegUnregFailed : { isTwilioRegUnregFailed.ToString()}");
                        Utilities.ToastMessage("Please try again...");
                        return;
                    }
                    else if (isTwilioRegUnregFailed)
                    {
                        // try to refresh JWT token
                        Logger.Trace($"isTwilioRegistered : { isTwilioRegistered.ToString() } " +
                            $"isTwilioRegUnregFailed : { isTwilioRegUnregFailed.ToString()}");
                        // If unregistration reported a failure, the JWT is refreshed and
                        // re-registered first and then unregistered again. The result of that
                        // second attempt is not checked before the logout goes on.
                        if(await Instance.AttemptJWTRefresh())
                        {
                            await UnregisterOnLogout();
                        }
                        else
                        {
                            Logger.Trace($"JWTRefresh Failed");
                            Utilities.ToastMessage("Please try again...");
                            return;
                        }
                    }
                }

                // The server sign-out is skipped on the quit path and when no session is
                // authenticated.
                if (!Final && AppStates.Authenticated)
                    await Instance.BravetoAPI.SignOut(AppSettings.PushSandBox);

                try
                {
                    // Developer mode and auto-login are turned off so the next launch does not
                    // sign the user back in automatically.
                    AppSettings.AppDeveloperMode = false;
                    AppSettingsPageViewModel.autoLogin = false;

                    // Any password revealed on the login page is hidden again before that page is
                    // shown after logout.
                    if (AppSettings.RememberMe && Instance.oLoginPage.loginPageViewModel.IsPasswordShow)
                    {
                        Instance.oLoginPage.loginPageViewModel.IsPasswordShow = false;
                        Instance.oLoginPage.GetPassword(false);
                    }

                    if (!Final)
                    {
                        // The steps below run only for a normal sign-out. They clear credentials,
                        // detach the listeners of the calls, home and message screens, drop the
                        // dashboard and build a new MasterDetailedPage, so the next login starts
                        // with fresh navigation.
                        ClearUserCredentials();

                        if (oLoginPage.loginPageViewModel.IsPasswordShow)
                        {
                            oLoginPage.loginPageViewModel.IsPasswordShow = false;
                            oLoginPage.GetPassword(false);
                        }

                        Instance.oCallsPage.oCallsPageViewModel.Listen(false);
                        Instance.oHomeDashBoard.Listen(false);
                        Instance.oMessagePage.oMessagePageViewModel.Listen(false);

                        oHomeDashBoard = null;

                        AppConstants.IsNotificationOpened = false;
                        oMasterDetailedPage = new MasterDetailedPage();

                        // FromSignoutPage tells the login view model that it is being shown after
                        // a sign-out.
                        oLoginPage.loginPageViewModel.FromSignoutPage = true;

                        AppSettingsPageViewModel.addVumbersToContacts = true;
                    }
                }
                catch(Exception ex)
                {
                    // A failure in this reset block is logged, and the rest of the logout still
                    // runs.
                    Logger.Error(ex);
                }

                if (Final)
                    await Task.Delay(200);

                if (CrossPushNotification.Current != null)
                {
                    // Push unregistration is done only on iOS and is queued to the main thread.
                    // The null check is repeated inside because the lambda runs later.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                if(CrossPushNotification.Current != null)
                                    CrossPushNotification.Current.UnregisterForPushNotifications();
                            }
                            catch(Exception ex)
                            {
                                Logger.Error(ex);
                            }
                        });
                        Logger.Debug("UnregisterForPushNotifications/Reset");
                    }
                }
                else
                {
                    Logger.Debug("CrossPushNotification.Current == null");
                }

                // Sending an empty token to the push endpoint runs only while still authenticated,
                // because Authenticated is not cleared until Logout runs below.
                if (BravetoAPI != null && AppStates.Authenticated)
                    await BravetoAPI.PushNotification("", AppSettings.PushType, AppSettings.PushSandBox);


                tempAuthenticated = AppStates.Authenticated;

                // The guard skips the assignment when every value is already empty. The chained
                // assignment sets all seven stored values, plus AppStates.ActivePublicNumber, to
                // String.Empty.
                if (!String.IsNullOrEmpty(AppSettings.ActivePublicNumber) ||
                    !String.IsNullOrEmpty(AppSettings.ActivePublicNumberNickName) ||
                    !String.IsNullOrEmpty(AppSettings.AccessTokenSerialized) ||
                    !String.IsNullOrEmpty(AppSettings.UserInfoSerialized) ||
                    !String.IsNullOrEmpty(AppSettings.UserPlanSerialized) ||
                    !String.IsNullOrEmpty(AppSettings.SIPRegistrationProfileSerialized) ||
                    !String.IsNullOrEmpty(AppSettings.VirtualNumbersSerialized))
                {
                    AppSettings.VirtualNumbersSerialized = AppSettings.SIPRegistrationProfileSerialized = AppSettings.UserInfoSerialized = 
                        AppSettings.UserPlanSerialized = AppSettings.AccessTokenSerialized = 
                        AppSettings.ActivePublicNumberNickName = AppSettings.ActivePublicNumber = AppStates.ActivePublicNumber = String.Empty;
                }

                // The wiped settings are saved before Logout and UnPreInitialize run.
                await AppSettings.Save();

                Instance.Logout();
                await UnPreInitialize();

                // On a normal sign-out the login page becomes the main page on the UI thread.
                // GC.Collect is then asked to reclaim the discarded dashboard and pages.
                if (!Final)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage = oLoginPage;
                    });

                    GC.Collect();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // This runs on every path, including the early returns above and any exception, so
                // the semaphore and busy dialog are always released.
                oSemaphoreSignOut?.Release();
                Utilities.HideUserDialog();
            }
        }

        public async Task<bool> ResetClient()
        {
            bool ret = false;

            // Polling timers are stopped first so no timer callback runs during the reset. The
            // result is true only once LogoutFull has been awaited. It is false if
            // ResetUnreadItems reports false (timers are then restarted and the client stays
            // signed in) or if an exception is thrown.
            try
            {
                Logger.Debug("");
                Instance.SetTimers(false, "ResetClient");
                Utilities.ShowUserDialog("Please wait.... Resetting Client..");

                // A missing database skips the unread reset and goes straight to the full logout.
                if (AppDatabase == null ||
                    await AppDatabase?.ResetUnreadItems("ResetClient"))
                {
                    await LogoutFull();
                }
                else
                {
                    Utilities.HideUserDialog();
                    Instance.SetTimers(true, "ResetClient");
                    return ret;
                }
                    

                ret = true;
            }
            catch (Exception ex)
            {
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }

            return ret;
        }

        public async Task SetupDevicePhoneNumber(bool fromAppSettings)
        {
            try
            {
                Logger.Debug("");

                // The prompt is shown when the stored number is empty, blank or shorter than 10
                // characters, or always when called from settings.
                if ((String.IsNullOrWhiteSpace(AppSettings.DevicePhoneNumber) ||
                    AppSettings.DevicePhoneNumber.Length < 10) || fromAppSettings)
                { 
                    try
                    {
                        // Outside settings, the prompt is sent to the view model of the tab whose
                        // title matches exactly "Calls", "Contacts", "Dial Pad" or "Message". Any
                        // other title shows nothing.
                        if (!fromAppSettings)
                        {
                            if (Instance.oHomeDashBoard.CurrentPage.Title == "Calls")
                            {
                                await Instance.oCallsPage.oCallsPageViewModel.DeviceNumberPage(AppSettings.DevicePhoneNumber);
                            }
                            else if (Instance.oHomeDashBoard.CurrentPage.Title == "Contacts")
                            {
                                await Instance.oContactsPage.oContactsPageViewModel.DeviceNumberPage(AppSettings.DevicePhoneNumber);
                            }
                            else if (Instance.oHomeDashBoard.CurrentPage.Title == "Dial Pad")
                            {
                                await Instance.oDialPadPage.oDialPadPageViewModel.DeviceNumberPage(AppSettings.DevicePhoneNumber);
                            }
                            else if (Instance.oHomeDashBoard.CurrentPage.Title == "Message")
                            {
                                await Instance.oMessagePage.oMessagePageViewModel.DeviceNumberPage(AppSettings.DevicePhoneNumber);
                            }
                        }
                        else
                        {
                            await Instance.oAppSettingsPage.oAppSettingsPageViewModel.DeviceNumberPage(AppSettings.DevicePhoneNumber);
                        }
                    }
                    catch(Exception ex)
                    {
                        Logger.Error(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task<string> GetDevicePhoneNumber(bool fromAppSettings, string NewPhoneNumber)
        {
            string ret = null;
            try
            {
                Logger.Debug("");

                // The field is pre-filled with NewPhoneNumber when one is given, otherwise with
                // the stored number. Input is numeric and capped at 10 characters, to match a US
                // number.
                PromptConfig p = new PromptConfig
                {
                    OkText = "OK",
                    Text = !String.IsNullOrEmpty(NewPhoneNumber) ? NewPhoneNumber : AppSettings.DevicePhoneNumber,
                    CancelText = fromAppSettings ? "Cancel" : "Skip",
                    InputType = InputType.Number,
                    Message = fromAppSettings ? "If you are in the United States please enter the 10 digit phone number of this device" :
                        "If you are in the United States please enter the 10 digit phone number of this device. Users in other locations should skip this step and Internet calling will be enabled by default.",
                    Title = "Mobile Phone Number",
                    MaxLength = 10
                };


                PromptResult prespone = await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(p, default).ConfigureAwait(true);
                // The method returns the entered text on OK. It returns null on Cancel or Skip,
                // and also when the prompt throws.
                if (prespone.Ok == true)
                {
                    ret =  prespone.Text;
                }
                else
                {
                    // Skipping outside settings makes VoIP the default, in line with the prompt
                    // text about Internet calling. Save is started without being awaited.
                    if (!fromAppSettings)
                    {
                        Instance.oAppSettingsPage.oAppSettingsPageViewModel.VoIPDefault = true;
                        AppSettings.Save();
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }

        public async Task<bool> RefreshAPIAuth()
        {
            var ret = false;

            try
            {
                Logger.Debug("");

                // Refreshed stays false when the app is uninitialized or sleeping, so those passes
                // also count as failed attempts.
                bool Refreshed = false;
                var LogInAttempts = 0;

                // The post-increment check passes for counts 0 to 4, so the body runs at most 6
                // times. With the 10 second wait after each failure, it can take about 60 seconds.
                // Success or AppStates.Terminating ends the loop early.
                do
                {
                    if (AppStates.Initialized && !AppStates.Sleeping)
                        Refreshed = await Instance.BravetoAPI.Refresh();
                    if (!Refreshed)
                        await Task.Delay(10000);
                    if (Refreshed || AppStates.Terminating) break;
                } while (LogInAttempts++ < 5);

                ret = Refreshed;
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }

        public async Task<bool> RefreshJWT()
        {
            bool Refreshed = false;
            var LogInAttempts = 0;

            try
            {
                Logger.Debug("");

                // The retry loop works like the one in RefreshAPIAuth: up to 6 attempts with 10
                // seconds after each failure, stopping on success or termination.
                do
                {
                    if (AppStates.Initialized && !AppStates.Sleeping)
                        Refreshed = await Instance.BravetoAPI.GetJWT();
                    if (!Refreshed)
                        await Task.Delay(10000);
                    if (Refreshed || AppStates.Terminating) break;
                } while (LogInAttempts++ < 5);

                if(Refreshed)
                {
                    // The stored value is the expiry timestamp that JWTService reads from the new
                    // token, not the current time.
                    BravetoAPI.UTCLastJWTRefreshTime = JWTService.GetExpiryTimestamp(Instance.BravetoAPI.twilioJWT.jwt);
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }

            return Refreshed;
        }

        private async Task<bool> AttemptRefresh()
        {
            var ret = true;

            // Elapsed is the time in milliseconds since UTCLastAPIAuthRefreshTime. If it has
            // reached the token lifetime (expires_in seconds × 1000, so 3600 gives 3,600,000 ms),
            // a Logout command is sent and the method still returns true. The method also returns
            // true when no action is needed.
            try
            {
                Logger.Debug("");
                if ((DateTime.UtcNow.Subtract(AppSettings.UTCLastAPIAuthRefreshTime)).TotalMilliseconds < (Instance.BravetoAPI.oAccessToken.expires_in * 1000))
                {
                    if ((DateTime.UtcNow.Subtract(AppSettings.UTCLastAPIAuthRefreshTime)).TotalMilliseconds < BravetoAPI.RefreshAPIAuthInterval)
                    {
                        // A refresh happens only when more than 24 hours (86,400,000 ms) have
                        // passed but the time is still below RefreshAPIAuthInterval.
                        if ((DateTime.UtcNow.Subtract(AppSettings.UTCLastAPIAuthRefreshTime)).TotalMilliseconds > (24 * 60 * 60 * 1000))
                        {
                            ret = await RefreshAPIAuth();

                            if (ret)
                                AppSettings.Save();
                        }
                    }
                    else
                    {
                        // Once the refresh interval has passed, cached account data is cleared and
                        // a new login is made with the stored temporary credentials. The settings
                        // are saved only if it succeeds.
                        if (!String.IsNullOrEmpty(AppSettings.AccessTokenSerialized) ||
                            !String.IsNullOrEmpty(AppSettings.UserInfoSerialized) ||
                            !String.IsNullOrEmpty(AppSettings.UserPlanSerialized) ||
                            !String.IsNullOrEmpty(AppSettings.SIPRegistrationProfileSerialized) ||
                            !String.IsNullOrEmpty(AppSettings.VirtualNumbersSerialized))
                        {
                            AppSettings.VirtualNumbersSerialized = AppSettings.SIPRegistrationProfileSerialized = AppSettings.UserPlanSerialized = AppSettings.UserInfoSerialized = AppSettings.AccessTokenSerialized = String.Empty;
                        }

                        ret = await BravetoAPI.Login(AppSettings.UserNameTemporal, AppSettings.PasswordTemporal);

                        if (ret)
                            AppSettings.Save();
                    }
                }
                else
                    MessagingCenter.Send(Instance.AppStates, AppStates.Commands.Logout.ToString());
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }

        public async Task<bool> AttemptJWTRefresh()
        {
            var registering = false;
            try
            {
                Logger.Trace("");

                // The work runs on a thread-pool thread. The return inside the lambda leaves only
                // the lambda, so registering stays false unless registration is confirmed.
                await Task.Run(async () =>
                {
                    if (await RefreshJWT() && Instance.BravetoAPI.twilioJWT != null)
                    {
                        // IsJWTRefreshed(true) is set for the whole re-registration and cleared
                        // once polling ends, whichever way it ends.
                        Instance.AppVoIP.oCallService.IsJWTRefreshed(true);

                        SIPRegistrationName = Instance.BravetoAPI.twilioJWT.regUserName;
                        Instance.AppVoIP.VoIPPageType = AppStates.VoIPPageType.Other;
                        Instance.AppVoIP.oCallService.Register(Instance.BravetoAPI.twilioJWT.jwt);

                        // This local variable hides the field of the same name, so the logout
                        // flags are not changed here. The loop polls continuously, with no delay,
                        // until registered or 30 seconds have passed.
                        var isTwilioRegistered = Instance.AppVoIP.oCallService.IsTwilioRegistered();
                        var timeout = TimeSpan.FromSeconds(30);
                        var stopWatch = DateTime.Now;


                        while (!isTwilioRegistered)
                        {
                            isTwilioRegistered = Instance.AppVoIP.oCallService.IsTwilioRegistered();

                            // Check if we've exceeded the timeout
                            if (DateTime.Now - stopWatch >= timeout)
                                break;
                        }

                        Logger.Trace($"isTwilioRegistered : { isTwilioRegistered.ToString()}");
                        Instance.AppVoIP.oCallService.IsJWTRefreshed(false);

                        if (!isTwilioRegistered)
                            return;
                        // True is returned, and IsVoIPRegistered is set, only when registration
                        // was seen before the timeout.
                        registering = Instance.AppVoIP.IsVoIPRegistered = true;
                    }
                }); 
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return registering;
        }

        async Task UnregisterOnLogout()
        {
            // Both flags are cleared first so LogoutFull never reads values left over from an
            // earlier attempt.
            isTwilioRegistered = false;
            isTwilioRegUnregFailed = false;

            try
            {
                await Instance.AppVoIP.RegisterVoIP(false);

                isTwilioRegistered = Instance.AppVoIP.oCallService.IsTwilioRegistered();
                isTwilioRegUnregFailed = Instance.AppVoIP.oCallService.IsTwilioRegUnregFailed();
                var timeout = TimeSpan.FromSeconds(30);
                var stopWatch = DateTime.Now;


                // Polling stops when registration clears, when a failure is reported, or after 30
                // seconds. LogoutFull reads "still registered and not failed" as a timeout.
                while (isTwilioRegistered)
                {
                    if (isTwilioRegUnregFailed)
                        break;
                    isTwilioRegistered = Instance.AppVoIP.oCallService.IsTwilioRegistered();
                    isTwilioRegUnregFailed = Instance.AppVoIP.oCallService.IsTwilioRegUnregFailed();

                    // Check if we've exceeded the timeout
                    if (DateTime.Now - stopWatch >= timeout)
                        break;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void SetTimers(bool Enabled, [CallerMemberName] string CallerName = "")
        {
            // Each enabled timer fires first after one full period and then repeats at that
            // period. For example, 60 seconds becomes 60,000 ms for both arguments.
            try
            {
                Logger.Trace($"Enabled: { Enabled.ToString() }, CallerName: { CallerName }");

                if (Enabled)
                {
                    tmrRefreshRecentActivity.Change((int)TimeSpan.FromSeconds(60).TotalMilliseconds, (int)TimeSpan.FromSeconds(60).TotalMilliseconds);
                    // The SMS timer, every 8 seconds, starts only when SMS is enabled.
                    if (AppSettings.SMSEnabled)
                    {
                        tmrRefreshSMS.Change((int)TimeSpan.FromSeconds(8).TotalMilliseconds, (int)TimeSpan.FromSeconds(8).TotalMilliseconds);
                    }
                    tmrRefreshContacts.Change(AppConstants.RefreshContactsInterval, AppConstants.RefreshContactsInterval);
                    tmrSysMaintenance.Change(AppConstants.SystemMainenanceInterval, AppConstants.SystemMainenanceInterval);
                }
                else
                {
                    // -1 is Timeout.Infinite, which stops a timer. All four are stopped, including
                    // SMS whatever its setting.
                    tmrRefreshSMS.Change(-1, -1);
                    tmrRefreshRecentActivity.Change(-1, -1);
                    tmrRefreshContacts.Change(-1,-1);
                    tmrSysMaintenance.Change(-1, -1);
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void ResetTimers()
        {
            try
            {
                Logger.Trace("");
                // Stopping before starting restarts each period from now. The SMS timer stays
                // stopped if SMS is disabled.
                SetTimers(false);
                SetTimers(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void FirstRun()
        {
            try
            {
                Logger.Debug("");
                // This only broadcasts the FirstRun state change. What happens next is up to its
                // subscribers.
                MessagingCenter.Send(Instance.AppStates, AppStates.StateChanges.FirstRun.ToString());
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public bool IsConnected()
        {
            // The result defaults to true, so a failing connectivity check reports the device as
            // connected. Only NetworkAccess.None gives false.
            bool ret = true;

            try
            {
                ret = Connectivity.NetworkAccess != NetworkAccess.None;
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }

        public async void SettingsOverrides()
        {
            try
            {
                Logger.Debug("");

                var x1 = AppSettings.RunVersion.Split('.');
                var x2 = AssemblyInfoDetail.VersionFull.Split('.');

                // The third and fourth parts are read only when needed, because the && checks stop
                // early. A version string with fewer than four parts then throws, the exception is
                // logged, and nothing is saved.
                AppStats.UpgradeRun = (!AppStats.FirstRun && (x1[0] != x2[0] || x1[1] != x2[1]));
                AppStats.UpdateRun = (!AppStats.FirstRun && !AppStats.UpgradeRun && (x1[2] != x2[2] || x1[3] != x2[3]));

                if (AppStats.UpgradeRun)
                    await AppSettings.UpgradeRunOverrides();

                if (AppStats.UpgradeRun || AppStats.UpdateRun)
                {
                    await AppSettings.UpdateRunOverrides();
                }

                // The version is recorded so the next launch compares against this one.
                AppSettings.PreviousVersion = AppSettings.RunVersion;
                AppSettings.RunVersion = AssemblyInfoDetail.VersionFull;

                await AppSettings.Save();
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task<bool> Exit()
        {
            bool ret = false;

            // Exit refuses to run offline, because the final logout needs the network. It returns
            // true only after Quit has been called.
            try
            {
                Logger.Debug("");

                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return false;
                }

                Logger.Debug("");

                // Terminating is set before the logout so any RefreshAPIAuth or RefreshJWT retry
                // loop still running stops early.
                Instance.AppStates.Terminating = true;
                await LogoutFull(true);

                // Logs are flushed with a 100 ms limit before the process quits, so recent entries
                // are written.
                NLog.LogManager.Flush(100);

                await Task.Delay(100);
                oUtils.Quit();

                ret = true;
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }

        public void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            // Only logs that the process is exiting.
            Logger.Debug("");
        }

        protected void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            try
            {
                // The process may end after an unhandled exception, so the log is flushed in
                // finally, with up to 200 ms to finish.
                Logger.Error(args?.ExceptionObject);
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                NLog.LogManager.Flush(200);
            }
        }

        void TaskScheduler_OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
        {
            try
            {
                Logger.Error(args?.Exception);
                // Marking the exception observed keeps the runtime from treating it as unhandled
                // where its policy is to escalate unobserved task exceptions.
                if (!args.Observed)
                    args.SetObserved();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                NLog.LogManager.Flush(200);
            }
        }
    }
}
