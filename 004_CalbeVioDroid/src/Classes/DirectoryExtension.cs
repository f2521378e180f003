/*
 * Implements IDirectoryExtension for Android with three methods that each write a debug entry to
 * the class logger and then return false. Callers on this platform therefore get false for
 * extension reloads and for caller ID and phone number saves, whatever arguments they pass. Each
 * try block turns an exception from logging into an error entry, so no exception reaches the
 * caller.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Util;
using NLog;
using System;
using System.Collections.Generic;
using Uri = Android.Net.Uri;
namespace CalbeVio.Droid.Classes
{
    public class DirectoryExtension : Interfaces.IDirectoryExtension
    {
        static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        public bool ReloadExtension(string ExtensionId)
        {
            var bresult = false;
            try
            {
                Logger.Debug("");
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
            return bresult;
        }

        public bool SaveCallerID(string PhoneNumber , string Description)
        {
            var bresult = false;
            try
            {
                Logger.Debug("");
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
            return bresult;
        }

        public bool SavePhoneNumbers(Dictionary<string, string> PhoneNumbers)
        {
            var bresult = false;
            try
            {
                Logger.Debug("");
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
            return bresult;
        }
    }
}
