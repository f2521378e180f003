/*
 * Keeps a static cache of the device address book and answers phone-number and name lookups
 * against it. GetContactsAsync loads contacts through the contact service plugin. It drops entries
 * with no numbers or no name and those matched by the ignore list, and on iOS it also cuts each
 * number out of its wrapped text. It then swaps in new values for oContactList and
 * oContactListGrouped and sets the Retrieving and Retrieved flags. The lookup methods return null
 * results while contacts are disabled in settings or Retrieved is false, so GetContactsAsync has
 * to finish first. GetUserContact builds on the number lookup and falls back to a formatted
 * number.
 */
using MvvmHelpers;
using NLog;
using PhoneNumbers;
using Plugin.ContactService;
using Plugin.ContactService.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    public static class DeviceContacts
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static List<Contact> oContactList = new List<Contact>();

        /// <summary>
        /// This deferred query is bound to the list instance that exists at type load, which starts
        /// empty; GetContactsAsync replaces it with a query over the new list. Groups are keyed by
        /// the first character of Name, so "a" and "A" form separate groups.
        /// </summary>
        public static IEnumerable<Grouping<string, Contact>> oContactListGrouped
            = oContactList.OrderBy(oContact => oContact.Name)
                          .GroupBy((oContact) => oContact.Name[0].ToString())
                          .Select(oContactGroup => new Grouping<string, Contact>(oContactGroup.Key, oContactGroup));

        /// <summary>
        /// Set to true in GetContactsAsync's finally block even when loading failed, so it means an
        /// attempt has ended, not that contacts loaded.
        /// </summary>
        public static volatile bool Retrieved = false;

        /// <summary>
        /// True only while GetContactsAsync is running; lets GetContactFromPhoneNumber stay quiet
        /// about an unloaded cache during a load.
        /// </summary>
        public static volatile bool Retrieving = false;

        /// <summary>
        /// Returns the first contact, in list order, whose stripped stored number contains the
        /// stripped input as a substring, or null. For example, an input that strips to 5551234567
        /// matches a stored number that strips to 15551234567.
        /// </summary>
        public static Contact GetContactFromPhoneNumber(string inPhoneNumber)
        {
            Contact ret = null;
            if (!AppSettingsPageViewModel.useContacts) return ret;
            if (!Retrieved)
            {
                if (!Retrieving) Logger.Warn("!Retrieved");
                return ret;
            }
            try
            {
                inPhoneNumber = Utilities.StripNonNumeric(inPhoneNumber, true);
                // Substring matching makes short inputs ambiguous, so fewer than 7 remaining
                // characters never match anything.
                if (string.IsNullOrWhiteSpace(inPhoneNumber) || inPhoneNumber.Length < 7)
                {
                    return ret;
                }

                foreach (var oContact in oContactList)
                {
                    // A failure on one contact is logged and the scan moves on to the next contact
                    // instead of ending the lookup.
                    try
                    {
                        if (oContact?.Numbers != null)
                        {
                            foreach (var m in oContact.Numbers)
                            {
                                if (Utilities.StripNonNumeric(m, true).Contains(inPhoneNumber))
                                {
                                    ret = oContact;
                                    return ret;
                                }
                            }
                        }
                    }
                    catch (Exception E)
                    {
                        Logger.Error(E);
                    }
                }
            }
            catch (Exception E)
            {
                Logger.Error(E);
            }
            return ret;
        }

        /// <summary>
        /// Same matching as GetContactFromPhoneNumber, but it also returns the stored number
        /// exactly as held by the contact, not the stripped form. Unlike that method, it warns even
        /// while a load is in progress.
        /// </summary>
        public static (Contact Contact, string Phone) GetContactAndPhoneFromPhoneNumber(string inPhoneNumber)
        {
            (Contact Contact, string Phone) ret = (null, null);
            if (!AppSettingsPageViewModel.useContacts) return ret;
            if (!Retrieved)
            {
                Logger.Warn("!Retrieved");
                return ret;
            }
            try
            {
                inPhoneNumber = Utilities.StripNonNumeric(inPhoneNumber, true);
                if (string.IsNullOrWhiteSpace(inPhoneNumber) || inPhoneNumber.Length < 7)
                {
                    return ret;
                }

                foreach (var oContact in oContactList)
                {
                    try
                    {
                        if (oContact?.Numbers != null)
                        {
                            foreach (var m in oContact.Numbers)
                            {
                                if (Utilities.StripNonNumeric(m, true).Contains(inPhoneNumber))
                                {
                                    ret = (oContact, m);
                                    return ret;
                                }
                            }
                        }
                    }
                    catch (Exception E)
                    {
                        Logger.Error(E);
                    }
                }
            }
            catch (Exception E)
            {
                Logger.Error(E);
            }
            return ret;
        }

        /// <summary>
        /// Finds the first contact whose trimmed, lower-cased name equals the trimmed, lower-cased
        /// argument and has at least one number. It returns that contact's own Numbers list object,
        /// not a new list, or null when nothing matches.
        /// </summary>
        public static List<string> GetPhonesFromContact(string DisplayName)
        {
            List<string> ret = null;
            if (!Retrieved)
            {
                Logger.Warn("!Retrieved");
                return ret;
            }
            if (string.IsNullOrWhiteSpace(DisplayName))
            {
                return ret;
            }
            if (!AppSettingsPageViewModel.useContacts) return ret;
            try
            {
                DisplayName = DisplayName.Trim().ToLower();
                foreach (var oContact in oContactList)
                {
                    if (oContact?.Name?.Trim()?.ToLower() == DisplayName)
                    {
                        if (oContact?.Numbers != null)
                        {
                            if (oContact.Numbers?.Count > 0)
                            {
                                ret = oContact.Numbers;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                Logger.Error(E);
            }
            return ret;
        }

        /// <summary>
        /// CallerName is used only in the debug log. Returns true only when the platform step
        /// finished without an exception.
        /// </summary>
        public static async Task<bool> GetContactsAsync([System.Runtime.CompilerServices.CallerMemberName] String CallerName = "")
        {
            bool ret = false;
            // This local list shadows the static field and is filled completely before being
            // assigned, so readers never iterate a half-built cache.
            var oContactList = new List<Contact>();
            if (!AppSettingsPageViewModel.useContacts)
            {
                return ret;
            }
            Retrieving = true;
            Stopwatch SW = Stopwatch.StartNew();
            Logger.Debug("Start, CallerName: " + CallerName);
            try
            {
                try
                {
                    {
                        var contacts = await CrossContactService.Current.GetContactListAsync();
                        if (contacts == null)
                        {
                            // The exception is caught below: the method returns false and the old
                            // cache stays, but Retrieved still becomes true.
                            throw new Exception("Contacts are null");
                        }
                        //This code is slow and CPU intensive so we are trying to run it off the main rendering thread
                        await Task.Yield();

                        // On any other platform neither case runs, so the cache is left unchanged
                        // while the method still reports success.
                        switch (Device.RuntimePlatform)
                        {
                            case Device.iOS:
                                foreach (var oContact in contacts)
                                {
                                    if (oContact?.Numbers == null)
                                    {
                                        continue;
                                    }
                                    if (oContact.Numbers.Count == 0)
                                    {
                                        continue;
                                    }
                                    {
                                        // On iOS the primary number is replaced by the text
                                        // between "stringValue=" and ", initialCountryCode". For
                                        // example, "...stringValue=555-1234,
                                        // initialCountryCode..." becomes "555-1234".
                                        String querystring = "stringValue=";
                                        String querystring2 = ", initialCountryCode";
                                        int ind1 = oContact.Number.IndexOf(querystring) + querystring.Length;
                                        int ind2 = oContact.Number.IndexOf(querystring2);
                                        String Phone = oContact.Number.Substring(ind1, ind2 - ind1);
                                        oContact.Number = Phone;
                                    }
                                    // Applies the same extraction to every entry in Numbers, in
                                    // place, so later lookups compare only the extracted text.
                                    for (int i = 0; i < oContact?.Numbers.Count(); i++)
                                    {
                                        String querystring = "stringValue=";
                                        String querystring2 = ", initialCountryCode";
                                        int ind1 = oContact.Numbers[i].IndexOf(querystring) + querystring.Length;
                                        int ind2 = oContact.Numbers[i].IndexOf(querystring2);
                                        String Phone = oContact?.Numbers[i].Substring(ind1, ind2 - ind1);
                                        oContact.Numbers[i] = Phone;
                                    }

                                    if (!string.IsNullOrWhiteSpace(oContact?.Name) && oContact.Name.Trim() != "Braveto")
                                    {
                                        // A contact is dropped when any ignore entry contains its
                                        // lower-cased name. For example, an entry "voicemail
                                        // service" excludes a contact named "Voicemail".
                                        // IgnoreContactIgnores turns this filter off.
                                        if (AppSettings.IgnoreContactIgnores || !AppConstants.ContactIgnores.Any(l => l.Contains(oContact.Name.ToLower())))
                                        {
                                            oContactList.Add(oContact);
                                        }
                                    }
                                }

                                //Make sure the oContactList is setup before allowing the contacts to be retrieved.
                                DeviceContacts.oContactList = oContactList;
                                // Assigned after oContactList so both fields describe the same
                                // list. The query stays deferred and is re-run each time it is
                                // enumerated.
                                DeviceContacts.oContactListGrouped = oContactList.AsParallel().OrderBy(oContact => oContact.Name)
                                                .GroupBy((oContact) => oContact.Name[0].ToString())
                                                .Select(oContactGroup => new Grouping<string, Contact>(oContactGroup.Key, oContactGroup));

                                break;
                            case Device.Android:
                                foreach (var oContact in contacts)
                                {
                                    if (oContact?.Numbers == null)
                                    {
                                        continue;
                                    }
                                    if (oContact.Numbers.Count == 0)
                                    {
                                        continue;
                                    }
                                    // Unlike the iOS branch, numbers are kept as returned and the
                                    // excluded name is compared without trimming.
                                    if (!string.IsNullOrWhiteSpace(oContact?.Name) && oContact.Name != "Braveto")
                                    {
                                        if (AppSettings.IgnoreContactIgnores || !AppConstants.ContactIgnores.Any(l => l.Contains(oContact.Name.ToLower())))
                                        {
                                            oContactList.Add(oContact);
                                        }
                                    }
                                }
                                //Make sure the oContactList is setup before allowing the contacts to be retrieved.
                                DeviceContacts.oContactList = oContactList;
                                DeviceContacts.oContactListGrouped = oContactList.OrderBy(oContact => oContact.Name)
                                        .GroupBy((oContact) => oContact.Name[0].ToString())
                                        .Select(oContactGroup => new Grouping<string, Contact>(oContactGroup.Key, oContactGroup));

                                break;
                        }
                    }

                    // Reached only when the platform step finished without throwing, so the
                    // timestamp records successful refreshes only.
                    AppStats.UTCLastContactsRefreshTime = DateTime.UtcNow;
                    ret = true;
                }
                catch (Exception E)
                {
                    Logger.Error(E);
                }
                finally
                {
                    // Runs whether loading succeeded or failed, clearing the in-progress flag and
                    // unblocking the lookup methods.
                    Retrieving = false;
                    Retrieved = true;
                }
                SW.Stop();
                Logger.Debug("Done, Elapsed: " + SW.Elapsed.ToString("hh\\:mm\\:ss\\.fff"));
            }
            catch (Exception E)
            {
                Logger.Error(E);
            }
            return ret;
        }

        /// <summary>
        /// Returns the matched contact's name or, when there is no match or the cache is not
        /// loaded, the number passed through StringToPhoneNumber. If an exception occurs, the
        /// result is an empty string.
        /// </summary>
        public static string GetUserContact(string callerNumber)
        {
            string displayName = string.Empty;
            try
            {
                if (Retrieved && !string.IsNullOrEmpty(callerNumber))
                {
                    var oContact = GetContactFromPhoneNumber(callerNumber);
                    if (oContact == null)
                    {
                        displayName = StringToPhoneNumber(callerNumber);
                    }
                    else
                    {
                        displayName = oContact.Name;
                    }
                }
                else
                {
                    // Also covers a null or empty callerNumber, which StringToPhoneNumber returns
                    // unchanged.
                    displayName = StringToPhoneNumber(callerNumber);
                }
            }
            catch (Exception E)
            {
                Logger.Error(E);
            }
            return displayName;
        }

        /// <summary>
        /// Formats string to phone number.
        /// </summary>
        private static string StringToPhoneNumber(string stringnumber)
        {
            string resnumber = string.Empty;
            try
            {
                // Inputs shorter than 10 characters are returned unchanged. Longer ones are
                // formatted in national format for AppSettings.DialingFromRegion. If formatting
                // throws, the result is an empty string.
                if (string.IsNullOrEmpty(stringnumber) || stringnumber.Length < 10)
                {
                    resnumber = stringnumber;
                }
                else
                {
                    resnumber = PhoneNumbersFormat.GetFormattedNumber(stringnumber, AppSettings.DialingFromRegion, PhoneNumberFormat.NATIONAL);
                }
            }
            catch (Exception E)
            {
                Logger.Error(E);
            }
            return resnumber;
        }
    }
}
