using Acr.UserDialogs;
using FFImageLoading.Forms;
using MimeKit;
using NLog;
using Plugin.AudioRecorder;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Security.Cryptography;
using Plugin.SimpleAudioPlayer.Abstractions;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;
using CalbeVio.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CalbeVio.Helper.AppStates;

namespace CalbeVio.ViewModels
{
    public partial class ConfigurePageViewModel : BindableObject
    {
        async void OnAddFaxBtnTapped(object obj)
        {
            try
            {
                if (FaxLstEmails.Any(i => i.EditEntry))
                {
                    return;
                }

                var myEntry = obj as Entry;
                var myEmail = myEntry.BindingContext as FaxNotificationEmail;

                myEmail.EditEntry = true;
                myEmail.EnableEditOption = true;
                FaxEntryEditable = true;

                var indexof = FaxLstEmails.IndexOf(myEmail);
                for (int i = 0; i < FaxLstEmails.Count; i++)
                {
                    if (FaxLstEmails[i].EditEntry && indexof == i)
                    {
                        FaxLstEmails[i].EditEntry = true;
                    }
                    else
                    {
                        FaxLstEmails[i].EditEntry = false;
                        FaxLstEmails[i].EnableEditOption = false;
                    }
                }

                myEntry.Focus();
                if (Device.RuntimePlatform == "Android")
                {
                    myEntry.CursorPosition = myEmail.Email.Length;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
    public static class FileSizeFormatter
    {
        private static readonly string[] suffixes =
            {"Bytes", "KB", "MB", "GB", "TB", "PB"};

        public static string FormatSize(Int64 bytes)
        {
            int counter = 0;
            decimal number = (decimal)bytes;
            while (Math.Round(number / 1024) >= 1)
            {
                number = number / 1024;
                counter++;
            }
            return string.Format("{0:n1}{1}", number, suffixes[counter]);
        }
    }

}
