// Stand-in for Plugin.FirebaseCrashlytics (the NuGet package is not served here): CrossFirebaseCrashlytics.Current.
// HandleUncaughtException, which here writes every unhandled exception (and unobserved task exception) to crash.log in
// the device's data folder instead of sending it to Firebase.
using System;
using System.IO;
using System.Threading.Tasks;
using DeviceHub;

namespace Plugin.FirebaseCrashlytics
{
    public static class CrossFirebaseCrashlytics
    {
        public static CrashLog Current { get; } = new CrashLog();
    }

    public sealed class CrashLog
    {
        static readonly object Gate = new object();
        bool handling;

        /// <summary>From now on unhandled exceptions are written to crash.log in the data folder.</summary>
        public void HandleUncaughtException(bool shouldThrowFormattedException = true)
        {
            lock (Gate)
            {
                if (handling) return;
                handling = true;
            }
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Write("unhandled", e.ExceptionObject as Exception);
            TaskScheduler.UnobservedTaskException += (s, e) => Write("unobserved task", e.Exception);
        }

        static void Write(string kind, Exception exception)
        {
            try
            {
                lock (Gate)
                    File.AppendAllText(Phone.PathOf("crash.log"),
                        $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fff}Z {kind}: {exception}{Environment.NewLine}");
            }
            catch (IOException)
            {
            }
        }
    }
}
