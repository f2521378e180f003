/*
 * Static helpers for a Xamarin.Forms app: a loading overlay and toasts, string and phone-number
 * parsing, encrypted token storage in the application property dictionary, navigation and modal
 * stack checks, random strings, and letter-to-keypad-digit translation. The loader is the only
 * shared state: ShowUserDialog and HideUserDialog must be called in pairs around a request,
 * because the static flag UserDialogLoading blocks a second loader and also mutes network-loss
 * toasts while it is set. Most methods catch every exception, log it through NLog and return a
 * default (false, empty string or null) rather than throwing.
 */
using NLog;
using System;
using System.Linq;
using System.Net;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using CalbeVio.Views;
using Acr.UserDialogs;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace CalbeVio.Helper
{
    public class Utilities
    {
        private readonly static NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set to false by ToastFlagUpdate; nothing else in this class sets it.
        /// </summary>
        public static bool IsToastEnabled;

        /// <summary>
        /// True from a successful ShowUserDialog until a HideUserDialog actually hides the loader;
        /// while true, further ShowUserDialog calls do nothing.
        /// </summary>
        public static bool UserDialogLoading = false;

        /// <summary>
        /// The loader currently or most recently shown; null until ShowUserDialog first succeeds,
        /// so an earlier HideUserDialog call throws inside its try block and only logs.
        /// </summary>
        public static Acr.UserDialogs.IProgressDialog uDialogs;

        /// <summary>
        /// This function will show the Progress/Loading UserDialog.
        /// 1. Call it when there's any API request going on.
        /// </summary>
        /// <param name="message"></param>
        public static void ShowUserDialog(string message)
        {
            try
            {
                // Only one loader at a time: a second call while one is showing is ignored, and an
                // empty message never shows a loader.
                if (!string.IsNullOrEmpty(message) && UserDialogLoading == false)
                {
                    if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS && App.Instance.oUtils.IsBackground())
                    {
                        //nothing to show the loader when the app is in between the transition 
                    }
                    else
                    {
                        Logger.Trace("Loader Started");
                        // The message becomes the dialog title, which HideUserDialog compares
                        // against to decide whether the loader may close.
                        uDialogs = Acr.UserDialogs.UserDialogs.Instance.Loading(message, null, null, true, MaskType.Gradient);
                        uDialogs.Show();
                        // The flag is set only after Show succeeds, so a failed Show leaves later
                        // calls free to retry.
                        UserDialogLoading = true;
                        Logger.Trace("Loader Shown");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// This function will hide the loading indicator if shown for any pending API request.
        /// 1. Call it when your request have finished it's job.
        /// </summary>
        public static void HideUserDialog()
        {
            try
            {
                // A loader whose title is AppStrings.TurningOnVoIP is left on screen, so a loader
                // started with that message survives ordinary HideUserDialog calls and
                // UserDialogLoading stays true.
                if (UserDialogLoading && uDialogs.IsShowing && uDialogs.Title != AppStrings.TurningOnVoIP)
                {
                    Logger.Trace("Loader Hide");
                    UserDialogLoading = false;
                    uDialogs.Hide();
                    Logger.Trace("Loader Hidden");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// This function will show the Toast Message when you call it.
        /// 1. Call it when there's any API request going on.
        /// </summary>
        /// <param name="message"></param>
        public static void ToastMessage(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                // The network-loss message is dropped while a loader is up; every other non-empty
                // message is always shown.
                if (message == AppStrings.NetworkNotConected)
                {
                    if (!UserDialogLoading)                   
                        Acr.UserDialogs.UserDialogs.Instance.Toast(message);
                    
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.Toast(message);
                }
            }
        }

        public static void ToastFlagUpdate()
        {
            IsToastEnabled = false;
        }

        /// <summary>
        /// Reads a value from "key=value" pairs joined by commas, matching the key
        /// case-insensitively; for "a=1,B=2" and key "b" it returns "2". The first match wins and
        /// only the part before any second '=' is returned, so "k=a=b" yields "a".
        /// </summary>
        public static string GetParameterValue(string sParameters, string sKey)
        {
            try
            {
                string[] arrParameters = sParameters.Split(',');
                foreach (var item in arrParameters)
                {
                    string[] paramValueArray = item.Split('=');
                    // A pair with no '=' whose whole text matches the key makes index 1 out of
                    // range; that is caught and the method returns "". A null sParameters ends the
                    // same way.
                    if (sKey.ToLower() == paramValueArray[0].ToLower())
                    {
                        return paramValueArray[1];
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return "";
        }

        /// <summary>
        /// Returns the text before the first ordinal occurrence of stopAt, e.g. "abc:def" with ":"
        /// gives "abc". A separator at index 0 counts as not found, so ":def" also gives an empty
        /// string.
        /// </summary>
        public static string GetUntilOrEmpty(string text, string stopAt)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                int charLocation = text.IndexOf(stopAt, StringComparison.Ordinal);

                if (charLocation > 0)
                {
                    return text.Substring(0, charLocation);
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Splits text at the first stopAt into {before, after}: "key:value" with ":" gives {"key",
        /// "value"}. A missing separator gives {"", whole text}; blank text gives {"", ""}; an
        /// exception (such as a null stopAt) makes the result null.
        /// </summary>
        public static string[] GetUntilOrEmptyArray(string text, string stopAt)
        {
            string[] resArray = null;
            string sTextTill = string.Empty;
            string sRemaingText = string.Empty;
            try
            {
                if (!String.IsNullOrWhiteSpace(text))
                {
                    int charLocation = text.IndexOf(stopAt, StringComparison.Ordinal);

                    if (charLocation > 0)
                    {
                        sTextTill = text.Substring(0, charLocation);
                    }

                    // When stopAt is absent, position falls back to 0 so the whole text goes into
                    // the second element.
                    int position = charLocation >= 0 ? charLocation + stopAt.Length : 0;
                    sRemaingText = text.Substring(position);
                }
                resArray = new string[2] { sTextTill, sRemaingText };
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return resArray;
        }

        /// <summary>
        /// Returns everything after the first occurrence of toBeSearched, e.g. "id=42" with "id="
        /// gives "42". This IndexOf overload uses the current culture, unlike the ordinal search in
        /// the two methods above.
        /// </summary>
        public static string GetStringAfterAWord(string text, string toBeSearched)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                int charLocation = text.IndexOf(toBeSearched);

                if (charLocation != -1)
                {
                    return text.Substring((charLocation + toBeSearched.Length));
                }
            }
            return String.Empty;
        }

        #region Login Token Management

        /// <summary>
        /// Returns true even when no tokens are stored; access_token or refresh_token is then null.
        /// It returns false only when an exception is caught, e.g. from StringCipher.Decrypt, and a
        /// token read before the failure may still hold its stored, undecrypted text.
        /// </summary>
        public static bool GetTokens(string PassPhrase, out string access_token, out string refresh_token)
        {
            bool bResult = false;
            access_token = "";
            refresh_token = "";
            try
            {
                // Tokens live under the keys "at" and "rt"; SaveTokens writes the same keys, so
                // both methods must use the same PassPhrase.
                access_token = Application.Current.Properties.ContainsKey("at") ? Application.Current.Properties["at"]?.ToString() : null;
                refresh_token = Application.Current.Properties.ContainsKey("rt") ? Application.Current.Properties["rt"]?.ToString() : null;


                if (!String.IsNullOrWhiteSpace(access_token))
                    access_token = StringCipher.Decrypt(access_token, PassPhrase);

                if (!String.IsNullOrWhiteSpace(refresh_token))
                    refresh_token = StringCipher.Decrypt(refresh_token, PassPhrase);

                bResult = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return bResult;
        }

        /// <summary>
        /// Both tokens are encrypted before either is written, so an encryption failure leaves the
        /// stored pair unchanged and returns false.
        /// </summary>
        public static bool SaveTokens(string PassPhrase, string access_token, string refresh_token)
        {
            bool bResult = false;
            try
            {
                access_token = StringCipher.Encrypt(access_token, PassPhrase);

                refresh_token = StringCipher.Encrypt(refresh_token, PassPhrase);


                // Overwrite an existing entry or add a new one, so repeated saves replace the
                // tokens instead of throwing on a duplicate key.
                if (Application.Current.Properties.ContainsKey("at"))
                    Application.Current.Properties["at"] = access_token;
                else
                    Application.Current.Properties.Add("at", access_token);

                if (Application.Current.Properties.ContainsKey("rt"))
                    Application.Current.Properties["rt"] = refresh_token;
                else
                    Application.Current.Properties.Add("rt", refresh_token);

                bResult = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return bResult;
        }

        #endregion

        #region Navigation Stack 
        /// <summary>
        /// Compares exact runtime types, so a subclass of PageType does not match. If the top page
        /// is not a ContentPage the cast throws, and the caught exception yields false.
        /// </summary>
        public static bool IsTopOfNavigationStack(ContentPage ParentPage, System.Type PageType)
        {
            bool bResult = false;
            try
            {
                var pageList = ParentPage.Navigation.NavigationStack;
                if (pageList.Count > 0)
                {
                    bResult = ((ContentPage)pageList[pageList.Count - 1]).GetType() == PageType;
                }


            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return bResult;
        }

        /// <summary>
        /// Scans the whole navigation stack for a page whose exact type is PageType; an empty stack
        /// gives false.
        /// </summary>
        public static bool IsOnNavigationStack(ContentPage ParentPage, System.Type PageType)
        {
            bool bResult = false;
            try
            {
                var pageList = ParentPage.Navigation.NavigationStack;
                if (pageList.Count > 0)
                {
                    foreach (var item in pageList)
                    {
                        if (item.GetType() == PageType)
                        {
                            bResult = true;
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return bResult;
        }

        /// <summary>
        /// Null-conditional access makes this return false while the master-detail page or its
        /// navigation is not yet available, such as during startup.
        /// </summary>
        public static bool IsTopOfModalStack(System.Type PageType)
        {
            bool bResult = false;
            try
            {
                //Crash at start NRE while trying to update stack when masterdetailpage not instantiated yet
                var pageList = App.Instance?.oMasterDetailedPage?.Navigation?.ModalStack;
                if (pageList != null && pageList.Count > 0)
                {
                    bResult = ((ContentPage)pageList[pageList.Count - 1]).GetType() == PageType;
                }


            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return bResult;
        }
        /// <summary>
        /// Same exact-type scan as IsOnNavigationStack but over the master-detail page's modal
        /// stack; if that page is not yet set, the resulting exception is caught and the method
        /// returns false.
        /// </summary>
        public static bool IsOnModalStack(System.Type PageType)
        {
            bool bResult = false;
            try
            {
                var pageList = App.Instance.oMasterDetailedPage.Navigation.ModalStack;
                if (pageList.Count > 0)
                {
                    foreach (var item in pageList)
                    {
                        if (item.GetType() == PageType)
                        {
                            bResult = true;
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return bResult;
        }
        #endregion

        /// <summary>
        /// This fucntion is for removing all ingnored characters from the non-formatted phone number
        /// instead of using regular expression ([D]) which doesnt work with apple devices. 
        /// Also removes the leading +1
        /// </summary>
        /// <param name="inPhoneNumber"></param>
        /// <param name="StripPlusOne"></param>
        /// <returns></returns>
        public static string StripNonNumeric(string inPhoneNumber, bool StripPlusOne = true)
        {
            // Blank input is returned as given, so whitespace-only text comes back unchanged and
            // null becomes "".
            if (string.IsNullOrWhiteSpace(inPhoneNumber))
                return inPhoneNumber ?? "";

            StringBuilder oReturnNumber = new StringBuilder();
            int iMinStrIndex = 0;
            try
            {
                inPhoneNumber = inPhoneNumber.TrimStart();
                // With StripPlusOne, one optional leading '+' and then one leading '1' are
                // skipped: "+1 (832) 123-4567" becomes "8321234567". A second '1' is kept, so
                // "11234" becomes "1234".
                if (StripPlusOne)
                {

                    //1. pass in + find first character and get out
                    if (inPhoneNumber.StartsWith("+"))
                    {
                        iMinStrIndex = iMinStrIndex + 1;
                    }
                    //2. pass in a 1 find the first charecter when it hits a none and get out
                    if (inPhoneNumber.Substring(iMinStrIndex).StartsWith("1"))
                    {
                        iMinStrIndex = iMinStrIndex + 1;
                    }

                }
                else if (inPhoneNumber.StartsWith("+"))
                {
                    iMinStrIndex = 1;
                    oReturnNumber.Append('+');
                }

                //3. or just pass in the phone number and get magically formatted.
                string sNewNum = inPhoneNumber.Substring(iMinStrIndex);

                for (int i = 0; i < sNewNum.Length; i++)
                {
                    if (Char.IsDigit(sNewNum[i]))
                        oReturnNumber.Append(sNewNum[i]);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return oReturnNumber.ToString();
        }

        /// <summary>
        /// This Function is used to generate a random string of the length passed to it.
        /// If length passed is 5 the we get a string of 5 characters.
        /// </summary>
        /// <param name="inNumChars"></param>
        /// <param name="inUseAlpha"></param>
        /// <param name="inUseNumeric"></param>
        /// <returns></returns>
        public static string GenerateRandomString(int inNumChars, bool inUseAlpha, bool inUseNumeric)
        {
            string retNewPW = null;
            string sPassword = null;
            try
            {
                RNGCryptoServiceProvider rngCrypt = new RNGCryptoServiceProvider();
                // Alpha with numeric draws 0 to 90 and keeps only 48 to 57 (10 values, a digit) or
                // 65 to 90 (26 values, a letter), redrawing otherwise, so about 10 in 36
                // characters are digits. Letters are uppercase A to Z only.
                if ((inUseAlpha) & (inUseNumeric))
                {
                    int getrnd = 0;
                    int i = 0;
                    do
                    {
                        getrnd = SecureNext(rngCrypt, 0x5B);
                        if ((getrnd > 0x2f) & (getrnd < 0x3a))
                        {
                            sPassword = sPassword + (char)((int)(SecureNext(rngCrypt, 10) + 0x30));
                            i++;
                        }
                        else if ((getrnd > 0x40) & (getrnd < 0x5B))
                        {
                            sPassword = sPassword + (char)((int)(SecureNext(rngCrypt, 0x1a) + 0x41));
                            i++;
                        }
                    }
                    while (i < inNumChars);
                }
                else if ((inUseAlpha) & ((inUseNumeric) == false))
                {
                    for (int i = 0; i < inNumChars; i++)
                    {
                        sPassword = sPassword + (char)((int)(SecureNext(rngCrypt, 0x1a) + 0x41));
                    }
                }
                else if ((inUseNumeric) & ((inUseAlpha) == false))
                {
                    for (int i = 0; i < inNumChars; i++)
                    {
                        sPassword = sPassword + (char)((int)(SecureNext(rngCrypt, 10) + 0x30));
                    }
                }
                // When neither alpha nor numeric is requested, sPassword is still null and so is
                // the result; the string-only branches with inNumChars of 0 also return null.
                retNewPW = sPassword;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return retNewPW;
        }

        /// <summary>
        /// Returns a uniform value in [0, maxValue) by rejection sampling: limit is the largest
        /// multiple of maxValue that fits below uint.MaxValue, and draws at or above it are retried
        /// so that no remainder is favoured. For maxValue 10, limit is 4294967290 and only the top
        /// five values are redrawn. maxValue must be positive, or the modulo throws.
        /// </summary>
        private static int SecureNext(RNGCryptoServiceProvider rng, int maxValue)
        {
            byte[] buffer = new byte[4];
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)maxValue);
            uint value;
            do
            {
                rng.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            }
            while (value >= limit);
            return (int)(value % (uint)maxValue);
        }

        /// <summary>
        /// Returns a Boolean, True it's connected else False
        /// </summary>
        public static bool NetworkConnected()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        /// <summary>
        /// This function is used to get a new session for the app without the use of GUID, 
        /// calls the Generate RandomString Method and takes (5 , True, True) as parameters 
        /// to genrate a mixed string of 5 characters
        /// </summary>
        public static string GetNewShortSession()
        {
            // Yields five uppercase letters or digits, e.g. a string such as "K7QZ2".
            return GenerateRandomString(5, true, true);
        }

        /// <summary>
        /// This function is used to convert bytes into megabyte
        /// </summary>
        /// <param name="bytes"></param>
        public static double ConvertBytesToMegabytes(Int64 bytes)
        {
            // Division is done in single precision and widened to double; 1048576 bytes gives 1.0
            // and 5242880 gives 5.0.
            return (bytes / 1024f) / 1024f;
        }
        /// <summary>
        /// 2048 kilobytes gives 2.0; like the byte version it uses single-precision division.
        /// </summary>
        public static double ConvertKilobytesToMegabytes(Int64 kilobytes)
        {
            return kilobytes / 1024f;
        }

        /// <summary>
        /// This function formats phone number into +1nxxnxxxxxx format
        /// (i.e. +18321234567) for sending to TropoServer.
        /// </summary>
        public static string FormattedE164Number(string mobileNumber)
        {
            string formattedMobileNumber = null;
            try
            {
                // Keeps digits, '+', '#' and ',', so those symbols count toward the length checks
                // below.
                formattedMobileNumber = new string(mobileNumber.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());
                // Exactly ten kept characters get "+1" prepended: "(832) 123-4567" becomes
                // "8321234567" and then "+18321234567".
                if (formattedMobileNumber.Length == 10)
                {
                    formattedMobileNumber = "+1" + formattedMobileNumber;
                }
                else if (formattedMobileNumber.Length > 10)
                {
                    var stripOutBeginningChar = formattedMobileNumber.Substring(formattedMobileNumber.Length - 10);
                    formattedMobileNumber = "+1" + stripOutBeginningChar;
                }
                else
                {
                    // Fewer than ten kept characters give null; a null mobileNumber throws inside
                    // the try and also ends as null.
                    formattedMobileNumber = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return formattedMobileNumber;
        }
        /// <summary>
        /// This function is used to check if the user is in login page or not.
        /// Retuns true if the user is in login page.
        /// </summary>
        public static bool InLoginPage()
        {
            // The login page counts whether it is the main page itself or the current page of a
            // NavigationPage main page; other containers return false.
            if (Application.Current.MainPage is LoginPage)
                return true;
            else if (Application.Current.MainPage is NavigationPage navPage &&
                navPage.CurrentPage is LoginPage)
                return true;
            else return false;
        }

        /// <summary>
        /// For Email Verification
        /// </summary>
        public static bool isValidEmail(string EmailAddress)
        {
            // Anchored with \A and \Z, so the whole string must be one address of dot-separated
            // local parts, '@', and dot-separated labels that do not start or end with '-'. A new
            // Regex is built on each call.
            Regex regex = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
            return regex.Match(EmailAddress).Success;
        }

        /// <summary>
        /// Reads an object of type T from its JSON text.
        /// </summary>
        public static T DeserializeFromString<T>(string JsonText)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(JsonText);
        }

        /// <summary>
        /// Escapes a value for a URL query string (e.g. "+15185550123" gives "%2B15185550123").
        /// </summary>
        public static string UrlEncode(string Value)
        {
            return WebUtility.UrlEncode(Value);
        }

        /// <summary>
        /// Shows the message in an alert the user closes.
        /// </summary>
        public static void ShowMessage(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(message);
            }
        }
    }

    /// <summary>
    /// Converts phone keypad words to digits, e.g. "1-800-FLOWERS" becomes "1-800-3569377".
    /// </summary>
    public static class PhonewordTranslator
    {
        private readonly static NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Entry i holds the letters on keypad key i + 2, so "ABC" is 2 and "WXYZ" is 9.
        /// </summary>
        public static readonly string[] digits = new string[]{
            "ABC", "DEF", "GHI", "JKL", "MNO", "PQRS", "TUV", "WXYZ"
        };

        public static string ToNumber(string raw)
        {
            StringBuilder newNumber = new StringBuilder();
            try
            {                
                // Null or blank input gives null rather than an empty string.
                if (string.IsNullOrWhiteSpace(raw))
                    return null;

                // Upper-casing lets lowercase letters match the uppercase key groups.
                raw = raw.ToUpperInvariant();
                foreach (var c in raw)
                {
                    // Spaces, dashes and digits pass through unchanged; any other character must
                    // be a letter A to Z or the whole translation returns null, so "800-FLOW!"
                    // gives null.
                    if (" -0123456789".Contains(c))
                        newNumber.Append(c);
                    else
                    {
                        var result = TranslateToNumber(c);
                        if (result != null)
                            newNumber.Append(result);
                        else
                            return null;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return newNumber.ToString();
        }

        /// <summary>
        /// Extension used for membership tests on the key strings; IndexOf(char) compares
        /// ordinally, so case must already match.
        /// </summary>
        public static bool Contains(this string keyString, char c)
        {
            return keyString.IndexOf(c) >= 0;
        }

        /// <summary>
        /// Returns the key digit for an uppercase letter, e.g. 'P' is in "PQRS" at index 5 and
        /// gives 7; any other character gives null.
        /// </summary>
        public static int? TranslateToNumber(char c)
        {
            try
            {
                for (int i = 0; i < digits.Length; i++)
                {
                    if (digits[i].Contains(c))
                        return 2 + i;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }
    }
}
