/*
 * Keeps process-wide session figures in public static fields that any code can read and overwrite,
 * with no locking. The UTC times are captured when the class is first touched, because static
 * initializers run in declaration order before the static constructor, which then calls Init.
 */
using System;
using NLog;

namespace CalbeVio.Helper
{
    /// <summary>
    /// Static stats about the application session
    /// </summary>
    public static class AppStats
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// UTCs the start time.
        /// </summary>
        public static DateTime UTCStartTime = DateTime.UtcNow;
        public static DateTime UTCSleepTime = DateTime.UtcNow;
        public static DateTime UTCResumeTime = DateTime.UtcNow;
        public static DateTime? UTCLoginTime = null;
        public static DateTime UTCLastContactsRefreshTime = DateTime.MinValue;

        /// <summary>
        /// Run Count, AKA sleep/resume.
        /// </summary>
        public static int RunCount = 1;
        public static int ErrorCount = 0;
        public static int CallCount = 0;
        public static int LoginCount = 0;
        public static int LoginAttempts = 0;
        public static int LastUpdateId = 0;

        /// <summary>
        /// True only while RunCount still holds its starting value of 1.
        /// </summary>
        public static bool FirstRun { get { return RunCount == 1; } }

        /// <summary>
        /// Gives elapsed seconds since UTCStartTime. Convert.ToInt32 rounds to nearest with halves
        /// to even, so 90.6 s gives 91 and 90.5 s gives 90.
        /// </summary>
        public static int RunSeconds { get { return Convert.ToInt32(DateTime.UtcNow.Subtract(UTCStartTime).TotalSeconds); } }

        /// <summary>
        /// A read returns the stored value and then resets it to false, so only the first read
        /// after it is set true returns true.
        /// </summary>
        public static bool AllowOncePerLogin { get { var ret = allowOncePerLogin; allowOncePerLogin = false; return ret; } set { allowOncePerLogin = value; } }
        private static bool allowOncePerLogin = true;

        public static bool IsPromptOpened = false;

        /// <summary>
        /// Evaluated once during type initialization, while LoginCount is still 0, so it starts
        /// true and does not follow later changes to LoginCount.
        /// </summary>
        public static bool FirstLogin { get; set; } = LoginCount == 0;

        public static bool UpdateRun { get; set; } = false;
        public static bool UpgradeRun { get; set; } = false;
        public static string LastRunAppVersion { get; set; } = AssemblyInfoDetail.VersionFull;

        static AppStats()
        {
            Init();
        }

        /// <summary>
        /// Always returns true, because nothing inside the try block can throw.
        /// </summary>
        public static bool Init()
        {
            bool ok = false;
            try
            {
                ok = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return ok;
        }
    }
}
