using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using NLog.Targets.Wrappers;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    /// <summary>
    /// NLog targets of the app: the log receiver web service and, when logging to file is on, a file
    /// in the platform's log folder.
    /// </summary>
    public static class AppLogging
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string LogReceiverPath = "LogReceiverService.svc/ReceiveLogEntry2";
        private const string URL_LogReceiver = "https://logreceiver.braveto.example/" + LogReceiverPath;
        private const string LogNamespace = "http://braveto.example";
        private const string LogFileName = "Braveto.log";
        private const string LogMessageLayout = "${date:format=HH\\:mm\\:ss.ff} ${level:uppercase=true:padding=5} |${threadid:padding=3}| ${gdc:clientip} |${gdc:username}| ${callsite:className=True:includeNamespace=False:fileName=False:includeSourcePath=False:methodName=True:cleanNamesOfAnonymousDelegates=True:cleanNamesOfAsyncContinuations=True}() ${message}";

        /// <summary>
        /// The log receiver target, wrapped to send asynchronously.
        /// </summary>
        public static AsyncTargetWrapper oAsyncTargetWrapperWS;

        /// <summary>
        /// Sets the targets at AppSettings.LogLevel. The log receiver follows the API root setting: with
        /// the local host API of the test settings it is on that host, else the log receiver service.
        /// </summary>
        public static void ConfigureNLogTargets()
        {
            try
            {
                string LogUrl = URL_LogReceiver;
                if (AppSettingsPageViewModel.appTestMode && TestSettingsPageViewModel.useBravetoApiLocalHost)
                {
                    LogUrl = new Uri(new Uri(TestSettingsPageViewModel.strLocalHostURL), "/" + LogReceiverPath).ToString();
                }

                WebServiceTarget oWebServiceTarget = new WebServiceTarget();
                oWebServiceTarget.Url = new Uri(LogUrl);
                oWebServiceTarget.MethodName = "ReceiveLogEntry2";
                oWebServiceTarget.Namespace = LogNamespace;
                oWebServiceTarget.Protocol = WebServiceProtocol.HttpGet;

                oWebServiceTarget.Parameters.Add(new MethodCallParameter("Level", "${level}"));
                oWebServiceTarget.Parameters.Add(new MethodCallParameter("App", "Braveto." + Device.RuntimePlatform + "_" + AssemblyInfoDetail.VersionFull));
                oWebServiceTarget.Parameters.Add(new MethodCallParameter("InstallationId", "${gdc:installationid}"));
                oWebServiceTarget.Parameters.Add(new MethodCallParameter("AccountNo", "${gdc:accountno}"));
                oWebServiceTarget.Parameters.Add(new MethodCallParameter("UserName", "${gdc:username}"));
                oWebServiceTarget.Parameters.Add(new MethodCallParameter("Message", LogMessageLayout));

                oAsyncTargetWrapperWS = new AsyncTargetWrapper();
                oAsyncTargetWrapperWS.WrappedTarget = oWebServiceTarget;

                LogLevel oLogLevel = LogLevel.FromString(AppSettings.LogLevel);
                LoggingConfiguration oLoggingConfiguration = new LoggingConfiguration();
                oLoggingConfiguration.AddRule(oLogLevel, LogLevel.Fatal, oAsyncTargetWrapperWS);

                if (AppSettings.LogToFile)
                {
                    FileTarget oFileTarget = new FileTarget();
                    oFileTarget.FileName = GetLogFileName();
                    oFileTarget.Layout = LogMessageLayout;
                    oLoggingConfiguration.AddRule(oLogLevel, LogLevel.Fatal, oFileTarget);
                }

                LogManager.Configuration = oLoggingConfiguration;
                Logger.Debug("Log receiver: " + LogUrl);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Full path of the log file, in the platform's log folder.
        /// </summary>
        public static string GetLogFileName()
        {
            return Path.Combine(App.Instance.oFileHelper.GetLogFilePath(), LogFileName);
        }
    }
}
