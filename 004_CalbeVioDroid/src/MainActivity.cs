/*
 * Hosts the shared Xamarin.Forms app on Android and routes incoming VoIP call intents into its
 * pages. OnCreate sets up the pieces in order: Forms, assembly info, the static call state, audio
 * routing, the notification channel and platform services, all before the App is loaded; after
 * that it registers the cancel receiver and handles the launch intent. The call state lives in
 * static fields: TakeCallInvite writes it, and ShowIncomingCall, AnswerCall and the nested
 * receiver read it or clear it. Both call handlers wait for the App's background page setup before
 * they navigate, because a call can be what starts the app.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.LocalBroadcastManager.Content;
using NLog;
using Plugin.CurrentActivity;
using PhoneNumbers;
using Rg.Plugins.Popup.Services;
using CalbeVio.Droid.Classes;
using CalbeVio.Droid.Twilio;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.Interfaces.Twilio;
using CalbeVio.Views;
using TwilioVoice;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Twilio.AudioSwitch;

namespace CalbeVio.Droid
{
    /// <summary>
    /// With SingleTop, a call intent sent while this activity is on top arrives in OnNewIntent
    /// instead of creating a new instance, so both OnCreate and OnNewIntent run HandleCallIntent.
    /// </summary>
    [Activity(Label = "Vumber", Icon = "@mipmap/icon", MainLauncher = true, LaunchMode = LaunchMode.SingleTop,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        #region Fields

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private static readonly string TAG = "VUMBER_MAIN";

        // The channel and id of the text and alert notifications (FcmService).
        public const int NOTIFICATION_ID = 100;
        public const string CHANNEL_ID = "braveto_notification_channel";

        /// <summary>
        /// These are static so the nested receiver and the static helpers can reach the current
        /// invite without an instance. mainContext is set to the most recently created activity.
        /// </summary>
        public static MainActivity mainContext;
        public static CallInvite activeCallInvite;
        public static int activeCallNotificationId;
        public static TwilioListener twilioListener;

        /// <summary>
        /// Started in OnCreate and stopped in OnDestroy, so its lifetime matches the activity.
        /// </summary>
        public AudioSwitch audioSwitch;
        private CallCancelledReceiver callCancelledReceiver;

        #endregion

        #region Activity

        public MainActivity()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Forms.Init must run before any Forms API, including the DependencyService
            // registrations and LoadApplication below.
            Forms.Init(this, bundle);
            CrossCurrentActivity.Current.Init(this, bundle);

            // Runs before LoadApplication, so AssemblyInfoDetail is already filled when App is
            // constructed.
            SetAssemblyInfo();

            mainContext = this;
            twilioListener = new TwilioListener();
            audioSwitch = new AudioSwitch(ApplicationContext);
            audioSwitch.Start(new CallInProgressActivity.AudioSwitchListener());
            CreateNotificationChannel();

            // Registered before LoadApplication, so lookups that App makes while it is being built
            // find these implementations.
            RegisterPlatformServices();

            // App sizes its fonts from the screen in dp (App.PercentageWithScreen).
            var metrics = Resources.DisplayMetrics;
            // Pixels are divided by density to get dp. For example, 1080 px at a density of 2.625
            // gives about 411.4.
            App.ScreenWidth = metrics.WidthPixels / (double)metrics.Density;
            App.ScreenHeight = metrics.HeightPixels / (double)metrics.Density;

            LoadApplication(new App());

            callCancelledReceiver = new CallCancelledReceiver();
            // Registered after LoadApplication because the receiver pops pages from App.Instance.
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(callCancelledReceiver, new IntentFilter(DroidConstants.ACTION_CANCEL_CALL));

            // When a call notification starts the app, the call's action is on the launch intent,
            // so it is handled here as well as in OnNewIntent.
            HandleCallIntent(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Replacing Intent makes later reads of the Intent property see this call intent
            // instead of the one that launched the activity.
            Intent = intent;
            HandleCallIntent(intent);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Utils receives the permission result before the base class handles it.
            Utils.OnRequestPermissionsResult(requestCode, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnDestroy()
        {
            try
            {
                // This undoes the registration made in OnCreate. Any failure is logged so that
                // base.OnDestroy still runs.
                LocalBroadcastManager.GetInstance(this).UnregisterReceiver(callCancelledReceiver);
                audioSwitch?.Stop();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
            base.OnDestroy();
        }

        #endregion

        #region Start

        /// <summary>
        /// The app's name and version as AssemblyInfoDetail gives them to the shared app (AppStats, the requests' client
        /// version, the About page): from this, the app's assembly.
        /// </summary>
        private static void SetAssemblyInfo()
        {
            var assembly = typeof(MainActivity).Assembly;
            AssemblyInfoDetail.Version = assembly.GetName().Version;
            // Each ?. gives null when the assembly does not carry that attribute.
            AssemblyInfoDetail.Title = assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title;
            AssemblyInfoDetail.Description = assembly.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description;
            AssemblyInfoDetail.Product = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
            AssemblyInfoDetail.Company = assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;
            AssemblyInfoDetail.Copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;
            AssemblyInfoDetail.Trademark = assembly.GetCustomAttribute<AssemblyTrademarkAttribute>()?.Trademark;
            AssemblyInfoDetail.Configuration = assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()?.Configuration;
            AssemblyInfoDetail.FileVersion = assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version;
            AssemblyInfoDetail.InformationalVersion = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
        }

        /// <summary>
        /// The platform services the shared app resolves with DependencyService (the others carry [assembly: Dependency]).
        /// </summary>
        private static void RegisterPlatformServices()
        {
            DependencyService.Register<IAudio, Audio>();
            DependencyService.Register<IDirectory, DirectoryHelper>();
            DependencyService.Register<IDirectoryExtension, DirectoryExtension>();
            DependencyService.Register<IKeyboardHelper, DroidKeyboardHelper>();
            DependencyService.Register<ICallService, CallService>();
            DependencyService.Register<IUtils, Utils>();
        }

        private void CreateNotificationChannel()
        {
            try
            {
                // Notification channels exist from Android 8.0 (API 26) on. Earlier versions need
                // no channel, so the method returns early.
                if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                {
                    return;
                }
                var channel = new NotificationChannel(CHANNEL_ID, "Braveto", NotificationImportance.Default)
                {
                    Description = "Texts and alerts"
                };
                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                // Creating a channel with an id that already exists does not add a duplicate, so
                // running this on every OnCreate is harmless.
                notificationManager.CreateNotificationChannel(channel);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        #endregion

        #region Calls

        /// <summary>
        /// The intents of an incoming VoIP call (IncomingCallNotificationService): a call ringing, its notification
        /// tapped, or the call accepted.
        /// </summary>
        private void HandleCallIntent(Intent intent)
        {
            try
            {
                // A null intent or any other action matches no case and does nothing.
                switch (intent?.Action)
                {
                    case DroidConstants.ACTION_INCOMING_CALL:
                    // A ringing call and a tap on its notification both show the incoming call
                    // page. An accept answers the call directly.
                    case DroidConstants.ACTION_INCOMING_CALL_NOTIFICATION:
                        TakeCallInvite(intent);
                        ShowIncomingCall();
                        break;
                    case DroidConstants.ACTION_ACCEPT:
                        TakeCallInvite(intent);
                        AnswerCall();
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        private static void TakeCallInvite(Intent intent)
        {
            // Missing extras keep the previous values: ?? keeps the stored invite, and the current
            // id is the default for GetIntExtra. An intent without an invite therefore still acts
            // on the last one received.
            activeCallInvite = (CallInvite)intent.GetParcelableExtra(DroidConstants.INCOMING_CALL_INVITE) ?? activeCallInvite;
            activeCallNotificationId = intent.GetIntExtra(DroidConstants.INCOMING_CALL_NOTIFICATION_ID, activeCallNotificationId);
        }

        /// <summary>
        /// The shared app's pages are made in the background at its start: waits for them (a call may start the app).
        /// </summary>
        private static async Task<bool> AppPagesReady()
        {
            if (App.Instance == null)
            {
                // App has not been constructed yet, so there is nothing to show.
                return false;
            }
            if (App.Instance.MainTask != null)
            {
                await App.Instance.MainTask;
            }
            if (App.Instance.SecondaryTask != null)
            {
                await App.Instance.SecondaryTask;
            }
            // After awaiting both setup tasks, this returns true only if the master-detail page
            // exists, because both handlers navigate through it.
            return App.Instance.oMasterDetailedPage != null;
        }

        private static string CallerDisplayName()
        {
            // If CallerName is empty, the caller number is looked up in the device contacts, and
            // the lookup result is returned.
            return !string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber);
        }

        private async void ShowIncomingCall()
        {
            try
            {
                LogService.DebugLog(TAG, "ShowIncomingCall");
                // The checks short-circuit, so AppPagesReady is not awaited when there is no
                // invite.
                if (activeCallInvite == null || !await AppPagesReady() || App.Instance.oIncomingCallPage == null)
                {
                    return;
                }

                App.Instance.oIncomingCallPage.oIncomingCallPageViewModel.CallerDisplayName = CallerDisplayName();
                App.Instance.oIncomingCallPage.oIncomingCallPageViewModel.CalleeDisplayName = !string.IsNullOrEmpty(CallService.CalleeName) ? CallService.CalleeName : CallService.CalleeNumber;
                // The names are refreshed even when the page is already showing; returning here
                // stops the same page from being pushed twice.
                if (Utilities.IsTopOfModalStack(typeof(IncomingCallPage)))
                {
                    return;
                }
                // Open popups are closed first, so the modal page does not appear underneath them.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAllAsync(true);
                }
                await App.Instance.oMasterDetailedPage.Navigation.PushModalAsync(App.Instance.oIncomingCallPage, AppSettings.Animations);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// Accepts the ringing call and shows the app's call in progress page in place of the incoming call page; the
        /// call's events (AppVoIP) then follow it.
        /// </summary>
        private async void AnswerCall()
        {
            try
            {
                LogService.DebugLog(TAG, "AnswerCall");
                if (activeCallInvite == null)
                {
                    return;
                }

                // Both the app's ringtone and the notification service's media player are stopped
                // before the call is accepted.
                App.Instance?.AppAudio?.Stop();
                IncomingCallNotificationService.SoundManager.getInstance().StopMediaPlayer();
                // The call is accepted before waiting for the pages, so it connects even if the
                // pages never become ready. The returned call is kept in CallService.activeCall.
                CallService.activeCall = activeCallInvite.Accept(this, twilioListener);

                if (!await AppPagesReady() || App.Instance.oCallInProgressPage == null)
                {
                    return;
                }

                // Mute, speaker and hold are reset so the new call does not inherit the previous
                // call's toggles.
                AppVoIP.MicMuted = AppVoIP.LoudSpeakerStatus = AppVoIP.CallOnHold = false;
                var page = App.Instance.oCallInProgressPage;
                // Audio controls stay disabled while the state reads "connecting".
                page.EnabledAudioControls = false;
                page.oCallInProgressPageViewModel.CallState = AppStrings.ConnectingCall;
                page.oCallInProgressPageViewModel.ContactName = CallerDisplayName();
                page.oCallInProgressPageViewModel.ContactPhoneFormatted = PhoneNumbersFormat.GetFormattedNumber(CallService.CallerNumber, AppSettings.DialingFromRegion, PhoneNumberFormat.NATIONAL);

                var navigation = App.Instance.oMasterDetailedPage.Navigation;
                // Popping the incoming page and then pushing the in-progress page only when it is
                // not already on top makes the in-progress page replace the incoming one without
                // stacking two copies.
                if (Utilities.IsTopOfModalStack(typeof(IncomingCallPage)))
                {
                    await navigation.PopModalAsync(AppSettings.Animations);
                }
                if (!Utilities.IsTopOfModalStack(typeof(CallInProgressPage)))
                {
                    await navigation.PushModalAsync(page, AppSettings.Animations);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        /// <summary>
        /// The caller hung up before the call was answered (IncomingCallNotificationService's ACTION_CANCEL_CALL):
        /// the incoming call page goes away.
        /// </summary>
        private class CallCancelledReceiver : BroadcastReceiver
        {
            /// <summary>
            /// This is async void, so any exception is caught inside the method instead of escaping
            /// the event.
            /// </summary>
            public override async void OnReceive(Context context, Intent intent)
            {
                try
                {
                    // The receiver is registered for ACTION_CANCEL_CALL only; this check also
                    // discards null intents.
                    if (intent?.Action != DroidConstants.ACTION_CANCEL_CALL)
                    {
                        return;
                    }
                    LogService.DebugLog(TAG, "Call cancelled");
                    // Clearing the invite makes later ring or accept intents return early, unless
                    // a new intent carries an invite again.
                    activeCallInvite = null;
                    App.Instance?.AppAudio?.Stop();
                    // A page is popped only when the incoming call page is on top, so other modal
                    // pages are left in place.
                    if (Utilities.IsTopOfModalStack(typeof(IncomingCallPage)))
                    {
                        await App.Instance.oMasterDetailedPage.Navigation.PopModalAsync(AppSettings.Animations);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    LogService.ErrorLog(TAG, ex);
                }
            }
        }

        #endregion
    }
}
