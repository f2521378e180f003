/*
 * Supplies the Android side of the platform calls the shared Forms code makes: process lifecycle
 * state, a badge count held in default shared preferences, permission checks, dialer calls,
 * notifications, country and IP lookups, and quitting. The Bluetooth check is asynchronous:
 * CheckBlueToothPermission stores a TaskCompletionSource in a static field and awaits it, and
 * OnRequestPermissionsResult completes it when the activity forwards the answer.
 * SaveLogConfigDetails writes settings that LogConfigure later reads to build an NLog web-service
 * target when no activity is alive. Most methods log and swallow their exceptions, returning a
 * default value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Telephony;
using Android.Util;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Lifecycle;
using NLog;
using NLog.Targets.Wrappers;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using Xamarin.Forms;
using Application = Android.App.Application;
using Uri = Android.Net.Uri;

namespace CalbeVio.Droid.Classes
{
    /// <summary>
    /// The Android side of IUtils (registered by MainActivity), plus the helpers the services call without an App:
    /// IsServiceRunning and LogConfigure.
    /// </summary>
    public class Utils : IUtils
    {
        #region Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Tag for the logcat and LogService entries this class writes.
        /// </summary>
        private static readonly string TAG = "VUMBER_UTILS";

        /// <summary>
        /// The request codes come back in the activity's permission callback, which lets
        /// OnRequestPermissionsResult pick out the Bluetooth answer and ignore the notification
        /// one.
        /// </summary>
        public const int REQUEST_NOTIFICATION_PERMISSION = 1001;
        public const int REQUEST_BLUETOOTH_PERMISSION = 1002;

        public static App app;
        /// <summary>
        /// Non-null while a Bluetooth request is unanswered; it also keeps a second request from
        /// starting.
        /// </summary>
        private static TaskCompletionSource<bool> bluetoothPermissionRequest;

        #endregion

        #region IUtils

        public void SetApp(App App)
        {
            app = App;
        }

        /// <summary>
        /// Hands the push token to the shared app (App listens on AppConstants.DeviceTokenKey).
        /// </summary>
        public void SetToken(String inToken)
        {
            try
            {
                // The token is sent as the sender with DeviceTokenKey as the message, so
                // subscribers registered for string senders under that key receive it.
                MessagingCenter.Send<string>(inToken, AppConstants.DeviceTokenKey);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Resumed means some activity is in the foreground and interactive. Started but not
        /// Resumed, such as an activity behind a dialog, also returns true here.
        /// </summary>
        public Boolean IsBackgroundOrInactive()
        {
            return !IsAtLeast(Lifecycle.State.Resumed);
        }

        /// <summary>
        /// Returns true only when no activity is even started. Because IsAtLeast returns false on
        /// error, both of these methods then report background.
        /// </summary>
        public Boolean IsBackground()
        {
            return !IsAtLeast(Lifecycle.State.Started);
        }

        /// <summary>
        /// Android launchers badge the icon from the app's notifications; the count is kept in the preferences.
        /// </summary>
        public void SetBadgeCount(Int32 Count)
        {
            try
            {
                // Apply updates the in-memory preferences at once and writes to disk later, so an
                // immediate GetBadgeCount sees the new value.
                var editor = PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit();
                editor.PutInt("BadgeCount", Count);
                editor.Apply();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void IncBadgeCount()
        {
            // For example, a stored 3 becomes 4. With nothing stored, GetBadgeCount gives 0, so
            // the first call stores 1.
            SetBadgeCount(GetBadgeCount() + 1);
        }

        public Int32 GetBadgeCount()
        {
            try
            {
                return PreferenceManager.GetDefaultSharedPreferences(Application.Context).GetInt("BadgeCount", 0);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return 0;
            }
        }

        public Int32 GetAPILevel()
        {
            // The SdkInt values equal API level numbers, for example 33 for Android 13.
            return (int)Build.VERSION.SdkInt;
        }

        /// <summary>
        /// Android gives an app no reliable number of its own line (none from API 29 without the carrier), so there is
        /// none to give: the user links the number instead.
        /// </summary>
        public String GetDevicePhoneNumber()
        {
            return string.Empty;
        }

        public String GetDevicePlatform()
        {
            return Device.Android;
        }

        /// <summary>
        /// From Android 13 posting notifications needs the user's permission: asks for it when not granted.
        /// </summary>
        public void CheckNotificationPermissions()
        {
            try
            {
                // A permission request needs an activity, so nothing is asked while MainActivity
                // keeps none.
                var activity = MainActivity.mainContext;
                if ((int)Build.VERSION.SdkInt >= 33 && activity != null
                    && ContextCompat.CheckSelfPermission(activity, Manifest.Permission.PostNotifications) != Permission.Granted)
                {
                    // The answer arrives with REQUEST_NOTIFICATION_PERMISSION, which
                    // OnRequestPermissionsResult ignores, so this method neither waits for nor
                    // reports it.
                    ActivityCompat.RequestPermissions(activity, new[] { Manifest.Permission.PostNotifications }, REQUEST_NOTIFICATION_PERMISSION);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Calls the number over the mobile network with the phone's dialer.
        /// </summary>
        public void MakeTDMPhoneCall(String PhoneNumber, String DisplayName)
        {
            try
            {
                LogService.DebugLog(TAG, "MakeTDMPhoneCall : " + DisplayName);
                // ActionCall dials at once without showing the dialer for confirmation, and it
                // needs the CALL_PHONE permission. Without that permission StartActivity throws,
                // and the exception is logged.
                var intent = new Intent(Intent.ActionCall, Uri.Parse("tel:" + PhoneNumber));
                // NewTask is required when starting from a non-activity context, such as
                // Application.Context, which is used when no activity is kept.
                intent.AddFlags(ActivityFlags.NewTask);
                (MainActivity.mainContext ?? Application.Context).StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        public void ClearNotifications()
        {
            try
            {
                var notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
                // CancelAll removes only the notifications this app posted.
                notificationManager.CancelAll();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Closes the app: its activities finish and Forms' platform ends the application.
        /// </summary>
        public void Quit()
        {
            try
            {
                // FinishAffinity finishes this activity together with the ones below it in its
                // task.
                MainActivity.mainContext?.FinishAffinity();
                Xamarin.Forms.Application.Current?.Quit();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public String GetIPAddress()
        {
            return LocalIPAddress();
        }

        /// <summary>
        /// The country of the mobile network (else of the SIM, else of the phone's settings), upper case: "US".
        /// </summary>
        public String GetUserCountryCode()
        {
            string countryCode = null;
            try
            {
                var telephonyManager = (TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService);
                // The network value comes in lower case, such as "us", and can be empty without a
                // mobile network, hence the SIM and locale fallbacks.
                countryCode = telephonyManager?.NetworkCountryIso;
                if (string.IsNullOrEmpty(countryCode))
                {
                    countryCode = telephonyManager?.SimCountryIso;
                }
                if (string.IsNullOrEmpty(countryCode))
                {
                    // This follows the device's current culture, so en-US gives "US".
                    countryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // The result is null only when an exception came before any source gave a value.
            return countryCode?.ToUpperInvariant();
        }

        /// <summary>
        /// VoIP calls need the Bluetooth permissions from Android 12: Allowed when granted, else they are asked for and
        /// the answer decides; Wating while an earlier request is still unanswered.
        /// </summary>
        public async Task<AppStates.VoIPPermission> CheckBlueToothPermission()
        {
            try
            {
                // Below API 31 there is no runtime check, so the result is Allowed without asking.
                if ((int)Build.VERSION.SdkInt < 31)
                {
                    return AppStates.VoIPPermission.Allowed;
                }

                // Only the permissions not yet granted are requested. If two are required and one
                // is granted, the array holds just the other one.
                var missing = new BLEPermission().RequiredPermissions
                    .Where(p => ContextCompat.CheckSelfPermission(Application.Context, p.androidPermission) != Permission.Granted)
                    .Select(p => p.androidPermission)
                    .ToArray();
                if (missing.Length == 0)
                {
                    return AppStates.VoIPPermission.Allowed;
                }

                var activity = MainActivity.mainContext;
                // A permission dialog needs a live activity, so without one the answer is
                // NotAllowed at once instead of waiting.
                if (activity == null || activity.IsFinishing)
                {
                    return AppStates.VoIPPermission.NotAllowed;
                }
                // A caller arriving while the first dialog is still open gets Wating instead of
                // starting a second request.
                if (bluetoothPermissionRequest != null)
                {
                    return AppStates.VoIPPermission.Wating;
                }

                // RunContinuationsAsynchronously keeps the code after the await from running
                // inside TrySetResult, so the activity's callback returns first.
                var request = bluetoothPermissionRequest = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                ActivityCompat.RequestPermissions(activity, missing, REQUEST_BLUETOOTH_PERMISSION);
                // This completes only through OnRequestPermissionsResult; until then the field
                // stays set and other calls get Wating.
                bool granted = await request.Task;
                // Cleared so that a later check can ask again.
                bluetoothPermissionRequest = null;

                return granted ? AppStates.VoIPPermission.Allowed : AppStates.VoIPPermission.NotAllowed;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Also cleared on error, so an exception does not leave later calls answered with
                // Wating.
                bluetoothPermissionRequest = null;
                return AppStates.VoIPPermission.NotAllowed;
            }
        }

        public void LogsShared(string tag, string LogMessage)
        {
            LogService.DebugLog(tag, LogMessage);
        }

        /// <summary>
        /// Keeps what the remote log needs where IncomingCallNotificationService finds it when the app is not running.
        /// UserName comes as the app stores it (encrypted).
        /// </summary>
        public void SaveLogConfigDetails(string LogLevel, string InstallationId, string accountno, string UserName)
        {
            try
            {
                // Stored under the keys LogConfigure reads back: LogLevel, InstallationId,
                // AccountNo and UserName.
                var editor = PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit();
                editor.PutString("LogLevel", LogLevel);
                editor.PutString("InstallationId", InstallationId);
                editor.PutString("AccountNo", accountno);
                editor.PutString("UserName", UserName);
                editor.Apply();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Static Helpers

        /// <summary>
        /// The answer to a permission request MainActivity made for CheckBlueToothPermission.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, Permission[] grantResults)
        {
            if (requestCode == REQUEST_BLUETOOTH_PERMISSION)
            {
                // The result is true only when every result is Granted; an empty array, as from an
                // interrupted request, counts as denied. TrySetResult does nothing when no request
                // is pending.
                bluetoothPermissionRequest?.TrySetResult(grantResults != null && grantResults.Length > 0 && grantResults.All(r => r == Permission.Granted));
            }
        }

        public static bool IsServiceRunning(Type serviceType)
        {
            try
            {
                var activityManager = (ActivityManager)Application.Context.GetSystemService(Context.ActivityService);
                // ActivityManager reports services by Java class name, so the .NET type is mapped
                // to its Java class first. Since Android 8, GetRunningServices lists only this
                // app's own services, which is all this check needs.
                string className = Java.Lang.Class.FromType(serviceType).CanonicalName;
                return activityManager.GetRunningServices(int.MaxValue).Any(s => s.Service.ClassName == className);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Sends the log to the log receiver when the app is not running (a call woke a service): the settings are the
        /// ones SaveLogConfigDetails kept.
        /// </summary>
        public static void LogConfigure()
        {
            try
            {
                // Configures NLog only when no activity is alive and NLog has no configuration
                // yet; otherwise the running app's setup is left as it is.
                bool isAppAlive = MainActivity.mainContext != null && !MainActivity.mainContext.IsFinishing;
                if (!isAppAlive && NLog.LogManager.Configuration == null)
                {
                    Logger.Trace("");
                    Log.Debug(TAG, "Logger is not Configured");

                    // Used only in the App parameter sent with each entry.
                    string VersionFullDef = "4.4.0.0";

                    var prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
                    string LogLevel = prefs.GetString("LogLevel", "");
                    string InstallationId = prefs.GetString("InstallationId", "");
                    string AccountNo = prefs.GetString("AccountNo", "");
                    string NamespaceDef = "http://braveto.example";
                    string UserNameKey = "Braveto";
                    string ProtectKey = StringCipher.Decrypt("", UserNameKey);
                    string UserName = StringCipher.Decrypt(prefs.GetString("UserName", ""), ProtectKey);
                    string clientip = LocalIPAddress();

                    // These values are process-wide, and the ${gdc:...} layouts below read them at
                    // each log event.
                    NLog.GlobalDiagnosticsContext.Set("installationid", InstallationId);
                    NLog.GlobalDiagnosticsContext.Set("accountno", AccountNo);
                    NLog.GlobalDiagnosticsContext.Set("clientip", clientip);
                    NLog.GlobalDiagnosticsContext.Set("username", UserName);

                    Log.Debug(TAG, "LogLevel = " + LogLevel + ", InstallationId = " + InstallationId + ", AccountNo = " + AccountNo + ", UserName = " + UserName + ", VersionFull = " + VersionFullDef + ", ");

                    string LogUrl = "https://logreceiver.braveto.example/LogReceiverService.svc/ReceiveLogEntry2";
                    NLog.Targets.WebServiceTarget oWebServiceTarget = new NLog.Targets.WebServiceTarget();
                    AsyncTargetWrapper oAsyncTargetWrapper = new AsyncTargetWrapper();
                    oWebServiceTarget.Url = new System.Uri(LogUrl);
                    oWebServiceTarget.MethodName = "ReceiveLogEntry2";
                    oWebServiceTarget.Namespace = NamespaceDef;
                    // HttpGet sends each parameter as a query-string value on the URL.
                    oWebServiceTarget.Protocol = NLog.Targets.WebServiceProtocol.HttpGet;

                    oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("Level", "${level}"));
                    oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("App", "Braveto.Android_" + VersionFullDef));
                    oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("InstallationId", "${gdc:installationid}"));
                    oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("AccountNo", "${gdc:accountno}"));
                    oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("UserName", "${gdc:username}"));
                    // The message holds the time to hundredths, the level upper-cased and padded
                    // to 5, the thread id padded to 3, the client IP, the user name, and the
                    // calling class and method, followed by the text.
                    oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("Message", "${date:format=HH\\:mm\\:ss.ff} ${level:uppercase=true:padding=5} |${threadid:padding=3}| ${gdc:clientip} |${gdc:username}| ${callsite:className=True:includeNamespace=False:fileName=False:includeSourcePath=False:methodName=True:cleanNamesOfAnonymousDelegates=True:cleanNamesOfAsyncContinuations=True}() ${message}"));

                    // The wrapper queues events and sends them on a background thread, so logging
                    // calls do not wait for the HTTP request.
                    oAsyncTargetWrapper.WrappedTarget = oWebServiceTarget;

                    // Replaces NLog's configuration with a single rule that sends events at or
                    // above LogLevel to the wrapper. FromString throws on a name it does not know,
                    // and the catch logs that, leaving logging unconfigured.
                    NLog.Config.SimpleConfigurator.ConfigureForTargetLogging(oAsyncTargetWrapper, NLog.LogLevel.FromString(LogLevel));

                    Logger.Debug("Logger Confiugured Successfully in the Backgroundservice");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private static bool IsAtLeast(Lifecycle.State state)
        {
            try
            {
                // The process lifecycle combines all activities: it reaches Started or Resumed
                // when any activity does.
                return ProcessLifecycleOwner.Get().Lifecycle.CurrentState.IsAtLeast(state);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        private static string LocalIPAddress()
        {
            string privateIP = "";
            try
            {
                var addresses = Dns.GetHostAddresses(Dns.GetHostName());
                // Prefers the first IPv4 address and falls back to the first address of any
                // family. With no addresses, or on error, it returns an empty string.
                var ipAddress = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses.FirstOrDefault();
                if (ipAddress != null)
                {
                    privateIP = ipAddress.ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return privateIP;
        }

        #endregion
    }
}
