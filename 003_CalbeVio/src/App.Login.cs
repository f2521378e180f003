/*
 * Drives sign-in for the App class, along with navigation and virtual-number helpers. Login checks
 * the stored credentials and the network, waits on MainTask, runs PreInitialize and calls
 * BravetoAPI.Login. On success it copies the SIP profile, registers for push, runs
 * PostInitializeAsync, saves settings and adjusts the contacts tab; every failure path puts the
 * login page back, wrapped in a NavigationPage on iOS. BravetoContactsChanged and
 * RefreshVirtualNumbers reconcile the active public number with the list the API returns. The page
 * helpers post navigation to the main thread and log exceptions rather than rethrow them.
 */
using Newtonsoft.Json;
using Plugin.PushNotification;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Views;
using CalbeVio.Views.Menu;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;
using NLog;
using CalbeVio.Interfaces;

namespace CalbeVio
{
    public partial class App : Application
    {
        #region Methods

        /// <summary>
        /// Returns true only when the API login succeeds and every later step completes without
        /// throwing; every other outcome returns false after MainPage is switched back to the login
        /// page.
        /// </summary>
        public async Task<bool> Login()
        {
            bool ret = false;

            try
            {
                NetworkAccess val = Connectivity.NetworkAccess;
                var profiles = Connectivity.ConnectionProfiles;

                // Blank stored credentials stop the flow before any network or API work.
                if (string.IsNullOrWhiteSpace(AppSettings.UserName) || string.IsNullOrWhiteSpace(AppSettings.Password))
                {
                    Utilities.ToastMessage("Initialization error!");
                    ClearUserCredentials();
                    // iOS gets the login page inside a fresh NavigationPage, assigned to both
                    // MainPage and oLoginNavPage; other platforms show oLoginPage directly. The
                    // same choice repeats on every exit to the login page below.
                    if (Device.RuntimePlatform is "iOS")
                    {
                        MainPage = oLoginNavPage = new NavigationPage(oLoginPage);
                    }
                    else
                    {
                        MainPage = oLoginPage;
                    }
                    return ret;
                }

                // Anything other than full internet access counts as offline here, including
                // constrained or local-only access.
                if (val != NetworkAccess.Internet)
                {
                    Instance.AppAudio.Play(AppSettings.Errortone, AppAudio.SoundType.Default, false);
                    Utilities.ToastMessage("No Internet Connection. Please Connect to the Internet");
                    ClearUserCredentials();

                    if (Device.RuntimePlatform is "iOS")
                    {
                        MainPage = oLoginNavPage = new NavigationPage(oLoginPage);
                    }
                    else
                    {
                        MainPage = oLoginPage;
                    }
                    return ret;
                }

                Logger.Debug("UserName: " + AppSettings.UserName);
                // Trimmed after logging, so the debug line shows any surrounding spaces while the
                // stored name and the API call use the trimmed value.
                AppSettings.UserName = AppSettings.UserName.Trim();

                // Task.WaitAll blocks the calling thread until MainTask finishes, so the
                // master-detail page appears only after that work is done.
                Task.WaitAll(MainTask);

                MainPage = oMasterDetailedPage;

                // A saved access token selects the Loading text instead of SigningIn; every
                // failure path below hides the dialog again.
                Utilities.ShowUserDialog(string.IsNullOrEmpty(AppSettings.AccessTokenSerialized) ? AppStrings.SigningIn : AppStrings.Loading);

                // On false the flow clears credentials and returns without calling
                // UnPreInitialize; that call is made only after Authenticating has been set below.
                if (!await Instance.PreInitialize())
                {
                    Utilities.ToastMessage("Initialization error!");
                    ClearUserCredentials();
                    Utilities.HideUserDialog();

                    if (Device.RuntimePlatform is "iOS")
                    {
                        MainPage = oLoginNavPage = new NavigationPage(oLoginPage);
                    }
                    else
                    {
                        MainPage = oLoginPage;
                    }
                    return false;
                }

                // From here on the catch block knows it must undo PreInitialize via
                // UnPreInitialize; the API-failure branch clears this flag itself.
                Instance.AppStates.Authenticating = true;

                AppStats.LoginAttempts += 1;

                // Cleared before the call so that the failure toast shows only a message set
                // during this attempt.
                BravetoAPI.ApiErrorMessage = "";

                if (await Instance.BravetoAPI.Login(AppSettings.UserName, AppSettings.Password))
                {
                    if (Instance.BravetoAPI.oUser != null)
                    {
                        // Manager, owner, administrator and super-admin users get the
                        // configuration entry added, and any other user has it removed; a null
                        // oUser leaves the menu untouched.
                        if (Instance.BravetoAPI.oUser.IsManager || Instance.BravetoAPI.oUser.IsOwner || Instance.BravetoAPI.oUser.IsAdministrator || Instance.BravetoAPI.oUser.IsSuperAdmin)
                        {
                            oMasterDetailedPage.oMasterDetailedPageViewModel.AddRemoveConfiguration("Add");
                        }
                        else
                        {
                            oMasterDetailedPage.oMasterDetailedPageViewModel.AddRemoveConfiguration("Remove");
                        }
                    }

                    // The temporal copies record the credentials of the last successful login;
                    // ClearUserCredentials blanks them together with the main ones.
                    AppSettings.UserNameTemporal = AppSettings.UserName;
                    AppSettings.PasswordTemporal = AppSettings.Password;

                    // Developer mode turns on when the lowercased user name is found in
                    // AppConstants.AppDevelopers, so a login typed as "Dev" is checked as "dev".
                    AppSettings.AppDeveloperMode = AppConstants.AppDevelopers.Contains(AppSettings.UserNameTemporal.ToLower());
                    ViewModels.Settings.AppSettingsPageViewModel.autoLogin = true;

                    AppStats.LoginCount += 1;
                    AppStats.UTCLoginTime = DateTime.UtcNow;

                    // The SIP registration profile from the login call reaches the VoIP layer
                    // before MainTask is waited on again, which again blocks the thread, and
                    // before Authenticated is set.
                    Instance.AppVoIP.CopyFromSIPRegistrationProfile(Instance.BravetoAPI.oSIPRegistrationProfile);

                    Task.WaitAll(MainTask);

                    Instance.AppStates.Authenticated = true;

                    // Push registration runs only after Authenticated is true.
                    await PushNotificationImplementation();

                    // When the device region equals the dialing region, no device phone number is
                    // stored and VoIP is not the default, MainPage switches to the
                    // link-your-mobile page; the flow still goes on to PostInitializeAsync without
                    // waiting for that page.
                    if (Instance.DeviceRegion == AppSettings.DialingFromRegion && string.IsNullOrEmpty(AppSettings.DevicePhoneNumber) && !(ViewModels.Settings.AppSettingsPageViewModel.voipDefault))
                    {
                        oLinkYourMobilePage = new LinkYourMobilePage(false, true);
                        oLinkYourMobileNavigationPage = new NavigationPage(oLinkYourMobilePage);
                        MainPage = oLinkYourMobileNavigationPage;
                    }

                    await Instance.PostInitializeAsync(false);

                    // The refresh runs only when the last auth refresh is older than 86400000 ms
                    // (24 hours) but newer than RefreshAPIAuthInterval. With an interval of 48
                    // hours, a refresh 30 hours ago triggers it, while one 2 or 50 hours ago does
                    // not.
                    if (DateTime.UtcNow.Subtract(AppSettings.UTCLastAPIAuthRefreshTime).TotalMilliseconds < BravetoAPI.RefreshAPIAuthInterval)
                    {
                        if (DateTime.UtcNow.Subtract(AppSettings.UTCLastAPIAuthRefreshTime).TotalMilliseconds > 86400000)
                        {
                            // Settings are saved right after a successful refresh and again,
                            // unconditionally, below.
                            if (await Instance.RefreshAPIAuth())
                            {
                                await AppSettings.Save();
                            }
                        }
                    }

                    await AppSettings.Save();


                    // Fetches device contacts only if the feature is on, permission is Granted and
                    // no retrieval has finished or is running; the message then asks for the
                    // contact display to be redrawn.
                    if (ViewModels.Settings.AppSettingsPageViewModel.useContacts && DevicePermissions.oPermissionContacts == Plugin.Permissions.Abstractions.PermissionStatus.Granted && !DeviceContacts.Retrieved && !DeviceContacts.Retrieving)
                    {
                        await DeviceContacts.GetContactsAsync("Login");
                        MessagingCenter.Send(Instance.AppStates, AppStates.Commands.RefreshContactsDisplay.ToString());
                    }

                    // Keeps the contacts tab in step with useContacts. The tab is removed when
                    // present but disabled and inserted at index 1 when absent but enabled; only
                    // the insert sends RefreshContacts.
                    if (Instance.oHomeDashBoard.Children.Contains(Instance.oContactsNavPage))
                    {
                        if (!ViewModels.Settings.AppSettingsPageViewModel.useContacts)
                        {
                            Instance.oHomeDashBoard.Children.Remove(Instance.oContactsNavPage);
                        }
                    }
                    else
                    {
                        if (ViewModels.Settings.AppSettingsPageViewModel.useContacts)
                        {
                            Instance.oHomeDashBoard.Children.Insert(1, Instance.oContactsNavPage);
                            MessagingCenter.Send(Instance.AppStates, AppStates.Commands.RefreshContacts.ToString());
                        }
                    }

                    Logger.Debug("AppInfoDesc: " + Environment.NewLine + AppInfos.AppInfoDesc + Environment.NewLine);
                    Logger.Debug("AppSettingsDesc: " + Instance.AppSettings.AppSettingsDesc() + Environment.NewLine);

                    ret = true;
                }
                else
                {
                    // API login failed: the dialog is hidden, the API's message is shown and
                    // PreInitialize is undone. Stored credentials are kept here, unlike on the
                    // other failure paths.
                    Utilities.HideUserDialog();

                    Instance.AppAudio.Play(AppSettings.Errortone, AppAudio.SoundType.Default, false);
                    Utilities.ToastMessage(BravetoAPI.ApiErrorMessage);
                    Instance.AppStates.Authenticating = false;
                    await UnPreInitialize();
                    if (Device.RuntimePlatform is "iOS")
                    {
                        MainPage = oLoginNavPage = new NavigationPage(oLoginPage);
                    }
                    else
                    {
                        MainPage = oLoginPage;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above lands here, including after a successful API
                // login. UnPreInitialize runs only while Authenticating is still true, that is,
                // from its assignment until the API-failure branch clears it.
                Logger.Error(ex);
                Utilities.HideUserDialog();
                if (Instance.AppStates.Authenticating)
                {
                    Instance.AppStates.Authenticating = false;
                    await UnPreInitialize();
                }
                // ClearUserCredentials is async void and not awaited, so the page switch below can
                // happen before its settings save completes.
                ClearUserCredentials();
                if (Device.RuntimePlatform is "iOS")
                {
                    MainPage = oLoginNavPage = new NavigationPage(oLoginPage);
                }
                else
                {
                    MainPage = oLoginPage;
                }
            }

            return ret;
        }

        /// <summary>
        /// Being async void, this method gives callers no task to await or observe, so its
        /// exceptions are caught and logged here. With RememberMe set, nothing is cleared.
        /// </summary>
        public async void ClearUserCredentials()
        {
            try
            {
                if (!AppSettings.RememberMe)
                {
                    // The chained assignment runs right to left: it clears the stored value, then
                    // the temporal copy, then the login form field.
                    oLoginPage.loginPageViewModel.Username.Value = AppSettings.UserNameTemporal = AppSettings.UserName = string.Empty;
                    oLoginPage.loginPageViewModel.Password.Value = AppSettings.PasswordTemporal = AppSettings.Password = string.Empty;
                    // The cached serialized login data is blanked only when at least one entry is
                    // non-empty; Save runs in either case once RememberMe is off.
                    if (!string.IsNullOrEmpty(AppSettings.AccessTokenSerialized) ||
                        !string.IsNullOrEmpty(AppSettings.UserInfoSerialized) ||
                        !string.IsNullOrEmpty(AppSettings.UserPlanSerialized) ||
                        !string.IsNullOrEmpty(AppSettings.SIPRegistrationProfileSerialized) ||
                        !string.IsNullOrEmpty(AppSettings.VirtualNumbersSerialized))
                    {
                        AppSettings.AccessTokenSerialized =
                        AppSettings.UserInfoSerialized =
                        AppSettings.UserPlanSerialized =
                        AppSettings.SIPRegistrationProfileSerialized =
                        AppSettings.VirtualNumbersSerialized = string.Empty;
                    }

                    await AppSettings.Save();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Registers the device for push through CrossPushNotification and reports the resulting
        /// token to BravetoAPI with the configured push type and sandbox flag; errors are logged,
        /// not rethrown.
        /// </summary>
        public async Task PushNotificationImplementation()
        {
            try
            {
                if (CrossPushNotification.Current != null)
                {
                    CrossPushNotification.Current.RegisterForPushNotifications();
                    Logger.Debug("RegisterForPushNotifications");
                    // The token is read right after RegisterForPushNotifications, so it is
                    // whatever the plugin holds at that moment; an empty one is logged and then
                    // still sent as an empty string.
                    if (string.IsNullOrEmpty(CrossPushNotification.Current?.Token))
                    {
                        Logger.Debug("Empty CrossPushNotification.Current.Token");
                    }
                    // A null token becomes an empty string, and a token containing "bytes=" is
                    // replaced by AppConstants.DeviceTokenValue before sending.
                    await Instance?.BravetoAPI.PushNotification((CrossPushNotification.Current.Token ?? string.Empty).Contains("bytes=") ? AppConstants.DeviceTokenValue : CrossPushNotification.Current.Token ?? string.Empty, AppSettings.PushType, AppSettings.PushSandBox);
                }
                else
                {
                    Logger.Debug("CrossPushNotification.Current == null");
                    // Without a push plugin instance the server is still called, with an empty
                    // token.
                    await Instance?.BravetoAPI.PushNotification(string.Empty, AppSettings.PushType, AppSettings.PushSandBox);
                }
                if (Device.RuntimePlatform is "iOS")
                {
                    // Only iOS runs the notification-permission check, and only after the token
                    // has been sent.
                    Instance?.oUtils.CheckNotificationPermissions();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Refetches the virtual numbers and, if they differ from the cached serialized copy,
        /// updates the active public number and contacts and then saves settings. Nothing is done
        /// when App or its API is missing, or when the old or new list is null.
        /// </summary>
        private async Task BravetoContactsChanged()
        {
            try
            {
                if (Instance == null || Instance.BravetoAPI == null)
                {
                    return;
                }
                // Both the old serialized string and the old array are captured before
                // GetVirtualNumbers replaces oVirtualNumbers.
                string oTempVirtualNumbersList = AppSettings.VirtualNumbersSerialized;

                BravetoAPI.VirtualNumber[] oTempVirtualNumberOld = Instance.BravetoAPI.oVirtualNumbers;

                await Instance.BravetoAPI.GetVirtualNumbers();

                if (Instance.BravetoAPI.oVirtualNumbers == null || oTempVirtualNumberOld == null)
                {
                    return;
                }

                BravetoAPI.VirtualNumber[] oTemp = Instance.BravetoAPI.oVirtualNumbers;

                var oTemp2 = JsonConvert.SerializeObject(Instance.BravetoAPI.oVirtualNumbers);

                // Change detection compares text: the stored string against the new array
                // serialized now, so any difference in the serialized form counts as a change.
                if (oTempVirtualNumbersList != oTemp2)
                {
                    // A changed count rebuilds contacts only when using contacts and adding
                    // numbers to contacts are both enabled; in that case the active number is not
                    // revisited.
                    if (oTempVirtualNumberOld.Count() != oTemp.Count())
                    {
                        if (ViewModels.Settings.AppSettingsPageViewModel.useContacts && ViewModels.Settings.AppSettingsPageViewModel.addVumbersToContacts)
                        {
                            AppStates.RefreshContact = true;
                            await Instance.SetupContacts();
                        }
                    }
                    else
                    {
                        bool bHidden = false;
                        bool bNickChanged = false;

                        // The nested loops act only when i == j, so entries are compared by
                        // position. Old [A, B] against new [B, A] differs in number at both
                        // positions and sets bHidden; a renamed entry in place sets only
                        // bNickChanged.
                        for (int i = 0; i < oTemp.Count(); i++)
                        {
                            for (int j = 0; j < oTempVirtualNumberOld.Count(); j++)
                            {
                                if (i == j)
                                {
                                    if (oTempVirtualNumberOld[j].NickName != oTemp[i].NickName)
                                    {
                                        bNickChanged = true;
                                    }

                                    if (oTempVirtualNumberOld[j].number != oTemp[i].number)
                                    {
                                        AppStates.RefreshContact = true;
                                        bHidden = true;
                                    }
                                }
                            }
                        }
                        if (bHidden || bNickChanged)
                        {
                            // When the active number is the literal "All Vumbers", this block is
                            // skipped and only contacts may be rebuilt.
                            if (AppSettings.ActivePublicNumber != "All Vumbers")
                            {
                                // If the active number is gone from the new list, the first entry
                                // becomes active (an empty list throws here and the catch logs
                                // it). Otherwise only its nickname is refreshed, falling back to
                                // the number when the nickname is empty; AppStates and AppSettings
                                // receive the same values.
                                if (!Instance.BravetoAPI.oVirtualNumbers.Any(v => v.number.Equals(AppSettings.ActivePublicNumber)))
                                {
                                    Instance.AppStates.ActivePublicNumber = AppSettings.ActivePublicNumber = Instance.BravetoAPI.oVirtualNumbers[0]?.number;
                                    Instance.AppStates.ActivePublicNumberNickName = AppSettings.ActivePublicNumberNickName = Instance.BravetoAPI.oVirtualNumbers[0]?.NickName;
                                }
                                else
                                {
                                    var vn = Instance.BravetoAPI.oVirtualNumbers.FirstOrDefault(i => i.number == AppSettings.ActivePublicNumber);
                                    var nf = !string.IsNullOrEmpty(vn.NickName) ? vn.NickName : vn.number;
                                    Instance.AppStates.ActivePublicNumberNickName = AppSettings.ActivePublicNumberNickName = nf;
                                }
                                // The toolbar shows ActivePublicNumberFriendly from AppStates, set
                                // just above.
                                Instance.oHomeDashBoard.ohomeDashBoardViewModel.ToolBarTxt = Instance.AppStates.ActivePublicNumberFriendly;
                            }

                            if (ViewModels.Settings.AppSettingsPageViewModel.useContacts && ViewModels.Settings.AppSettingsPageViewModel.addVumbersToContacts)
                            {
                                await Instance.SetupContacts();
                            }
                        }
                    }
                    // Saved whenever the serialized lists differed, whether or not a branch above
                    // changed a setting.
                    await AppSettings.Save();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Brings the user to the messages tab: the dashboard becomes the detail page and popups
        /// are closed. Unless the messages or chat page is already current, the tab's navigation
        /// stack is reset and the tab switch is posted to the main thread. Nothing happens if any
        /// of the three pages is null.
        /// </summary>
        public void ShowMessageThread()
        {
            try
            {
                Logger.Debug("");
                if (Instance.oMasterDetailedPage != null && oHomeDashBoard != null && oMessageNavPage != null)
                {
                    if (Instance.oMasterDetailedPage.Detail != Instance.oHomeDashBoard)
                    {
                        Instance.oMasterDetailedPage.Detail = Instance.oHomeDashBoard;
                    }

                    CloseAllPopup();

                    if (oHomeDashBoard.CurrentPage != oMessageNavPage && oHomeDashBoard.CurrentPage != oChatPage)
                    {
                        oHomeDashBoard.ResetNavigationStack();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                oHomeDashBoard.CurrentPage = oMessageNavPage;
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void CloseAllPopup()
        {
            try
            {
                Logger.Debug("");
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any())
                {
                    // PopAllAsync is started without being awaited, so the method returns before
                    // the popups are closed, and a later failure of that task is not caught here.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Only writes an empty debug entry; it navigates nowhere.
        /// </summary>
        public void ShowRecent()
        {
            try
            {
                Logger.Debug("");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Constructs and discards one instance of each of fourteen System.Globalization calendar
        /// types; nothing is kept, and if one constructor throws, the remaining ones are skipped.
        /// </summary>
        private void ReferenceCalendars()
        {
            try
            {
                Logger.Debug("");
                _ = new System.Globalization.ChineseLunisolarCalendar();
                _ = new System.Globalization.GregorianCalendar();
                _ = new System.Globalization.HijriCalendar();
                _ = new System.Globalization.HebrewCalendar();
                _ = new System.Globalization.JapaneseCalendar();
                _ = new System.Globalization.JapaneseLunisolarCalendar();
                _ = new System.Globalization.JulianCalendar();
                _ = new System.Globalization.KoreanCalendar();
                _ = new System.Globalization.KoreanLunisolarCalendar();
                _ = new System.Globalization.PersianCalendar();
                _ = new System.Globalization.TaiwanCalendar();
                _ = new System.Globalization.TaiwanLunisolarCalendar();
                _ = new System.Globalization.ThaiBuddhistCalendar();
                _ = new System.Globalization.UmAlQuraCalendar();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// For each of the dial pad, calls, message and contacts pages whose navigation stack holds
        /// oCallInstructionsPage, posts a PopAsync to the main thread; PopAsync removes whichever
        /// page is on top of that stack. The result stays false on every path.
        /// </summary>
        public bool PopCallInstructionPage()
        {
            bool ret = false;
            try
            {
                Logger.Trace("");
                if (oDialPadPage.Navigation.NavigationStack.Contains(oCallInstructionsPage))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            oDialPadPage.Navigation.PopAsync(AppSettings.Animations);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    });
                }

                if (oCallsPage.Navigation.NavigationStack.Contains(oCallInstructionsPage))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            oCallsPage.Navigation.PopAsync(AppSettings.Animations);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    });
                }

                if (oMessagePage.Navigation.NavigationStack.Contains(oCallInstructionsPage))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            oMessagePage.Navigation.PopAsync(AppSettings.Animations);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    });
                }

                if (oContactsPage.Navigation.NavigationStack.Contains(oCallInstructionsPage))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            oContactsPage.Navigation.PopAsync(AppSettings.Animations);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }

        /// <summary>
        /// Posts a push of oCallInstructionsPage onto the current dashboard tab; the push itself
        /// happens later on the main thread, and the returned value is always false.
        /// </summary>
        public bool PushCallInstructionPage()
        {
            bool ret = false;
            try
            {
                Logger.Trace("");
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // CurrentPage is read when the posted action runs, not when it was queued.
                        oHomeDashBoard.CurrentPage.Navigation.PushAsync(oCallInstructionsPage, AppSettings.Animations);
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

            return ret;
        }

        /// <summary>
        /// With QueryAPI true, refetches both virtual-number lists and switches to the first entry
        /// if the active number is no longer among them. Otherwise it fills an empty stored active
        /// number from the first entry and copies the stored values into AppStates. Returns true
        /// unless an exception is caught.
        /// </summary>
        public async Task<bool> RefreshVirtualNumbers(bool QueryAPI = false)
        {
            bool ret = false;
            try
            {
                Logger.Trace("");
                if (QueryAPI)
                {
                    await Instance.BravetoAPI.GetVirtualNumbers();
                    await Instance.BravetoAPI.GetVirtualNumbersWithDetails();

                    if (Instance.BravetoAPI.oVirtualNumbers.FirstOrDefault(x => x.number == AppStates?.ActivePublicNumber) == null)
                    {
                        // An empty list makes index 0 throw; the catch logs it and the method
                        // returns false.
                        AppStates.ActivePublicNumber = BravetoAPI?.oVirtualNumbers[0]?.number;
                        AppStates.ActivePublicNumberNickName = BravetoAPI?.oVirtualNumbers[0]?.NickName;
                        oHomeDashBoard.SetActivePublicNumberDisplay();
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(AppSettings.ActivePublicNumber))
                    {
                        AppSettings.ActivePublicNumber = BravetoAPI?.oVirtualNumbers[0]?.number;
                        AppSettings.ActivePublicNumberNickName = BravetoAPI?.oVirtualNumbers[0]?.NickName;
                        // Save is not awaited, so AppStates is updated below before the save has
                        // finished.
                        AppSettings.Save();
                    }
                    AppStates.ActivePublicNumber = AppSettings.ActivePublicNumber;
                    AppStates.ActivePublicNumberNickName = AppSettings.ActivePublicNumberNickName;
                    oHomeDashBoard.SetActivePublicNumberDisplay();
                }

                ret = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }
        #endregion
    }
}
