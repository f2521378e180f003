using System;
using System.Reflection;
using NLog;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    /// <summary>
    /// Description of the app and the device it runs on, for the logs.
    /// </summary>
    public static class AppInfos
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// One line per AssemblyInfoDetail property, then the platform and idiom.
        /// </summary>
        public static string AppInfoDesc
        {
            get
            {
                string s = null;
                try
                {
                    foreach (var pp in typeof(AssemblyInfoDetail).GetProperties(BindingFlags.Public | BindingFlags.Static))
                    {
                        s += "\n" + pp.Name + ": " + pp.GetValue(null, null);
                    }
                    s += "\nUserAgent: " + AssemblyInfoDetail.UserAgent;
                    s += "\nPlatform: " + Device.RuntimePlatform;
                    s += "\nIdiom: " + Device.Idiom;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                return s;
            }
        }
    }
}
