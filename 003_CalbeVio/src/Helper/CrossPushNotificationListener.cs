/*
 * Handles push-notification plugin events: incoming and opened notifications, token refreshes,
 * deletions and errors. When the app is authenticated and not sleeping, a received notification
 * broadcasts the CheckNewTexts command through MessagingCenter so subscribers can look for new
 * messages. Opening a notification sets AppConstants.IsNotificationOpened and
 * IsOpenFromNotification, then chooses between the recent view and the message thread, with
 * different rules on Android and iOS. A refreshed token is forwarded to the app's API together
 * with the push type and sandbox settings. Every handler catches and logs its own exceptions, so
 * none propagates back into the plugin.
 */
using NLog;
using Plugin.DeviceInfo;
using Plugin.PushNotification;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    public class CrossPushNotificationListener
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public static List<object> checkList = new List<object>();
        #nullable enable
        public static async void OnNotificationReceived(object source, PushNotificationDataEventArgs e)
        {
            try
            {
                if (App.Instance.AppStates.Authenticated && !App.Instance.AppStates.Sleeping)
                {
                    MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.CheckNewTexts.ToString());
                }
                // Each dictionary entry is written in KeyValuePair form, "[key, value]", and the
                // entries are separated by commas.
                Logger.Debug(string.Join(", ", e?.Data));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Plain field holder for push payload values; badge starts as "0" when not filled in.
        /// </summary>
        public class SMSPush
        {
            public string Sender;
            public string Type;
            public string SMSID;
            public string contactLabel;
            public string ANI;
            public string alert;
            public string sound;
            public string badge = "0";
        }
        private static System.Timers.Timer aTimer;
        /// <summary>
        /// The two trailing parameters do not fit the Timer.Elapsed delegate, so this must be
        /// attached through a lambda that supplies them. If the contact update throws,
        /// PhNoWithNickName is not cleared.
        /// </summary>
        private static void MyElapsedMethod(Object sender, ElapsedEventArgs e, string PhNoNickName, string GivenNumber)
        {
            try
            {
                App.Instance.oContactHelper.UpdateBravetoContact("Braveto", PhNoNickName, GivenNumber);
                AppSettings.PhNoWithNickName = string.Empty;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        public static bool IsOpenFromNotification = false;
        public static void OnNotificationOpened(object source, PushNotificationResponseEventArgs e)
        {
            try
            {
                #region
                // A payload with more than one entry sets the flag; the iOS branch below reads it
                // to decide whether to open the message thread.
                if (e.Data.Count > 1)
                {
                    AppConstants.IsNotificationOpened = true;
                }
                else
                {
                    AppConstants.IsNotificationOpened = false;
                }
                // When the app is not authenticated, only the flag is updated and no navigation
                // happens.
                if (App.Instance.AppStates.Authenticated)
                {
                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            if (e?.Data != null)
                            {
                                // On Android, a multi-entry payload with INCOMING_CALL_INVITE goes
                                // to the recent view. Any other multi-entry payload opens the
                                // message thread and requests a text check, and a payload of zero
                                // or one entry goes to the recent view.
                                if (e.Data.Count > 1)
                                {
                                    if (e.Data.ContainsKey("INCOMING_CALL_INVITE"))
                                    {
                                        App.Instance.ShowRecent();
                                    }
                                    else
                                    {
                                        IsOpenFromNotification = true;
                                        App.Instance.ShowMessageThread();
                                        MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.CheckNewTexts.ToString());
                                    }
                                }
                                else
                                {
                                    App.Instance.ShowRecent();
                                }
                            }
                            break;
                        case Device.iOS:
                            #region
                            if (e?.Data != null)
                            {
                                // On iOS the invite key is checked first, whatever the payload
                                // size; otherwise the flag set above decides, e.g. a two-entry
                                // payload without the key opens the message thread.
                                if (e.Data.ContainsKey("INCOMING_CALL_INVITE"))
                                {
                                    App.Instance.ShowRecent();

                                }
                                else if (AppConstants.IsNotificationOpened)
                                {
                                    // Set before navigating; nothing in this class resets it to
                                    // false.
                                    IsOpenFromNotification = true;
                                    App.Instance.ShowMessageThread();
                                    MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.CheckNewTexts.ToString());
                                }
                                else
                                {
                                    App.Instance.ShowRecent();
                                }
                            }
                            #endregion
                            break;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        private static bool IsTextNotification(PushNotificationResponseEventArgs e)
        {
            bool isSMSNotification = false;
            try
            {
                #region
                // Identifier is logged before the null check, so a null e throws here and the
                // method returns false through the catch block.
                Logger.Debug($"Identifier: {e.Identifier}");
                if (e?.Data == null)
                {
                    return isSMSNotification;

                }
                foreach (KeyValuePair<string, object> item in e.Data)
                {
                    // Only string values are examined. The match ignores case and stops at the
                    // first value containing "sms" or "text", e.g. "New SMS" yields true.
                    if (item.Value is string)
                    {
                        if (item.Value.ToString().ToLower().Contains("sms") || item.Value.ToString().ToLower().Contains("text"))
                        {
                            isSMSNotification = true;
                            break;
                        }
                    }

                }
                #endregion

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return isSMSNotification;
        }
        public static void OnNotificationDeleted(object source, PushNotificationDataEventArgs e)
        {
            try
            {
                // Deletion only writes an empty debug entry.
                Logger.Debug("");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        public static async void OnTokenRefresh(object source, PushNotificationTokenEventArgs e)
        {
            try
            {
                string token = e?.Token;
                Logger.Debug("Token: " + e?.Token);
                // Blank or missing tokens are ignored without contacting the API.
                if (string.IsNullOrWhiteSpace(token))
                {
                    return;
                }
                else if (token.Contains("bytes="))
                {
                    // A token whose text contains "bytes=" is replaced by the stored
                    // AppConstants.DeviceTokenValue before sending.
                    token = AppConstants.DeviceTokenValue;
                }
                // If the API object does not exist yet, the token is dropped and this handler does
                // not retry.
                if (App.Instance.BravetoAPI != null)
                {
                    await App.Instance.BravetoAPI.PushNotification(token, AppSettings.PushType, AppSettings.PushSandBox);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Reads the input two characters at a time as hexadecimal bytes and maps each byte to one
        /// char, e.g. "414243" becomes "ABC". Blank input returns null. An odd length or a non-hex
        /// pair throws inside the loop, is logged, and also yields null.
        /// </summary>
        public static string HexStringToString(string HexString)
        {
            string ASCIIString = null;
            #region
            try
            {
                if (string.IsNullOrWhiteSpace(HexString))
                {
                    return ASCIIString;
                }
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < HexString.Length; i += 2)
                {
                    string hs = HexString.Substring(i, 2);
                    sb.Append(Convert.ToChar(Convert.ToByte(hs, 16)));
                }
                ASCIIString = sb.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            #endregion
            return ASCIIString;
        }
        public static void OnNotificationError(object source, PushNotificationErrorEventArgs e)
        {
            try
            {
                // Errors are logged only on physical devices that are not iOS; simulators and iOS
                // devices log nothing here.
                if (!CrossDevice.Device.IsSimulator && Device.RuntimePlatform != Device.iOS)
                {
                    Logger.Error(e.Message);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
