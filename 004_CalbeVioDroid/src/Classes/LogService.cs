/*
 * Static wrappers that write to Android logcat. Error entries keep only the exception message,
 * without the stack trace.
 */
using Android.Util;

namespace CalbeVio.Droid.Classes
{
    public class LogService
    {
        public static void ErrorLog(string tag, System.Exception Ex)
        {
            Log.Error(tag, "Error = " + Ex.Message);
        }
        public static void DebugLog(string tag, string message)
        {
            Log.Debug(tag, message);
        }
    }
}
