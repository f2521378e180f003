using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NLog;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    /// <summary>
    /// Application wide constants and the few flags shared between pages.
    /// </summary>
    public static class AppConstants
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region Hidden Strings
        /// <summary>
        /// Passphrase of the settings saved encrypted in Application.Current.Properties.
        /// AppEncryptKey is a const, so its value is available here even though it is declared below.
        /// </summary>
        public static string StoragePassPhrase = StringCipher.Decrypt("<ENCRYPTED_STORAGE_PASSPHRASE>", AppEncryptKey);

        /// <summary>
        /// Passphrase of the registration name the server sends encrypted in SIPRegistrationProfile.
        /// </summary>
        public static string SIPRegProfilePassPhrase = StringCipher.Decrypt("<ENCRYPTED_SIP_REG_PROFILE_PASSPHRASE>", AppEncryptKey);

        private const string AppEncryptKey = "<APP_ENCRYPT_KEY>";
        #endregion

        #region Device
        /// <summary>
        /// Identifies this installation to the server (uid). Made once and kept in the app's properties
        /// (AppSettings saves it under "DeviceId"), so it stays the same across restarts.
        /// </summary>
        public static string DeviceId = Application.Current?.Properties.TryGetValue("DeviceId", out object StoredDeviceId) == true
            ? StoredDeviceId.ToString()
            : Guid.NewGuid().ToString().ToUpper();

        /// <summary>
        /// MessagingCenter message that carries the push token from the platform.
        /// </summary>
        public const string DeviceTokenKey = "DeviceToken";
        public static string DeviceTokenValue = "";

        /// <summary>
        /// Twilio push credential of the app, sent with the JWT request.
        /// </summary>
        public const string pushCredentialSid = "YOUR_PUSH_CREDENTIAL_SID";

        public static bool IsPushNotificationEventSubscribed = false;
        public static bool IsNotificationOpened = false;
        public static bool DeviceBackPressed = false;

        public static AppStates.AVAudioSessionCategory LastAudioSessionCategery = AppStates.AVAudioSessionCategory.SoloAmbient;
        #endregion

        #region Users And Contacts
        /// <summary>
        /// Lower-case user names given developer mode at login.
        /// </summary>
        public static List<string> AppDevelopers = new List<string>();

        /// <summary>
        /// Lower-case names of the service entries carriers put in the device contacts; such contacts are not listed.
        /// </summary>
        public static List<string> ContactIgnores = new List<string> { "#bal", "#min", "#pmt", "#data", "customer care", "voice mail", "voicemail" };
        #endregion

        #region Intervals And Quantities
        public static int RefreshContactsInterval = (int)TimeSpan.FromMinutes(5).TotalMilliseconds;
        public static int SystemMainenanceInterval = (int)TimeSpan.FromHours(1).TotalMilliseconds;

        /// <summary>
        /// How many available numbers one search asks for.
        /// </summary>
        public const int BravetoQuantity = 10;
        public const int MaxGreetingCharacterCount128 = 128;
        #endregion

        #region Pages
        /// <summary>
        /// The pages of the number configuration menu: page name to its icon.
        /// </summary>
        public static Dictionary<string, string> AppConfiguration = new Dictionary<string, string>
        {
            { "Settings", "resource://CalbeVio.Resource.ic_menu_settings.svg" },
            { "Voicemail", "resource://CalbeVio.Resource.ic_tab_voice.svg" },
            { "Call\nNotification", "resource://CalbeVio.Resource.ic_callnotification.svg" },
            { "Fax\nReceipt", "resource://CalbeVio.Resource.ic_faxreceipt.svg" },
            { "Call\nRecording", "resource://CalbeVio.Resource.ic_call_rec.svg" },
            { "Business\nHours", "resource://CalbeVio.Resource.ic_businesshours.svg" },
            { "Call\nForwarding", "resource://CalbeVio.Resource.ic_callforwarding.svg" },
            { "Text\nMessaging", "resource://CalbeVio.Resource.ic_messaging.svg" },
            { "Blocked\nCallers", "resource://CalbeVio.Resource.ic_call_blocked.svg" }
        };

        public static bool IsAnimated = true;
        public static bool InCallsPage = false;
        public static bool InContactsPage = false;
        public static bool SubscribeHistoryTab = false;
        public static bool AllVumbersPopupOpened = false;
        public static string AllVumbersResult = string.Empty;

        /// <summary>
        /// The text list is shown top down, not rotated.
        /// </summary>
        public static double RotationValueForSMSList = 0;

        /// <summary>
        /// The greetings a number has.
        /// </summary>
        public static List<string> VoiceType = new List<string> { "VoiceMail", "Announcement", "Whisper", "Caller" };
        #endregion

        #region Texts
        public const string AlertOkTxt = "OK";
        public const string ContactValidation = "Please enter a valid number of 8 to 10 digits";
        public const string WaitForContacts = "Loading contacts, please wait...";
        public const string RecordingInProgress = "Recording in progress";
        public const string RecordingNotUploaded = "Recording not uploaded";
        public const string RecordingExit = "Are you sure you want to exit?";
        #endregion

        #region Methods
        /// <summary>
        /// Formats a phone number as it is typed, for the dialing region (e.g. "5186810000" gives
        /// "(518) 681-0000"). Text that is not a phone number comes back as typed.
        /// </summary>
        public static string FormatText(string Text)
        {
            string sFormatted = Text;
            try
            {
                if (!string.IsNullOrEmpty(Text))
                {
                    var oAsYouTypeFormatter = PhoneNumbersFormat.oPhoneNumberUtil.GetAsYouTypeFormatter(AppSettings.DialingFromRegion);
                    foreach (char c in Text)
                    {
                        sFormatted = oAsYouTypeFormatter.InputDigit(c);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return sFormatted;
        }

        /// <summary>
        /// True when both objects serialize to the same JSON.
        /// </summary>
        public static bool JSONEquals(object obj1, object obj2)
        {
            return JsonConvert.SerializeObject(obj1) == JsonConvert.SerializeObject(obj2);
        }
        #endregion
    }
}
