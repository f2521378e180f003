/*
 * Gives shared code, through the dependency service, a file path in local app data, the downloads
 * folder name and the log folder.
 */
using NLog;
using System;
using CalbeVio.Droid.Classes;
using CalbeVio.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(FileHelper))]
namespace CalbeVio.Droid.Classes
{
    public class FileHelper : IFileHelper
    {
        static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        public string GetLocalFilePath(string sFileName)
        {
            try
            {
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                // Any exception is logged and null is returned, so callers must handle null.
                return System.IO.Path.Combine(path, sFileName);
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
                return null;
            }               
        }

        public string GetDownloadPath()
        {
            // This is Android's downloads folder name constant, not an absolute path.
            return Android.OS.Environment.DirectoryDownloads;
        }

        public string GetLogFilePath()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
        }
    }
}
