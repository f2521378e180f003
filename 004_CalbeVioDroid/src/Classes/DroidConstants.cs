/*
 * Holds string constants for voice-call notification channels, call-invite and broadcast action
 * names, notification action names and notification identifiers, plus a storage passphrase
 * produced at runtime from a stored string and a key.
 */
using NLog;
using CalbeVio.Helper;

namespace CalbeVio.Droid.Classes
{
    public class DroidConstants
    {
        /*
        * Notification Channel Constants
        */
        // The unique ID for a notification channel
        public const string VOICE_CHANNEL_LOW_IMPORTANCE = "notification-channel-low-importance";

        // The name of the call SID parameter sent in the GCM payload
        public const string CALL_SID_KEY = "CALL_SID";

        // The unique ID for a notification channel
        public const string VOICE_CHANNEL_HIGH_IMPORTANCE = "notification-channel-high-importance";

        /*
         * Notification Action Constants
         */
        public const string INCOMING_CALL_INVITE = "INCOMING_CALL_INVITE";

        public const string OUTGOING_CALL_INVITE = "OUTGOING_CALL_INVITE";
        public const string CANCELLED_CALL_INVITE = "CANCELLED_CALL_INVITE";

        /*
         *  Broadcast Actions
         */
        public const string ACTION_OUTGOING_CALL = "ACTION_OUTGOING_CALL";
        public const string ACTION_INCOMING_CALL = "ACTION_INCOMING_CALL";
        public const string ACTION_CANCEL_CALL = "ACTION_CANCEL_CALL";
        public const string ACTION_INCOMING_CALL_NOTIFICATION = "ACTION_INCOMING_CALL_NOTIFICATION";
        public const string ACTION_FCM_TOKEN = "ACTION_FCM_TOKEN";
        /*
         *  Notification Actions
         */
        public const string ACTION_ACCEPT = "ACTION_ACCEPT";
        public const string ACTION_REJECT = "ACTION_REJECT";
        public const string ACTION_HANG_UP = "ACTION_HANG_UP";

        public const string INCOMING_CALL_NOTIFICATION_ID = "INCOMING_CALL_NOTIFICATION_ID";
        public const string OUTGOING_CALL_NOTIFICATION_ID = "OUTGOING_CALL_NOTIFICATION_ID";


        public const string Reconnecting = "Reconnecting...";
        /// <summary>
        /// This is a static field, not a const, so StringCipher.Decrypt runs once when the class is
        /// first initialized. AppEncryptKey is a const, so referring to it before its declaration
        /// is valid. The field is writable, so any code may replace the passphrase.
        /// </summary>
        public static string StoragePassPhrase = StringCipher.Decrypt("<ENCRYPTED_STORAGE_PASSPHRASE>", AppEncryptKey);
        public const string AppEncryptKey = "<APP_ENCRYPT_KEY>";
    }
}
