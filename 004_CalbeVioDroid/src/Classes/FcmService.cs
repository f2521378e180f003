/*
 * Receives Firebase push messages, but only while a stored user name decrypts to a non-empty
 * value. A data push is dropped if a call invite or call is already active. Otherwise it goes to
 * Twilio Voice first, and if Twilio does not claim it, the push is shown as a notification and
 * used to relabel a device contact. The contact is then relabelled again 5 seconds later by a
 * one-shot timer. A push without data only asks the app to refresh contacts. The static contact
 * helpers query ContactsContract and return an empty string when there is no match or an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using AndroidX.Core.App;
using Firebase.Messaging;
using NLog;
using TwilioVoice;
using CalbeVio.Droid.Twilio;
using CalbeVio.Helper;
using Xamarin.Forms;
using NotificationCompat = AndroidX.Core.App.NotificationCompat;
using Uri = Android.Net.Uri;


namespace CalbeVio.Droid.Classes
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FcmService : FirebaseMessagingService
    {
        private const string TAG = nameof(FcmService);

        // Prefix for the phone label written on the first pass; the rest is the contact's old
        // label or the caller's name or number.
        public const string BravetoThrough = "via Braveto to ";
        // On the second pass this is passed as OtherPartyNumber, which skips the caller lookup and
        // writes this value as the contact's display name.
        public const string BravetoContactsGivenName = "Braveto";
        // Sentinel returned by UpdateBravetoContact when the given number matches no contact;
        // OnMessageReceived compares against it to decide whether to start the delayed second
        // pass.
        public string Str_Skip_Update = "$$$.....EmptyContactIdSkipThisUpdate.....$$$";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public string ContactSavedName;

        // Delay in milliseconds before the second contact update.
        public const double UpdatingContactTimer = 5000; //requested updation delay
        // Shared by all instances and replaced by every data push that schedules a second pass.
        private static Timer aTimer;

        public FcmService ()
        {

        }

        // Holds the most recently created service instance, assigned in OnCreate.
        public static FcmService fcmService;

        public override void OnNewToken (string p0)
        {
            base.OnNewToken(p0);
        }

        public override void OnCreate()
        {
            fcmService = this;
            base.OnCreate();
        }

        public override async void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                var prefs = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                // The stored user name is decrypted with the app's passphrase; an empty result
                // means nothing below runs.
                var userName = StringCipher.Decrypt(prefs.GetString("UserName", ""), DroidConstants.StoragePassPhrase);
                Logger.Trace("");
                LogService.DebugLog(TAG, "OnMessageReceived");
                if(!string.IsNullOrEmpty(userName))
                {
                    if (message?.Data != null && message.Data.Count > 0)
                    {
                        // While an invite or call is active, the push produces no notification and
                        // no contact change.
                        if (MainActivity.activeCallInvite != null || CallService.activeCall != null)
                        {
                            Logger.Trace("Secondary Call is On Line");
                            LogService.DebugLog(TAG, "OnCallInvite Secondary Call");

                            return;
                        }

                        // Twilio Voice returns true when the payload is one of its call messages
                        // and it has handled it with the given listener.
                        var valid = TwilioVoice.Voice.HandleMessage(this, message.Data, MainActivity.twilioListener);
                        if (valid)
                        {
                            Logger.Trace("Twilio Notification");

                            return;
                        }
                        // Fields are taken by their position in the data dictionary's enumeration.
                        // A shorter payload throws at the first missing position, and the outer
                        // catch ends handling, possibly after the notification has already been
                        // sent.
                        var Description = message.Data?.ElementAt(1).Value;
                        var Title = message.Data?.ElementAt(4).Value;
                        this.SendNotification(Description, Title, message.Data);

                        var gnum0 = message.Data?.ElementAt(6).Value;  //we have to Equalize Or Validateing Number Format,Because we are geting Other than e.164 format number acording to Per Contry ISO.
                        var GivenNumber = message.Data?.ElementAt(5).Value;

                        // First pass: sets the contact matched by GivenNumber to the caller's name
                        // and sets its label to the prefix plus its old label. The old label is
                        // returned, or "" if there was none.
                        var PhNoNickName = await UpdateBravetoContact(gnum0, BravetoThrough, GivenNumber); //OtherPartyNumber,NickName,GivenNumber

                        if (PhNoNickName != Str_Skip_Update)
                        {
                            double UpdatingTime = UpdatingContactTimer;

                            // Example: a contact labelled "Work" is renamed to the caller and
                            // labelled "via Braveto to Work". Five seconds later this timer
                            // renames it back to the Braveto name and restores "Work" as its
                            // label.
                            aTimer = new Timer(UpdatingTime);
                            aTimer.Elapsed += (sender, ev) =>
                            {
                                MyElapsedMethod(sender, ev, PhNoNickName, GivenNumber);
                            };
                            aTimer.AutoReset = false;
                            aTimer.Enabled = true;
                        }
                    }
                    else
                    {
                        if (App.Instance.AppStates.Authenticated && !App.Instance.AppStates.Sleeping)
                            MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshContacts.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
                Logger.Error(ex);
            }
        }
        // Runs on a timer thread pool thread and performs the second-pass update with the label
        // captured from the first pass.
        private async void MyElapsedMethod(object sender, ElapsedEventArgs ev, string PhNoNickName, string GivenNumber)
        {
            await UpdateBravetoContact(BravetoContactsGivenName, PhNoNickName, GivenNumber);
        }

        // Adds "+1" only to a 10-character number that lacks it; every other input is returned
        // unchanged, including one with spaces or dashes. A null input throws inside the try and
        // null is returned.
        string FormattedMobileNumber(string mobileNumber)
        {
            try
            {
                LogService.DebugLog(TAG, "FormattedMobileNumber : " + mobileNumber);
                if (mobileNumber.StartsWith("+1") && mobileNumber.Length == 12)
                {
                    return mobileNumber;
                }
                else if (!mobileNumber.StartsWith("+1") && mobileNumber.Length == 10)
                {
                    return "+1" + mobileNumber;
                }
                else
                {
                    return mobileNumber;
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
                Logger.Error(ex);
            }
            return mobileNumber;


        }

        

        // Opens MainActivity with every data entry copied as a string extra. Because the fixed
        // NOTIFICATION_ID is reused, each new notification replaces the previous one.
        public void SendNotification(string Description, string Title, IDictionary<string, string> data)
        {
            try
            {
                LogService.DebugLog(TAG, "SendNotification");
                var intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                foreach (string key in data.Keys)
                {
                    intent.PutExtra(key, data[key]);
                }
                PendingIntent pendingIntent;
                // API level 31 and above require an explicit mutability flag on a PendingIntent,
                // so Mutable is used there and OneShot below it.
                if ((int)Build.VERSION.SdkInt < 31)
                {
                    pendingIntent = PendingIntent.GetActivity(this, MainActivity.NOTIFICATION_ID, intent, PendingIntentFlags.OneShot);
                }
                else
                {
                    pendingIntent = PendingIntent.GetActivity(this, MainActivity.NOTIFICATION_ID, intent, PendingIntentFlags.Mutable);
                }
                var notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                    .SetBadgeIconType(Resource.Drawable.ic_alert)
                    .SetSmallIcon(Resource.Drawable.ic_alert)
                    .SetContentTitle(Title)
                    .SetContentText(Description)
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent);

                var notificationManager = NotificationManagerCompat.From(this);

                notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
                Logger.Error(ex);
            }
        }

        // Keeps only digits and '+', '#' and ','. If exactly 10 characters remain they are used;
        // otherwise the last 10 are. For example, "+1 (202) 555-0100" becomes "+12025550100" and
        // then "2025550100". With fewer than 10 left, Substring throws, and the original input is
        // returned.
        string FormattedMobileNumber1(string mobileNumber)
        {
            try
            {
                LogService.DebugLog(TAG, "FormattedMobileNumber1");
                string extractedNumbers = new string(mobileNumber.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());

                if (extractedNumbers is not null && extractedNumbers.Length == 10)
                {
                    mobileNumber = extractedNumbers;
                }
                else
                {
                    var lastDigits = extractedNumbers?.Substring(extractedNumbers.Length - 10);
                    mobileNumber = lastDigits;
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
                Logger.Error(ex);
            }
            return mobileNumber;
        }

        // Looks up the contact and its first raw contact by the "+1"-normalised given number, then
        // updates two data rows in one batch. The structured name row gets a new display name, and
        // the phone row gets a custom label. It returns the label read before the update, or "" on
        // error, or the sentinel when there is no contact.
        public async Task<String> UpdateBravetoContact(string OtherPartyNumber, string NickName, string GivenNumber)
        {
            string PhNoNickName = "";
            string contactName = "";
            try
            {
                LogService.DebugLog(TAG, "UpdateBravetoContact");


                var ops = new List<ContentProviderOperation>();
                string givenNumber = FormattedMobileNumber(GivenNumber);

                string contactId = await GetContactId(givenNumber);
                // No matching contact means nothing is written and the caller skips the timer.
                if (string.IsNullOrEmpty(contactId))
                    return Str_Skip_Update;
                string rawContactId = await GetRawContactId(contactId);

                // Read before the batch below, so this is the label as it was before this call
                // changed it.
                PhNoNickName = GetNumberNickName(givenNumber);
                //RHS Number
                if (OtherPartyNumber != BravetoContactsGivenName)
                {
                    contactName = FormattedMobileNumber1(OtherPartyNumber);
                    string rhsContactId = await GetContactId(contactName);

                    string rhsContactName = GetContactName(rhsContactId);

                    // Uses the caller's saved contact name when one exists; otherwise it keeps the
                    // number exactly as received.
                    OtherPartyNumber = !string.IsNullOrEmpty(rhsContactName) ? rhsContactName : OtherPartyNumber;

                }
                // Only the first pass passes the bare prefix, so only then is the old label
                // appended.
                if (NickName == FcmService.BravetoThrough && !string.IsNullOrEmpty(PhNoNickName))
                    NickName += PhNoNickName;

                if (string.IsNullOrEmpty(PhNoNickName) && string.IsNullOrWhiteSpace(PhNoNickName))
                    NickName = FcmService.BravetoThrough + OtherPartyNumber;

                // Phone data4 is the normalised number, so only the phone row whose normalised
                // number equals the formatted given number gets relabelled.
                string selection = "raw_contact_id = ? AND data4 = ? AND mimetype = ? ";
                string newWhere = "raw_contact_id = ? AND mimetype = ?";
                string[] selectionArgs = new string[] { rawContactId, "vnd.android.cursor.item/name" };
                string[] newChanges = new string[] { rawContactId, givenNumber, "vnd.android.cursor.item/phone_v2" };

                // On the structured name row, data1 is the display name, and data3 (family name)
                // and data5 (middle name) are cleared so they do not rebuild a different name.
                ops.Add(ContentProviderOperation.NewUpdate(ContactsContract.Data.ContentUri)
                    .WithSelection(newWhere, selectionArgs)
                    .WithValue(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.StructuredName.ContentItemType)
                    .WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data5, "")
                    .WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data3, "")
                    .WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data1, OtherPartyNumber)
                    .Build());
                if (NickName != null)
                {
                    // Sets data2, the phone type, to 0 (custom) so that the label in data3 is the
                    // one shown.
                    ops.Add(ContentProviderOperation.NewUpdate(ContactsContract.Data.ContentUri)
                    .WithSelection(selection, newChanges)
                    .WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data2, 0)
                    .WithValue(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data3, NickName)
                    .Build());
                }
                
                // Both updates are applied through the contacts authority as one batch; any
                // failure, such as a missing contacts permission, is logged by the catch below.
                var result = Android.App.Application.Context.ContentResolver.ApplyBatch("com.android.contacts", ops);
            }
            catch (Exception ex) { LogService.ErrorLog(TAG, ex); Logger.Error(ex); }

            var Result = string.IsNullOrEmpty(PhNoNickName) ? "" : PhNoNickName;
            return Result;
        }
        // Returns the _id of the first raw contact belonging to the aggregate contact, or "" if
        // there is none or the query fails.
        public static async Task<string> GetRawContactId(string contactId)
        {
            string rawContactId = "";

            try
            {
                LogService.DebugLog(TAG, "GetRawContactId");

                var lookupUri = ContactsContract.RawContacts.ContentUri;
                var lookupProjection = new string[] { ContactsContract.Contacts.InterfaceConsts.Id };
                var lookupWhere = "contact_id = ?";
                var lookupWhereParms = new string[] { contactId };

                var lookupCursor = Android.App.Application.Context.ContentResolver.Query(lookupUri, lookupProjection, lookupWhere, lookupWhereParms, null);

                var contactExists = lookupCursor != null;
                if (contactExists && lookupCursor.MoveToFirst())
                {
                    rawContactId = lookupCursor.GetString(lookupCursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.Id));
                }
                lookupCursor?.Close();

            }
            catch (Exception ex) { LogService.ErrorLog(TAG, ex); Logger.Error(ex); }
            return rawContactId;
        }
        // Returns the display_name of the first raw contact for the contact id, or "" when no row
        // matches or an error occurs.
        public static string GetContactName(string contactId)
        {
            string displayName = "";

            try
            {
                LogService.DebugLog(TAG, "GetContactName");
                var lookupUri = ContactsContract.RawContacts.ContentUri;
                var lookupProjection = new string[] { ContactsContract.Contacts.InterfaceConsts.DisplayName };
                var lookupWhere = "contact_id = ?";
                var lookupWhereParms = new string[] { contactId };

                var lookupCursor = Android.App.Application.Context.ContentResolver.Query(lookupUri, lookupProjection, lookupWhere, lookupWhereParms, null);

                if (lookupCursor != null && lookupCursor.MoveToFirst())
                {
                    displayName = lookupCursor.GetString(lookupCursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.DisplayName));
                }
                lookupCursor?.Close();
            }
            catch (Exception ex) { LogService.ErrorLog(TAG, ex); Logger.Error(ex); }
            return displayName;
        }

        // Returns the phone label from PhoneLookup for the number, which may be null or empty. If
        // no row matches, reading the empty cursor throws, and "" is returned.
        public static string GetNumberNickName(string number)
        {
            string displayLabel = "";
            try
            {
                LogService.DebugLog(TAG, "GetNumberNickName");
                var projection = new[] { ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Label };
                var cursor = Android.App.Application.Context.ContentResolver.Query(Uri.WithAppendedPath(ContactsContract.PhoneLookup.ContentFilterUri, Uri.Encode(number)), projection, null, null, null);
                cursor.MoveToFirst();
                displayLabel = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Label));
                cursor.Close();
            }
            catch (Exception ex) { LogService.ErrorLog(TAG, ex); Logger.Error(ex); }
            return displayLabel;
        }
        // Returns the contact id of the first PhoneLookup match for the number, or "" when there
        // is none or the query throws.
        public static async Task<string> GetContactId(string Number)
        {
            string result = "";
            try
            {
                LogService.DebugLog(TAG, "GetContactId");
                var projection = new[] { ContactsContract.Contacts.InterfaceConsts.Id };
                var cursor = Android.App.Application.Context.ContentResolver.Query(Uri.WithAppendedPath(ContactsContract.PhoneLookup.ContentFilterUri, Uri.Encode(Number)), projection, null, null, null);

                if (cursor.MoveToFirst())
                {
                    result = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.Id));
                }
                cursor.Close();
            }
            catch (Exception ex) { LogService.ErrorLog(TAG, ex); Logger.Error(ex); }
            return result;
        }
    }
}
