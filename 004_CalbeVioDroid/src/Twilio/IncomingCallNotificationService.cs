using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

using Android.App;
using Android.Annotation;
using Android.Content;
using Android.Util;
using Android.Graphics;
using CalbeVio.Droid.Classes;
using Android.OS;
using Android;
using Android.Content.PM;
using AndroidX.LocalBroadcastManager.Content;
using Xamarin.Essentials;
using Android.Net;
using Android.Media;
using Android.Content.Res;
using AndroidX.Lifecycle;
using AndroidX.Core.App;
using Android.Text;
using Android.Text.Style;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using NLog.Targets.Wrappers;
using Android.Provider;
using Android.Database;
using Android.Runtime;
using Android.Views;
using TwilioVoice;
using CalbeVio.Droid.Twilio;

namespace CalbeVio.Droid.Twilio
{
    [Service(Exported = false)]
     [IntentFilter(new[] { "CalbeVio.Droid.Classes."+nameof(IncomingCallNotificationService) })]
    public class IncomingCallNotificationService : Android.App.Service
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private static readonly string TAG = "Incoming_Service";
        public static IncomingCallNotificationService context;
        public RingerModeChangedReceiver ringerModeChangedReceiver;
        KeyguardManager keyguardManager;
        bool isRingReceiverRegistered = false;

        public override void OnCreate()
        {   context = this;
            base.OnCreate();
            Logger.Trace("");
            Log.Debug(TAG, "OnCreate");
        }

        public override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                Logger.Trace("");
                if (isRingReceiverRegistered)
                {
                    UnregisterReceiver(ringerModeChangedReceiver);
                    isRingReceiverRegistered = false;
                }
                SoundManager.getInstance().StopMediaPlayer();
                Log.Debug(TAG, "OnDestroy");
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
            }

        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                Logger.Trace("");
                Utils.LogConfigure();
                Log.Debug(TAG, "OnStartCommand");
                if (intent == null)
                {
                    return StartCommandResult.Sticky;
                }

                string action = intent.Action;
                if (action != null)
                {
                    CallInvite callInvite = (CallInvite)intent.GetParcelableExtra("INCOMING_CALL_INVITE"); //FROM TWILIO SDK
                    int notificationId = intent.GetIntExtra("INCOMING_CALL_NOTIFICATION_ID", 0);
                    switch (action)
                    {
                        case "ACTION_INCOMING_CALL":
                            {
                                if (!isRingReceiverRegistered)
                                {
                                    ringerModeChangedReceiver = new IncomingCallNotificationService.RingerModeChangedReceiver();
                                    RegisterReceiver(ringerModeChangedReceiver, new IntentFilter("android.media.RINGER_MODE_CHANGED"));
                                    isRingReceiverRegistered = true;
                                }
                                handleIncomingCall(callInvite, notificationId);
                            }
                            break;
                        case "ACTION_ACCEPT":
                            {
                                accept(callInvite, notificationId);
                            }
                            break;
                        case "ACTION_REJECT":
                            {
                                reject(callInvite);
                            }
                            break;
                        case "ACTION_CANCEL_CALL":
                            {
                                handleCancelledCall(intent);
                            }
                            break;
                        case "ACTION_HANG_UP":
                            {
                                hangUp();
                            }
                            break;
                        case "ACTION_OUTGOING_CALL":
                            {
                                outbound(intent.GetIntExtra("OUTGOING_CALL_NOTIFICATION_ID", 0));
                            }
                            break;
                    }
                }

                return StartCommandResult.Sticky;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return StartCommandResult.Sticky;
            }
        }

        public void LogConfigure() { 
            try
            {         
                    if (!isAppAlive() && NLog.LogManager.Configuration == null)
                    {
                        Logger.Trace("");
                        Log.Debug(TAG, "Logger is not Configured");

                        string VersionFullDef = "4.4.0.0";


                        var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                        string LogLevel = prefs.GetString("LogLevel", "");
                        string InstallationId = prefs.GetString("InstallationId", "");
                        string AccountNo = prefs.GetString("AccountNo", "");
                        string NamespaceDef = "http://braveto.example";
                        string UserNameKey = "Braveto";
                        string ProtectKey = StringCipher.Decrypt("", UserNameKey);
                        string UserName = StringCipher.Decrypt(prefs.GetString("UserName", ""), ProtectKey);
                        string clientip = GetIPAddress();

                        NLog.GlobalDiagnosticsContext.Set("installationid", InstallationId);
                        NLog.GlobalDiagnosticsContext.Set("accountno", AccountNo);
                        NLog.GlobalDiagnosticsContext.Set("clientip", clientip);
                        NLog.GlobalDiagnosticsContext.Set("username", UserName);

                        Log.Debug(TAG, "LogLevel = " + LogLevel + ", InstallationId = " + InstallationId  + ", AccountNo = " + AccountNo + ", UserName = " + UserName + ", VersionFull = " + VersionFullDef + ", ");


                        string LogUrl = "https://logreceiver.braveto.example/LogReceiverService.svc/ReceiveLogEntry2";
                        NLog.Targets.WebServiceTarget oWebServiceTarget = new NLog.Targets.WebServiceTarget();
                        AsyncTargetWrapper oAsyncTargetWrapper = new AsyncTargetWrapper();
                        oWebServiceTarget.Url = new System.Uri(LogUrl);
                        oWebServiceTarget.MethodName = "ReceiveLogEntry2";
                        oWebServiceTarget.Namespace = NamespaceDef;
                        oWebServiceTarget.Protocol = NLog.Targets.WebServiceProtocol.HttpGet;

                        oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("Level", "${level}"));
                        oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("App", "Braveto.Android_" + VersionFullDef));
                        oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("InstallationId", "${gdc:installationid}"));
                        oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("AccountNo", "${gdc:accountno}"));
                        oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("UserName", "${gdc:username}"));
                        oWebServiceTarget.Parameters.Add(new NLog.Targets.MethodCallParameter("Message", "${date:format=HH\\:mm\\:ss.ff} ${level:uppercase=true:padding=5} |${threadid:padding=3}| ${gdc:clientip} |${gdc:username}| ${callsite:className=True:includeNamespace=False:fileName=False:includeSourcePath=False:methodName=True:cleanNamesOfAnonymousDelegates=True:cleanNamesOfAsyncContinuations=True}() ${message}"));

                        oAsyncTargetWrapper.WrappedTarget = oWebServiceTarget;

                        NLog.Config.SimpleConfigurator.ConfigureForTargetLogging(oAsyncTargetWrapper, NLog.LogLevel.FromString(LogLevel));

                        Logger.Debug("Logger Confiugured Successfully in the Backgroundservice");
                        Log.Debug(TAG, "OnStartCommand");

                    }
                    }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            
        }

        public String GetIPAddress()
        {
            String privateIP = "";
            try
            {
                var ipAddress = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault();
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

        public override IBinder OnBind(Intent intent)
        {
            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "OnBind");
                return null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return null;
            }
        }

        private Notification createNotification(CallInvite callInvite, int notificationId, Android.App.NotificationImportance channelImportance, bool CallConnected = false)
        {
            Notification notification = null;
            Intent intent = null;
            PendingIntent pendingIntent = null;
            try
            {
                Logger.Trace("");

                Android.OS.PowerManager pm = (Android.OS.PowerManager)context.GetSystemService(Context.PowerService);
                Android.OS.PowerManager.WakeLock wl = pm.NewWakeLock(Android.OS.WakeLockFlags.ScreenDim | Android.OS.WakeLockFlags.AcquireCausesWakeup, "NotificationReceiver:WakeLock");
                wl.Acquire();

                LogService.DebugLog(TAG, "createNotification");
                Bundle extras = new Bundle();
                extras.PutString("CALL_SID", callInvite.CallSid);

                keyguardManager = (KeyguardManager)GetSystemService(KeyguardService);

                if (isAppAlive())
                {
                    intent = new Intent(Application.Context, typeof(MainActivity));
                    intent.SetAction("ACTION_INCOMING_CALL_NOTIFICATION");
                    intent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                    intent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                } else
                {
                    intent = new Intent(Application.Context, typeof(MainActivity));
                    intent.SetAction("ACTION_INCOMING_CALL_NOTIFICATION");
                    intent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                    intent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                }

                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    if ((int)Build.VERSION.SdkInt >= 31)
                    {
                        LogService.DebugLog(TAG, "Android S");
                        intent.AddFlags(ActivityFlags.ClearTask);
                        pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.Immutable);
                    }
                    else
                    {
                        intent.AddFlags(ActivityFlags.SingleTop);
                        if (keyguardManager.IsKeyguardLocked && !isAppAlive())
                        {
                            LogService.DebugLog(TAG, "Android <<< S Locked and NOT ALIVE NoCreate");
                            pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.NoCreate);
                        }
                        else
                        {
                            LogService.DebugLog(TAG, "Android <<< S ELSE");
                            pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.UpdateCurrent);
                        }
                    }
                   

                    notification = CallConnected ?
                        buildCallInProgressNotification(!string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber), pendingIntent, extras, notificationId, createChannel(channelImportance), callInvite)
                        : buildNotification(!string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber) + " is calling.", pendingIntent, extras, notificationId, createChannel(channelImportance), callInvite);
                    
                } else
                {
                    intent.AddFlags(ActivityFlags.SingleTop);

                    if (keyguardManager.IsKeyguardLocked && !isAppAlive())
                    {
                        LogService.DebugLog(TAG, "Taylor buildNotificationCompat 1 isAppAlive NoCreate SingleTop : " + isAppAlive().ToString());
                        pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.NoCreate);
                        notification = CallConnected ?
                            buildProgressNotificationCompat(!string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber), pendingIntent, extras, notificationId, callInvite)
                          : buildNotificationCompat(!string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber) + " is calling.", pendingIntent, extras, notificationId, callInvite);
                    }
                    else
                    {
                        LogService.DebugLog(TAG, "Taylor buildNotificationCompat 3 isAppAlive : " + isAppAlive().ToString());
                        pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.UpdateCurrent);
                        notification = CallConnected ?
                            buildProgressNotificationCompat(!string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber), pendingIntent, extras, notificationId, callInvite)
                         : buildNotificationCompat(!string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber) + " is calling.", pendingIntent, extras, notificationId, callInvite);
                    }
                    
                }
                wl.Release();
                return notification;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return null;
            }
        }

        private Notification createOutboundNotification(int notificationId)
        {
            Notification notification = null;
            Intent intent = null;
            PendingIntent pendingIntent = null;

            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "createOutboundNotification");
                Bundle extras = new Bundle();
                extras.PutString("CALL_SID", CallService.Sid);

                intent = new Intent(Application.Context, typeof(IncomingCallNotificationService));
                intent.PutExtra("OUTGOING_CALL_NOTIFICATION_ID", notificationId);

                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    if ((int)Build.VERSION.SdkInt >= 31)
                    {
                        LogService.DebugLog(TAG, "Android S");
                        intent.AddFlags(ActivityFlags.ClearTask);
                        pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.Immutable);
                    }
                    else
                    {
                        intent.AddFlags(ActivityFlags.SingleTop);
                        pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.UpdateCurrent);
                    }
                   

                    notification = buildCallInProgressNotification(!string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber), pendingIntent, extras, notificationId, createChannel(Android.App.NotificationImportance.Low), null);

                } else
                {
                    intent.AddFlags(ActivityFlags.SingleTop);
                    LogService.DebugLog(TAG, "Taylor buildNotificationCompat 3 isAppAlive : " + isAppAlive().ToString());
                    pendingIntent = PendingIntent.GetActivity(this, notificationId, intent, PendingIntentFlags.UpdateCurrent);
                    notification = buildProgressNotificationCompat(!string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber), pendingIntent, extras, notificationId, null);
                }

                return notification;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return null;
            }
        }

        [TargetApi(Value = 26)]
        private Notification buildNotification(String text, PendingIntent pendingIntent, Bundle extras, int notificationId, string channelId, CallInvite callInvite = null)
        {
            try
            {
                Logger.Trace("");

                LogService.DebugLog(TAG, "buildNotification");
                Intent rejectIntent = new Intent(Application.Context, typeof(IncomingCallNotificationService));
                rejectIntent.SetAction("ACTION_REJECT");
                rejectIntent.PutExtra("INCOMING_CALL_INVITE", (IParcelable)callInvite);
                rejectIntent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                PendingIntent piRejectIntent = PendingIntent.GetService(Application.Context, notificationId, rejectIntent, PendingIntentFlags.Immutable);
                PendingIntent piAcceptIntent = null;

                if (isAppAlive())
                {
                    Log.Debug(TAG, "Alive");
                    Intent intent = new Intent(Application.Context, typeof(MainActivity));
                    intent.SetAction("ACTION_ACCEPT");
                    intent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                    intent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    piAcceptIntent = PendingIntent.GetActivity(Application.Context, notificationId, intent, PendingIntentFlags.Immutable);
                }
                else
                {
                    Log.Debug(TAG, "Destroyed");
                    Intent intent = new Intent(Application.Context, typeof(CallInProgressActivity));
                    intent.SetAction("ACTION_ACCEPT");
                    intent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                    intent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    piAcceptIntent = PendingIntent.GetActivity(Application.Context, notificationId, intent, PendingIntentFlags.Immutable);
                    App.Instance?.AppAudio?.Stop();
                    SoundManager.getInstance().StopMediaPlayer();
                    SoundManager.getInstance().PlayMp3FromAssets();

                }

                var acceptText = new SpannableString("Answer");
                acceptText.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.ForestGreen), 0, acceptText.Length(), 0);

                var declineText = new SpannableString("Decline");
                declineText.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Red), 0, declineText.Length(), 0);

                var notificationBuilder =
                    new Notification.Builder(Application.Context, channelId)
                            .SetSmallIcon(Resource.Mipmap.ic_launcherPhone)
                            .SetContentText("Incoming voice call")
                            .SetContentTitle(text)
                            .SetCategory(Notification.CategoryCall)
                            .SetExtras(extras)
                            .SetAutoCancel(true)
                            .SetOngoing(true)
                            .AddAction(Resource.Drawable.tw__ic_logo_default, declineText, piRejectIntent)
                            .AddAction(Resource.Drawable.tw__ic_logo_blue, acceptText, piAcceptIntent)
                            .SetFullScreenIntent(pendingIntent, true);

                return notificationBuilder.Build();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return null;
            }

        }

        [TargetApi(Value = 26)]
        private Notification buildCallInProgressNotification(String text, PendingIntent pendingIntent, Bundle extras, int notificationId, string channelId, CallInvite callInvite = null)
        {
            try
            {
                Logger.Trace("");

                LogService.DebugLog(TAG, "buildCallInProgressNotification");
                Intent hangupIntent = new Intent(Application.Context, typeof(IncomingCallNotificationService));
                hangupIntent.SetAction("ACTION_HANG_UP");
                if (callInvite != null)
                {
                    hangupIntent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                    hangupIntent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                }
                else
                {
                    hangupIntent.PutExtra("OUTGOING_CALL_NOTIFICATION_ID", notificationId);
                }
                PendingIntent pendingIntentHangup = PendingIntent.GetService(Application.Context, notificationId, hangupIntent, PendingIntentFlags.Immutable);              

                var isAppAliveBuild = isAppAlive();
                Log.Debug(TAG, "IsAlive buildCallInProgressNotification:" + isAppAliveBuild);
                var hangupText = new SpannableString("Hang up");
                hangupText.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Red), 0, hangupText.Length(), 0);

                var notificationBuilder =
                    new Notification.Builder(Application.Context, channelId)
                            .SetSmallIcon(Resource.Mipmap.ic_launcherPhone)
                            .SetContentText("Ongoing voice call")
                            .SetContentTitle(text)
                            .SetCategory(Notification.CategoryCall)
                            .SetExtras(extras)
                            .SetAutoCancel(true)
                            .SetOngoing(true)
                            .AddAction(Resource.Drawable.tw__ic_logo_default, hangupText, pendingIntentHangup)
                            .SetFullScreenIntent(pendingIntent, true);

                return notificationBuilder.Build();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return null;
            }

        }

        private Notification buildNotificationCompat(String text, PendingIntent pendingIntent, Bundle extras, int notificationId, CallInvite callInvite = null)
        {
            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "buildNotification");
                Intent rejectIntent = new Intent(Application.Context, typeof(IncomingCallNotificationService));
                rejectIntent.SetAction("ACTION_REJECT");
                rejectIntent.PutExtra("INCOMING_CALL_INVITE", (IParcelable)callInvite);
                rejectIntent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                PendingIntent piRejectIntent = PendingIntent.GetService(Application.Context, notificationId, rejectIntent, PendingIntentFlags.UpdateCurrent);
                PendingIntent piAcceptIntent = null;

                bool IsAlive = isAppAlive();
                Log.Debug(TAG, "IsAlive :" + IsAlive);

                if (IsAlive)
                {
                    Log.Debug(TAG, "Alive");

                    Intent intent = new Intent(Application.Context, typeof(MainActivity));
                    intent.SetAction("ACTION_ACCEPT");
                    intent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                    intent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                    intent.AddFlags(ActivityFlags.SingleTop);
                    piAcceptIntent = PendingIntent.GetActivity(Application.Context, notificationId, intent, PendingIntentFlags.UpdateCurrent);

                }
                else
                {
                    Log.Debug(TAG, "Destroyed");

                    Intent intent = new Intent(Application.Context, typeof(CallInProgressActivity));
                    intent.SetAction("ACTION_ACCEPT");
                    intent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                    intent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                    intent.AddFlags(ActivityFlags.ClearTask);
                    piAcceptIntent = PendingIntent.GetActivity(Application.Context, notificationId, intent, PendingIntentFlags.UpdateCurrent);
                    App.Instance?.AppAudio?.Stop();
                    SoundManager.getInstance().StopMediaPlayer();
                    SoundManager.getInstance().PlayMp3FromAssets();
                }

                var acceptText = new SpannableString("Answer");
                acceptText.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.ForestGreen), 0, acceptText.Length(), 0);

                var declineText = new SpannableString("Decline");
                declineText.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Red), 0, declineText.Length(), 0);

                var notificationBuilder = new AndroidX.Core.App.NotificationCompat.Builder(this)
                            .SetSmallIcon(Resource.Mipmap.ic_launcherPhone)
                            .SetContentText("Incoming voice call")
                            .SetContentTitle(text)
                            .SetCategory(Notification.CategoryCall)
                            .SetExtras(extras)
                            .SetAutoCancel(true)
                            .SetOngoing(true)
                            .AddAction(Resource.Drawable.tw__ic_logo_default, declineText, piRejectIntent)
                            .AddAction(Resource.Drawable.tw__ic_logo_blue, acceptText, piAcceptIntent)
                            .SetFullScreenIntent(pendingIntent, true);

                return notificationBuilder.Build(); ;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return null;
            }

        }

        private Notification buildProgressNotificationCompat(String text, PendingIntent pendingIntent, Bundle extras, int notificationId, CallInvite callInvite = null)
        {

            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "buildNotification");

                Intent hangupIntent = new Intent(Application.Context, typeof(IncomingCallNotificationService));
                hangupIntent.SetAction("ACTION_HANG_UP");
                if (callInvite != null)
                {
                    hangupIntent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                    hangupIntent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                }
                else
                {
                    hangupIntent.PutExtra("OUTGOING_CALL_NOTIFICATION_ID", notificationId);
                }
                PendingIntent piHangupIntent = PendingIntent.GetService(Application.Context, notificationId, hangupIntent, PendingIntentFlags.UpdateCurrent);
       

                var hangupText = new SpannableString("Hang up");
                hangupText.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Red), 0, hangupText.Length(), 0);

                var notificationBuilder = new AndroidX.Core.App.NotificationCompat.Builder(this)
                            .SetSmallIcon(Resource.Mipmap.ic_launcherPhone) 
                            .SetContentText("Ongoing voice call")
                            .SetContentTitle(text)
                            .SetCategory(Notification.CategoryCall)
                            .SetExtras(extras)
                            .SetAutoCancel(true)
                            .SetOngoing(true)
                            .AddAction(Resource.Drawable.tw__ic_logo_default, hangupText, piHangupIntent) 
                            .SetFullScreenIntent(pendingIntent, true);

                return notificationBuilder.Build(); ;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return null;
            }
        }

        public static bool IsAppAlive(Context context, string packageName)
        {
            try
            {
                LogService.DebugLog(TAG, "IsAppAlive");
                ActivityManager activityManager = (ActivityManager)context.GetSystemService(Context.ActivityService);
                IList<ActivityManager.RunningAppProcessInfo> procInfos = activityManager.RunningAppProcesses;
                if (procInfos != null)
                {
                    foreach (ActivityManager.RunningAppProcessInfo processInfo in procInfos)
                    {
                            if (processInfo.ProcessName.Equals(packageName))
                            {
                                return true;
                            }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return false;
            }
        }

        [TargetApi(Value = 26)]
        private string createChannel(Android.App.NotificationImportance channelImportance)
        {
            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "createChannel");
                NotificationChannel callInviteChannel = new NotificationChannel("notification-channel-high-importance",
                        "Primary Voice Channel", Android.App.NotificationImportance.High);
                String channelId = "notification-channel-high-importance";

                if (channelImportance == Android.App.NotificationImportance.Low)
                {
                    callInviteChannel = new NotificationChannel("notification-channel-low-importance",
                                "Primary Voice Channel", Android.App.NotificationImportance.Low);
                    channelId = "notification-channel-low-importance";
                }
                callInviteChannel.LightColor = (int)Android.Graphics.Color.Green;
                callInviteChannel.LockscreenVisibility = NotificationVisibility.Private;
                NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
                notificationManager.CreateNotificationChannel(callInviteChannel);
                return channelId;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return null;
            }
            
        }

        private void accept(CallInvite callInvite, int notificationId)
        {
            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "accept");
                endForeground();             
                setCallInProgressNotification(callInvite, notificationId, true);
                Intent activeCallIntent = new Intent(this, typeof(MainActivity));
                activeCallIntent.AddFlags(ActivityFlags.SingleTop);
                activeCallIntent.AddFlags(ActivityFlags.NewTask);
                activeCallIntent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                activeCallIntent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                activeCallIntent.SetAction("ACTION_ACCEPT");
                StartActivity(activeCallIntent);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }         
        }

        private void outbound(int notificationId)
        {
            try
            {
                Logger.Trace("");
                StartForeground(notificationId, createOutboundNotification(notificationId));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void reject(CallInvite callInvite)
        {
            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "reject");
                MainActivity.activeCallInvite = null;
                callInvite.Reject(Application.Context);
                App.Instance?.AppAudio?.Stop();
                if (!isAppAlive())
                {
                    SoundManager.getInstance().StopMediaPlayer();
                }
                CallService.CallRejectPop();
                StopSelf();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                StopSelf();
            }
        }

        private void hangUp()
        {
            try
            {
                if (CallService.activeCall != null)
                {
                    CallService.activeCall.Disconnect();
                    CallService.activeCall = null;
                }
                else
                {
                    StopSelf();
                }
                
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void handleCancelledCall(Intent intent)
        {
            try
            {
                Logger.Trace("");

                LogService.DebugLog(TAG, "IncomingCallNotificationService  handleCancelledCall");

                if (!isAppAlive())
                {
                    Log.Debug(TAG, "handleCancelledCall !IsAlive");
                    SoundManager.getInstance().StopMediaPlayer();
                }

                LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);
                StopSelf();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        void handleIncomingCall(CallInvite callInvite, int notificationId)
        {
            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "handleIncomingCall");
                setCallInProgressNotification(callInvite, notificationId);
                sendCallInviteToActivity(callInvite, notificationId);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        public void endForeground()
        {
            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "endForeground");
                StopForeground(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        public void setCallInProgressNotification(CallInvite callInvite, int notificationId, bool CallConnected = false)
        {
            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "setCallInProgressNotification");
                if (isAppVisible())
                {
                    Log.Info(TAG, "setCallInProgressNotification - app is visible.");
                    StartForeground(notificationId,
                            createNotification(callInvite, notificationId, Android.App.NotificationImportance.Low, CallConnected));
                }
                else
                {
                    Log.Info(TAG, "setCallInProgressNotification - app is NOT visible.");
                    StartForeground(notificationId,
                            createNotification(callInvite, notificationId, Android.App.NotificationImportance.High, CallConnected));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        async void sendCallInviteToActivity(CallInvite callInvite, int notificationId)
        {
            try
            {
                Logger.Trace("");
                LogService.DebugLog(TAG, "sendCallInviteToActivity NewTask");
                MainActivity.activeCallInvite = callInvite;

                if (!isAppAlive())
                {
                    LogService.DebugLog(TAG, "sendCallInviteToActivity !isAppAlive()");
                    return;
                }

                if (!isAppVisible())
                {
                    LogService.DebugLog(TAG, "sendCallInviteToActivity isAppVisible()");
                    App.Instance.oIncomingCallPage.oIncomingCallPageViewModel.CallerDisplayName = !string.IsNullOrEmpty(CallService.CallerName) ? CallService.CallerName : DeviceContacts.GetUserContact(CallService.CallerNumber);
                    App.Instance.oIncomingCallPage.oIncomingCallPageViewModel.CalleeDisplayName = !string.IsNullOrEmpty(CallService.CalleeName) ? CallService.CalleeName : CallService.CalleeNumber;
                    if (PopupNavigation.Instance.PopupStack.Any())
                    {
                        PopupNavigation.Instance.PopAllAsync(true);
                    }
                    await App.Instance.oMasterDetailedPage.Navigation.PushModalAsync(App.Instance.oIncomingCallPage, AppSettings.Animations);
                    return;
                }

                LogService.DebugLog(TAG, "sendCallInviteToActivity else");
                Intent intent = new Intent(Application.Context, typeof(MainActivity));
                intent.SetAction("ACTION_INCOMING_CALL");
                intent.PutExtra("INCOMING_CALL_NOTIFICATION_ID", notificationId);
                intent.PutExtra("INCOMING_CALL_INVITE", callInvite);
                intent.AddFlags(ActivityFlags.SingleTop);
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
            }
        }

        bool isAppVisible()
        {
            try
            {
                LogService.DebugLog(TAG, "isAppVisible");
                return ProcessLifecycleOwner
                        .Get()
                        .Lifecycle
                        .CurrentState
                        .IsAtLeast(Lifecycle.State.Started);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return false;
            }
        }

        bool isAppAlive()
        {
            try
            {
                LogService.DebugLog(TAG, "isAppFinishing");
                return MainActivity.mainContext != null && !MainActivity.mainContext.IsFinishing;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                LogService.ErrorLog(TAG, ex);
                return false;
            }
        }

        [BroadcastReceiver(Enabled = true, Exported = false)]
        [IntentFilter(new[] { "android.media.RINGER_MODE_CHANGED" })]
        public class RingerModeChangedReceiver : BroadcastReceiver
        {
         
            public override void OnReceive(Context context, Intent intent)
            {
                try

                {
                    Logger.Trace("");
                    if (intent.Action == "android.media.RINGER_MODE_CHANGED")
                    {
                        int ringMode = intent.GetIntExtra("android.media.EXTRA_RINGER_MODE", -1);
                        if (ringMode == (int)Android.Media.RingerMode.Silent)
                        {
                            LogService.DebugLog(TAG, "Silent");
                            SoundManager.getInstance().StopMediaPlayer();
                        }
                        else if (ringMode == (int)Android.Media.RingerMode.Vibrate)
                        {
                            LogService.DebugLog(TAG, "Vibrate");
                            SoundManager.getInstance().StopMediaPlayer();
                        }
                        else if (ringMode == (int)Android.Media.RingerMode.Normal)
                        {
                            LogService.DebugLog(TAG, "Loud");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    LogService.ErrorLog(TAG, ex);
                }
            }

        }

        public class SoundManager
        {
            static SoundManager instance;
            MediaPlayer mediaPlayer;

            public static SoundManager getInstance()
            {
                try
                {
                    if (instance == null)
                    {
                        instance = new SoundManager();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    LogService.ErrorLog(TAG, ex);
                }

                return instance;
            }

            public void PlayMp3FromAssets()
            {
                try
                {
                    Logger.Trace("");
                    LogService.DebugLog(TAG, "PlayMp3FromAssets");
                    var ringModeCheck = getInstance().RingerModeCheck();
                    if (ringModeCheck != (int)Android.Media.RingerMode.Normal)
                    {
                        return;
                    }
                    LogService.DebugLog(TAG, "ringModeCheck = " + ringModeCheck);
                    var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                    var audioFilename = prefs.GetString("AUDIO_FILE", "");
                    AssetManager assets = context.Assets;
                    var filename = !string.IsNullOrEmpty(audioFilename) ? "Sounds/ringtones/" + audioFilename.ToLower() + ".mp3" : "Sounds/ringtones/ring1.mp3";
                    LogService.DebugLog(TAG, "fileName = " + filename);
                    using (var fd = assets.OpenFd(filename))
                    {
                        mediaPlayer = new MediaPlayer();
                        mediaPlayer.SetDataSource(fd.FileDescriptor, fd.StartOffset, fd.Length);
                        mediaPlayer.Prepare();
                        mediaPlayer.Start();
                        mediaPlayer.Looping = true;
                        Log.Debug(TAG, "mediaPlayer.Start = " + filename);
                        mediaPlayer.Completion += (sender, args) => { }; ;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    LogService.ErrorLog(TAG, ex);
                }
            }

            public void StopMediaPlayer()
            {
                try
                {
                    Logger.Trace("");
                    LogService.DebugLog(TAG, "StopMediaPlayer");
                    if (mediaPlayer != null)
                    {
                        mediaPlayer.Release();
                        mediaPlayer = null;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    LogService.ErrorLog(TAG, ex);
                }
               
            }

            public int RingerModeCheck()
            {
                try
                {
                var audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);
                var ringMode = audioManager.RingerMode;
                return ringMode == Android.Media.RingerMode.Normal ? (int)Android.Media.RingerMode.Normal
                    : ringMode == Android.Media.RingerMode.Vibrate ? (int)Android.Media.RingerMode.Vibrate
                    : (int)Android.Media.RingerMode.Silent;
                }
                    catch (Exception ex)
                {
                    Logger.Error(ex);
                    return -1;
                }
            }
        }
       
    }


}
