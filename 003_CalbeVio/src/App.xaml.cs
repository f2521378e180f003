/*
 * Acts as the application object: it builds the shared helpers, timers and cached pages, decides
 * at start whether to sign in automatically or show the login page, and reacts to sleep, resume
 * and connectivity changes. The constructor runs OneTimeInitialize, which wires global error and
 * push-notification handlers, creates settings, audio and network helpers, creates five stopped
 * timers and launches three background tasks. PreInitialize must run after it and creates the
 * database, VoIP, telephony and API helpers. State is shared through the static Instance, the
 * AppStates flags (Starting, Sleeping, Authenticated, Terminating, RefreshContact) and the
 * AppStats UTC timestamps. OnSleep and OnResume compare those timestamps to decide how much work a
 * resume needs.
 */
using Acr.UserDialogs;
using Plugin.FirebaseCrashlytics;
using Plugin.PushNotification;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.Views;
using CalbeVio.Views.AddBraveto;
using CalbeVio.Views.Configuration;
using CalbeVio.Views.Menu;
using CalbeVio.Views.Settings;
using CalbeVio.Views.TextMessage;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio
{
    public partial class App : Application
    {
        public CrossPushNotificationListener oCrossPushNotificationListener = new CrossPushNotificationListener();

        #region Booleans
        public static bool IsUserLoggedIn { get; set; } = false;
        #endregion

        #region String
        /// <summary>
        /// DeviceRegion stays unset until TertiaryTask has read the user's country code from the
        /// platform utilities.
        /// </summary>
        public string SIPRegistrationName;
        public string DeviceRegion;
        #endregion

        #region Public Helpers
        /// <summary>
        /// AppStates, AppSettings, AppAudio and AppNetwork are created in OneTimeInitialize. The
        /// other helpers in this region are only created in PreInitialize, so they are null until
        /// that method runs.
        /// </summary>
        public AppStates AppStates;
        /// <summary>
        /// Created in PreInitialize and then awaited through Init before anything else in that
        /// method continues.
        /// </summary>
        public AppDatabase AppDatabase;
        public AppSettings AppSettings;
        public AppVoIP AppVoIP;
        public AppTDM AppTDM;
        public AppTelephony AppTelephony;
        public AppAudio AppAudio;
        public AppNetwork AppNetwork;
        /// <summary>
        /// May still be null when the setup methods run, which is why SetupContacts and
        /// SetupDirectory reach it through the null-conditional operator.
        /// </summary>
        public BravetoAPI BravetoAPI;
        #endregion

        #region Public Interfaces
        /// <summary>
        /// Platform implementations resolved through DependencyService in OneTimeInitialize;
        /// SetupContacts and SetupDirectory check the contact and directory helpers for null before
        /// using them.
        /// </summary>
        public IUtils oUtils;
        public IFileHelper oFileHelper;
        public IContactHelper oContactHelper;
        public IDirectoryExtension oDirectoryExtension;
        public IAudio oAudio;
        #endregion

        #region Public Timer
        /// <summary>
        /// Each timer is created with Timeout.Infinite as both due time and period, so none fires
        /// until it is started elsewhere through SetTimers; callbacks run on thread-pool threads,
        /// not the UI thread.
        /// </summary>
        public System.Threading.Timer tmrRefreshRecentActivity;
        public System.Threading.Timer tmrRefreshSMS;
        public System.Threading.Timer tmrRefreshContacts;
        /// <summary>
        /// Its callback pops the call-instructions page; OnResume disables it and pops the page
        /// directly instead.
        /// </summary>
        public System.Threading.Timer tmrCallInstructions;
        /// <summary>
        /// Its callback skips maintenance while AppStates.Sleeping is set, so a tick that lands in
        /// the background does nothing.
        /// </summary>
        public System.Threading.Timer tmrSysMaintenance;
        #endregion

        #region Public Tasks
        /// <summary>
        /// Started by Task.Run in OneTimeInitialize and never awaited there, so code that needs the
        /// pages they build can await these tasks.
        /// </summary>
        public Task MainTask;
        public Task SecondaryTask;
        public Task TertiaryTask;
        public Task<bool> LoginTask;
        public Task<bool> RegisterTask;
        public Task<bool> UnRegisterTask;
        #endregion

        #region  Public Pages

        /// <summary>
        /// Several of these pages are built on a thread-pool thread inside SecondaryTask, and
        /// oLoginPage is built in OnStart; a page stays null if its task fails before reaching it.
        /// </summary>
        public LoginPage oLoginPage;
        public MasterDetailedPage oMasterDetailedPage;
        public HomeDashBoard oHomeDashBoard;
        public LinkYourMobilePage oLinkYourMobilePage;
        public CallsPage oCallsPage;
        public CallsHistory oCallsHistoryPage;
        public CalbeVio.Views.ContactsPage oContactsPage;
        public ContactsDetailPage oContactsDetailPage;
        public DialPadPage oDialPadPage;
        public MessagePage oMessagePage;
        public ChatPage oChatPage;
        public ContactsChoosePage oContactsChoosePage;
        public NewMessagePage oNewMessagePage;
        public CallInProgressPage oCallInProgressPage;
        public IncomingCallPage oIncomingCallPage;
        public CallInstructionsPage oCallInstructionsPage;
        public ContactAddPage oContactAddPage;
        public SettingsPage oSettingsPage;
        public AppSettingsPage oAppSettingsPage;
        public VOIPSettings oVOIPSettingsPage;
        public SoundSettings oSoundsSettingsPage;
        public TestSettingsPage oTestSettingsPage;
        public MyNumbersPage oMyNumbersPage;
        public BlockedCallersListPage oBlockedCallersListPage;
        public DeveloperSettingsPage oDeveloperSettingsPage;
        public WebViewPage oWebViewPage;
        public AllVumbersMasterDetailedPage oAllVumbersMasterDetailedPage;
        public ConfigurePage oConfigurePage;
        public ConfigureSettingsPage oConfigureSettingsPage;
        public VoiceMailPage oVoiceMailPage;
        public BusinessHoursPage oBusinessHoursPage;
        public CallForwardingPage oCallForwardingPage;
        public CallRecordingPage oCallRecordingPage;
        public CallNotificationPage oCallNotificationPage;
        public FaxReceiptPage oFaxReceiptPage;
        public TextMessagingPage oTextMessagingPage;
        public ConfirmationPage oConfirmationPage;
        public SearchNumberPage oSearchNumberPage;

        #endregion

        #region  Navigaiton Pages
        /// <summary>
        /// oLoginNavPage is only assigned on iOS, where the login page is wrapped in a
        /// NavigationPage.
        /// </summary>
        public NavigationPage oCallsNavPage;
        public NavigationPage oContactsNavPage;
        public NavigationPage oDialPadNavPage;
        public NavigationPage oMessageNavPage;
        public NavigationPage oChatNavPage;
        public NavigationPage oLoginNavPage;
        public NavigationPage oLinkYourMobileNavigationPage;

        #endregion

        #region Private Integers
        private bool isTwilioRegistered;
        private bool isTwilioRegUnregFailed;
        /// <summary>
        /// Base for AddTestContacts: with Count 3 the numbers are 5186810000, 5186810001 and
        /// 5186810002.
        /// </summary>
        private long PhoneNumTestBase = 5186810000L;
        #endregion

        #region Private Increments
        /// <summary>
        /// Created with one free slot out of a maximum of one, so at most one caller can hold it at
        /// a time.
        /// </summary>
        private SemaphoreSlim oSemaphoreSignOut = new SemaphoreSlim(1, 1);
        #endregion

        /// <summary>
        /// Assigned in the constructor before OneTimeInitialize, because timer callbacks and the
        /// MessagingCenter subscription made there refer to Instance.
        /// </summary>
        public static App Instance;
        private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();

        #region Public Doubles
        /// <summary>
        /// Both values are assigned outside this file and are read by the percentage helpers below.
        /// </summary>
        public static double ScreenWidth { get; set; }
        public static double ScreenHeight { get; set; }
        #endregion

        #region Initialize

        /// <summary>
        /// Crash reporting is enabled first so that failures later in start-up are captured. Every
        /// step sits in one try block, so an exception, for example from InitializeComponent, logs
        /// and skips the remaining steps, but the App object is still constructed.
        /// </summary>
        public App()
        {
            try
            {
                #region Catch unhandled exceptions
                CrossFirebaseCrashlytics.Current.HandleUncaughtException(true);
                #endregion

                InitializeComponent();

                Instance = this;

                OneTimeInitialize();

                ResourceStyles();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>
        /// Returns value percent of the screen width: with ScreenWidth 400 and value 25 the result
        /// is 400 * 25 / 100 = 100. It returns 0 while the width has not been set.
        /// </summary>
        public static double PercentageWithScreen(double value)
        {
            return ScreenWidth * value / 100;
        }

        /// <summary>
        /// Same as PercentageWithScreen but for height: with ScreenHeight 800 and value 10 the
        /// result is 80.
        /// </summary>
        public static double PercentageWithScreenHeight(double value)
        {
            return ScreenHeight * value / 100;
        }

        /// <summary>
        /// Runs the start-up steps in a fixed order. Logging settings come before any logger use,
        /// and AppSettings is created before the NLog context reads its InstallationId. The timers
        /// are only created, not started, and the three tasks are started without being awaited, so
        /// the method returns while pages are still being built.
        /// </summary>
        public bool OneTimeInitialize()
        {
            bool ret = false;

            try
            {
                #region Logging
                // Makes NLog swallow its own logging and configuration errors, so a broken log
                // target cannot throw into application code.
                NLog.LogManager.ThrowExceptions = false;
                NLog.LogManager.ThrowConfigExceptions = false;
                #endregion

                #region Configure Events
                // Process-wide handlers for exceptions no catch block handled, process exit, and
                // faulted tasks nobody observed.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
                TaskScheduler.UnobservedTaskException += TaskScheduler_OnUnobservedTaskException;
                #endregion

                #region Get Interface Objects
                oUtils = DependencyService.Get<IUtils>();
                oFileHelper = DependencyService.Get<IFileHelper>();
                oDirectoryExtension = DependencyService.Get<IDirectoryExtension>();
                oContactHelper = DependencyService.Get<IContactHelper>();
                oAudio = DependencyService.Get<IAudio>();
                #endregion

                #region States
                AppStates = new AppStates();

                // Starting marks the phase before PreInitialize, which later sets Initializing.
                AppStates.Starting = true;
                #endregion

                AppSettings = new AppSettings();
                AppAudio = new AppAudio();
                AppNetwork = new AppNetwork();

                #region Logging
                // Log targets are configured before the installation id is put into the global
                // diagnostics context, so layouts can stamp every entry with that id.
                AppLogging.ConfigureNLogTargets();
                NLog.GlobalDiagnosticsContext.Set("installationid", AppSettings.InstallationId);
                Logger.Debug("");
                #endregion

                #region Version Tracking
                // Records the current version and build in Xamarin.Essentials so first-launch and
                // version history queries work; it is meant to run once per launch.
                VersionTracking.Track();
                #endregion

                SettingsOverrides();

                #region Reset Badge Count
                // The badge call is posted to the UI thread and runs after this method has moved
                // on, so it needs its own try/catch; the outer one no longer covers it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        oUtils.SetBadgeCount(0);
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(exception);
                    }
                });
                #endregion

                #region Startup Logs
                Logger.Debug("AppInfoDesc: " + Environment.NewLine + AppInfos.AppInfoDesc + Environment.NewLine);
                Logger.Debug("AppSettingsDesc: " + Environment.NewLine + AppSettings.AppSettingsDesc() + Environment.NewLine);
                #endregion

                #region Timers
                // Each refresh timer only broadcasts a MessagingCenter command named after an
                // AppStates.Commands value, with AppStates as sender; the actual refresh is done
                // by whichever page subscribed to that name.
                tmrRefreshRecentActivity = new System.Threading.Timer(new TimerCallback((x) =>
                {
                    MessagingCenter.Send<AppStates>(Instance.AppStates, AppStates.Commands.RefreshRecentActivity.ToString());
                }), null, Timeout.Infinite, Timeout.Infinite);

                tmrRefreshSMS = new System.Threading.Timer(new TimerCallback((x) =>
                {
                    MessagingCenter.Send<AppStates>(Instance.AppStates, AppStates.Commands.CheckNewTexts.ToString());
                }), null, Timeout.Infinite, Timeout.Infinite);

                tmrRefreshContacts = new System.Threading.Timer(new TimerCallback((x) =>
                {
                    MessagingCenter.Send<AppStates>(Instance.AppStates, AppStates.Commands.RefreshContacts.ToString());
                }), null, Timeout.Infinite, Timeout.Infinite);

                tmrCallInstructions = new System.Threading.Timer(new TimerCallback((x) =>
                {
                    PopCallInstructionPage();
                }), null, Timeout.Infinite, Timeout.Infinite);

                // The async lambda becomes an async void callback. SystemMaintenance catches its
                // own exceptions, so nothing escapes onto the timer thread.
                tmrSysMaintenance = new System.Threading.Timer(new TimerCallback(async (x) =>
                {
                    if (!AppStates.Sleeping)
                    {
                        await SystemMaintenance(true);
                    }
                }), null, Timeout.Infinite, Timeout.Infinite);
                #endregion

                #region Setup Notification Ssubscription
                // The static flag keeps the handlers from being attached twice if another App
                // instance runs this method, which would otherwise deliver each notification event
                // twice.
                if (!AppConstants.IsPushNotificationEventSubscribed)
                {
                    CrossPushNotification.Current.OnNotificationReceived += CrossPushNotificationListener.OnNotificationReceived;
                    CrossPushNotification.Current.OnNotificationOpened += CrossPushNotificationListener.OnNotificationOpened;
                    CrossPushNotification.Current.OnNotificationDeleted += CrossPushNotificationListener.OnNotificationDeleted;
                    CrossPushNotification.Current.OnTokenRefresh += CrossPushNotificationListener.OnTokenRefresh;
                    CrossPushNotification.Current.OnNotificationError += CrossPushNotificationListener.OnNotificationError;
                    AppConstants.IsPushNotificationEventSubscribed = true;
                }
                #endregion

                #region Background Task 1
                // Builds the master-detail page off the UI thread and seeds VoIP reachability from
                // the current connection state.
                MainTask = Task.Run(() =>
                {
                    try
                    {
                        oMasterDetailedPage = new MasterDetailedPage();
                        AppVoIP.IsVoIPReachable = IsConnected();
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(exception);
                    }
                    return;
                });
                #endregion

                // Stores the device token sent under DeviceTokenKey. OnSleep sends this stored
                // value to the API when the plugin's own token text contains "bytes=".
                MessagingCenter.Subscribe<string>(Instance, AppConstants.DeviceTokenKey, (token) =>
                {
                    AppConstants.DeviceTokenValue = token;
                });

                #region Background Task 2
                // Builds the remaining cached pages in order; an exception stops the sequence, so
                // every page after the failing one stays null.
                SecondaryTask = Task.Run(() =>
                {
                    try
                    {
                        ReferenceCalendars();

                        oIncomingCallPage = new IncomingCallPage();
                        oCallInProgressPage = new CallInProgressPage();
                        oCallsHistoryPage = new CallsHistory();
                        oCallInstructionsPage = new CallInstructionsPage();
                        oTestSettingsPage = new TestSettingsPage();
                        oDeveloperSettingsPage = new DeveloperSettingsPage();
                        oSettingsPage = new SettingsPage();
                        oAppSettingsPage = new AppSettingsPage();
                        oVOIPSettingsPage = new VOIPSettings();
                        oSoundsSettingsPage = new SoundSettings();
                        oMyNumbersPage = new MyNumbersPage();
                        oAllVumbersMasterDetailedPage = new AllVumbersMasterDetailedPage(true);
                        oWebViewPage = new WebViewPage();
                        oNewMessagePage = new NewMessagePage(null, null, null, null);
                        oChatPage = new ChatPage();

                        #region Prime Phone Formatting
                        // Parses a fixed number once, off the UI thread, with the configured
                        // dialing region as default, so the phone parser does its first-use work
                        // before a real number has to be formatted.
                        PhoneNumbersFormat.oPhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse("8005551212", AppSettings.DialingFromRegion);
                        #endregion
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(exception);
                    }
                    return;
                });
                #endregion

                #region Background Task 3
                // The async lambda makes Task.Run return a task that only completes after the
                // resolver primer and the audio URL setup have both finished.
                TertiaryTask = Task.Run(async () =>
                {
                    try
                    {
                        DeviceRegion = oUtils.GetUserCountryCode();

                        await AppNetwork.ResolverPrimer();

                        await Instance.AppAudio.InitURL();
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(exception);
                    }
                });
                #endregion
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }

            return ret;
        }

        /// <summary>
        /// Creates the helpers that are still missing and initializes the database. It returns true
        /// only if every step finished, including FirstRun when it applies; any exception is
        /// logged, leaves it false, and can leave later helpers null.
        /// </summary>
        public async Task<bool> PreInitialize()
        {
            bool ret = false;

            try
            {
                Logger.Debug("");

                AppStates.Initializing = true;

                AppVoIP = new AppVoIP();

                AppTDM = new AppTDM();

                AppTelephony = new AppTelephony();

                BravetoAPI = new BravetoAPI();

                AppDatabase = new AppDatabase();

                await AppDatabase.Init();

                // Runs after the database is ready, so the platform utilities receive a fully set
                // up App.
                oUtils.SetApp(this);

                // First-run setup needs both flags: a first run on which a first login has also
                // not happened yet.
                if (AppStats.FirstLogin && AppStats.FirstRun)
                {
                    FirstRun();
                }

                ret = true;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }

            return ret;
        }

        /// <summary>
        /// Declared async void, so everything is wrapped in catch blocks. A Terminating state shows
        /// the login page signed out; otherwise auto-login decides. If that fails, the catch still
        /// shows the login page. The finally block always asks for permissions and registers for
        /// push, whichever path ran.
        /// </summary>
        protected override async void OnStart()
        {
            try
            {
                Logger.Debug("");

                base.OnStart();

                // Attached each time OnStart runs; OnConnectivityChanged then tracks reachability.
                Connectivity.ConnectivityChanged += OnConnectivityChanged;

                if (!Instance.AppStates.Terminating)
                {
                    // The login page must exist before AutoLogin, whose fallback branch shows
                    // oLoginPage.
                    oLoginPage = new LoginPage();

                    AutoLogin();
                }
                else
                {
                    //This actually sets the app to the login page in a logged out state, when it restarts. This is just for if the app terminated itself when the last line of defense kicked in, which is not automatic, but rather programed in.
                    ClearUserCredentials();

                    AppConstants.DeviceBackPressed = false;

                    oLoginPage = new LoginPage();

                    // On iOS the login page is wrapped in a NavigationPage and kept in
                    // oLoginNavPage; on other platforms it is set directly as MainPage.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        MainPage = oLoginNavPage = new NavigationPage(oLoginPage);
                    }
                    else
                    {
                        MainPage = oLoginPage;
                    }

                    if (!Utilities.NetworkConnected())
                    {
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    }
                }

                // This timestamp and the Started flag are only set when the main path does not
                // throw.
                AppStats.UTCStartTime = DateTime.UtcNow;

                AppStates.Started = true;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);

                oLoginPage = new LoginPage();

                if (Device.RuntimePlatform == "iOS")
                {
                    MainPage = oLoginNavPage = new NavigationPage(oLoginPage);
                }
                else
                {
                    MainPage = oLoginPage;
                }
            }
            finally
            {
                try
                {
                    #region Device Permissions
                    await DevicePermissions.GetPermissions();

                    // Microphone and contacts permissions are only queried when their cached
                    // status from GetPermissions is anything but Granted.
                    if (DevicePermissions.oPermissionMicrophone != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DevicePermissions.QueryPermissions(AppStates.PermissionType.Microphone, false);
                    }

                    if (DevicePermissions.oPermissionContacts != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DevicePermissions.QueryPermissions(AppStates.PermissionType.Contacts, false);
                    }
                    #endregion

                    #region Setup Push Notification
                    // The token itself comes back later through the OnTokenRefresh handler wired
                    // in OneTimeInitialize.
                    if (CrossPushNotification.Current != null)
                    {
                        CrossPushNotification.Current.RegisterForPushNotifications();
                        Logger.Debug("RegisterForPushNotifications");
                    }
                    else
                    {
                        Logger.Debug("CrossPushNotification.Current == null");
                    }

                    if (Device.RuntimePlatform == "Android")
                    {
                        // The notification permission check is only made on Android.
                        Instance?.oUtils.CheckNotificationPermissions();
                    }
                    #endregion
                }
                catch (Exception exception)
                {
                    Logger.Error(exception);
                }
            }
        }

        /// <summary>
        /// Re-runs the auto-login decision. The catch here also covers the credential copy at the
        /// top of AutoLogin, which sits outside that method's own try block.
        /// </summary>
        public void Appeared()
        {
            try
            {
                AutoLogin();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Records the sleep time, stops the timers and marks the app as sleeping, so timer
        /// callbacks and resume logic see the state. When signed in, it also syncs contacts in the
        /// background and sends the current push token to the API before flushing logs.
        /// </summary>
        protected override void OnSleep()
        {
            try
            {
                Logger.Debug("");

                AppStats.UTCSleepTime = DateTime.UtcNow;

                SetTimers(false, "OnSleep");

                AppStates.Sleeping = true;

                AppStates.RefreshContact = false;

                // Formats the awake span as days.hours:minutes:seconds.milliseconds, for example 1
                // h 2 min 3.5 s as "00.01:02:03.500".
                Logger.Debug("Active for: " + (AppStats.UTCSleepTime - AppStats.UTCResumeTime).ToString(@"dd\.hh\:mm\:ss\.fff"));

                if (AppStates.Authenticated)
                {
                    // Fire-and-forget: sleep handling does not wait for the contact sync to
                    // finish.
                    Task.Run(async () =>
                    {
                        try
                        {
                            await BravetoContactsChanged();
                        }
                        catch (Exception exception)
                        {
                            Logger.Error(exception);
                        }
                    });

                    if (CrossPushNotification.Current != null)
                    {
                        if (!string.IsNullOrWhiteSpace(CrossPushNotification.Current?.Token))
                        {
                            // When the plugin's token text contains "bytes=", the token received
                            // through the DeviceTokenKey message is sent instead.
                            BravetoAPI.PushNotification(CrossPushNotification.Current.Token.Contains("bytes=") ? AppConstants.DeviceTokenValue : CrossPushNotification.Current.Token, AppSettings.PushType, AppSettings.PushSandBox);
                        }
                        else if (Plugin.DeviceInfo.CrossDevice.Device.IsSimulator)
                        {
                            // Simulators without a token register a fresh random "test_token_"
                            // value on every sleep.
                            BravetoAPI.PushNotification("test_token_" + Guid.NewGuid().ToString(), AppSettings.PushType, AppSettings.PushSandBox);
                        }
                    }
                    else if (Plugin.DeviceInfo.CrossDevice.Device.IsSimulator)
                    {
                        BravetoAPI.PushNotification("test_token_" + Guid.NewGuid().ToString(), AppSettings.PushType, AppSettings.PushSandBox);
                    }
                }

                // Waits at most 100 ms for buffered log entries to be written before the app goes
                // to the background.
                NLog.LogManager.Flush(100);

                base.OnSleep();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>
        /// Records the resume time and clears Sleeping. If the app slept 3000 ms or less, it only
        /// restarts the timers and returns. Example: 2500 ms asleep gives the short path, while
        /// 4000 ms asleep goes on to reset the badge, update the address and, if signed in, refresh
        /// in the background.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                Logger.Debug("");

                AppStats.UTCResumeTime = DateTime.UtcNow;

                AppStates.Sleeping = false;

                // The call-instructions timer is stopped and the page popped directly, so a
                // pending tick cannot pop it a second time later.
                tmrCallInstructions.Change(Timeout.Infinite, Timeout.Infinite);

                #region Logging
                Logger.Debug("Slept for: " + (AppStats.UTCResumeTime - AppStats.UTCSleepTime).ToString(@"dd\.hh\:mm\:ss\.fff"));
                #endregion

                PopCallInstructionPage();

                base.OnResume();

                // The difference uses UTCSleepTime from the last OnSleep, so it measures how long
                // the app was in the background.
                if ((AppStats.UTCResumeTime - AppStats.UTCSleepTime).TotalMilliseconds <= 3000)
                {
                    Logger.Debug("Min act");

                    #region Set Timers
                    SetTimers(true, "OnResume");
                    #endregion

                    return;
                }

                #region BadgeCount
                oUtils.SetBadgeCount(0);
                #endregion

                #region Update VoIP Address
                AppNetwork.UpdateIPAddress();
                #endregion

                #region Authenticated State
                if (AppStates.Authenticated)
                {
                    #region Background Task 1
                    // Runs the refresh off the UI thread. If the API refresh succeeds, it sends
                    // refresh commands spaced by 333 ms and 1000 ms and registers for push again;
                    // if it fails, it logs out fully.
                    Task.Run(async () =>
                    {
                        try
                        {
                            #region Autorefresh
                            if (await AttemptRefresh())
                            {
                                MessagingCenter.Send<AppStates>(Instance.AppStates, AppStates.Commands.RefreshRecentActivity.ToString());
                                await Task.Delay(333);

                                MessagingCenter.Send<AppStates>(Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivity.ToString());
                                // Contacts are only refreshed when more than
                                // RefreshContactsInterval ms have passed since the last refresh,
                                // or when RefreshContact was set.
                                if (DateTime.UtcNow.Subtract(AppStats.UTCLastContactsRefreshTime).TotalMilliseconds > AppConstants.RefreshContactsInterval || AppStates.RefreshContact)
                                {
                                    await Task.Delay(1000);

                                    MessagingCenter.Send<AppStates>(Instance.AppStates, AppStates.Commands.RefreshContacts.ToString());
                                }

                                if (CrossPushNotification.Current != null)
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        CrossPushNotification.Current.RegisterForPushNotifications();
                                    });
                                }
                                else
                                {
                                    Logger.Debug("CrossPushNotification.Current == null");
                                }

                                // Sleeping is checked again because the app can go back to sleep
                                // during the awaits above; restarting the timers then would let
                                // them run in the background.
                                if (!AppStates.Sleeping)
                                {
                                    #region Set Timers
                                    SetTimers(true, "OnResume");
                                    #endregion
                                }
                            }
                            else
                            {
                                // A failed refresh during resume ends the session instead of
                                // leaving the user signed in.
                                await LogoutFull(false);
                            }
                            #endregion

                            #region JWT Autorefresh
                            // The JWT refresh is only attempted when the VoIP default setting is
                            // on, and it is skipped while there is no network.
                            if (CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.voipDefault)
                            {
                                if (DateTime.UtcNow.Subtract(BravetoAPI.UTCLastJWTRefreshTime).TotalMilliseconds >= -600000)
                                {
                                    if (!Utilities.NetworkConnected())
                                    {
                                        return;
                                    }

                                    await AttemptJWTRefresh();
                                }
                            }
                            #endregion
                        }
                        catch (Exception exception)
                        {
                            Logger.Error(exception);
                        }
                    });
                    #endregion

                    #region Background Task 2
                    // Runs right away on the calling thread, not inside the background task above.
                    oUtils.ClearNotifications();
                    #endregion
                }
                #endregion
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>
        /// Copies the temporary credentials into UserName and Password, then signs in automatically
        /// in two cases: on first login, or after a device back press, each time with auto-login on
        /// and both fields filled. In every other case it clears the credentials and shows the
        /// login page. DeviceBackPressed is reset in all three branches.
        /// </summary>
        public void AutoLogin()
        {
            AppSettings.UserName = AppSettings.UserNameTemporal;
            AppSettings.Password = AppSettings.PasswordTemporal;

            try
            {
                if ((CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.autoLogin && AppStats.FirstLogin && !string.IsNullOrWhiteSpace(AppSettings.UserName) && !string.IsNullOrWhiteSpace(AppSettings.Password)))
                {
                    AppConstants.DeviceBackPressed = false;

                    Login();
                }
                else if (AppConstants.DeviceBackPressed && CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.autoLogin && !string.IsNullOrWhiteSpace(AppSettings.UserName) && !string.IsNullOrWhiteSpace(AppSettings.Password))
                {
                    AppConstants.DeviceBackPressed = false;

                    Login();
                }
                else
                {
                    // This fallback needs oLoginPage to exist already, as OnStart ensures before
                    // calling AutoLogin.
                    ClearUserCredentials();

                    AppConstants.DeviceBackPressed = false;

                    if (Device.RuntimePlatform == "iOS")
                    {
                        MainPage = oLoginNavPage = new NavigationPage(oLoginPage);
                    }
                    else
                    {
                        MainPage = oLoginPage;
                    }

                    if (!Utilities.NetworkConnected())
                    {
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion

        #region Setup
        /// <summary>The device contact "Braveto" holds every virtual number, labelled with its nickname.</summary>
        public async Task SetupContacts()
        {
            try
            {
                // Leaves out the AllVumbers entry and keeps one entry per number, with the first
                // nickname or "" as value. Two entries for the same number nicknamed "Home" and
                // "Work" give one key mapped to "Home".
                var numbers = BravetoAPI?.oVirtualNumbers?.Where(x => x.number != AppStrings.AllVumbers)
                    .GroupBy(x => x.number).ToDictionary(x => x.Key, x => x.First().NickName ?? "");

                // With no API data or no contact helper it returns early and leaves RefreshContact
                // unchanged.
                if (numbers == null || oContactHelper == null)
                    return;

                // When the list is empty, the "Braveto" contact is deleted instead, so it never
                // keeps numbers that are gone.
                if (numbers.Count > 0)
                    await oContactHelper.AddContacts("Braveto", "", numbers);
                else
                    await oContactHelper.DeleteContact("Braveto");

                // Only cleared after the contact was written or deleted, so a failure above keeps
                // the refresh request pending.
                AppStates.RefreshContact = false;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>Hands the virtual numbers and their nicknames to the call directory extension.</summary>
        public Task SetupDirectory()
        {
            try
            {
                // Unlike SetupContacts, the key is the E.164 form when present and the plain
                // number otherwise, so two entries sharing an E.164 value collapse to the first
                // nickname.
                var numbers = BravetoAPI?.oVirtualNumbers?.Where(x => x.number != AppStrings.AllVumbers)
                    .GroupBy(x => x.number_E164 ?? x.number).ToDictionary(x => x.Key, x => x.First().NickName ?? "");

                // The extension is only reloaded when SavePhoneNumbers reports success.
                if (numbers != null && oDirectoryExtension != null && oDirectoryExtension.SavePhoneNumbers(numbers))
                    oDirectoryExtension.ReloadExtension("");
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }

            // All work is synchronous; a completed task is returned so callers can await it like
            // the other setup methods.
            return Task.CompletedTask;
        }

        /// <summary>Periodic housekeeping while awake: the client's address and the API's sign-in.</summary>
        public async Task SystemMaintenance(bool Timed)
        {
            try
            {
                // Timed is only logged; both the timer and other callers run the same steps.
                Logger.Debug("Timed: " + Timed);

                AppNetwork.UpdateIPAddress();

                // The refresh result is not checked here, unlike OnResume, which logs out when the
                // refresh fails.
                if (AppStates.Authenticated)
                    await AttemptRefresh();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            try
            {
                Logger.Debug("NetworkAccess: " + e.NetworkAccess);

                // Any access level other than None, including local-only access, counts as
                // reachable.
                AppVoIP.IsVoIPReachable = e.NetworkAccess != NetworkAccess.None;

                if (AppVoIP.IsVoIPReachable)
                    AppNetwork.UpdateIPAddress();
                else
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>Adds Count device contacts with test numbers from PhoneNumTestBase on.</summary>
        public async Task AddTestContacts(int Count)
        {
            // Count 0 or less adds nothing. Exceptions from the contact helper are not caught and
            // reach the caller, leaving contacts added up to that point in place.
            for (int i = 0; i < Count; i++)
                await oContactHelper.AddContact("Test", (i + 1).ToString(), "", (PhoneNumTestBase + i).ToString());
        }

        /// <summary>
        /// Removes every device contact whose name starts with "Test " (with the space); contacts
        /// whose name is null are skipped.
        /// </summary>
        public async Task RemoveTestContacts()
        {
            // Matches are copied with ToList first, so the loop does not enumerate the contact
            // list while contacts are being deleted.
            foreach (var contact in DeviceContacts.oContactList.Where(x => x.Name?.StartsWith("Test ") == true).ToList())
                await oContactHelper.DeleteContact(contact.Name);
        }
        #endregion
    }
}
