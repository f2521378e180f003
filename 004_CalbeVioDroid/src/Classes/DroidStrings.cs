/*
 * User-visible labels for voice-call notifications and their answer, decline and hang-up actions.
 */
namespace CalbeVio.Droid.Classes
{
    public class DroidStrings
    {
        public const string CallConnected = "Ongoing voice call";
        public const string CallIncomingCall = "Incoming voice call";
        public const string CallHangUp = "Hang up";
        public const string CallAnswer = "Answer";
        public const string CallDecline = "Decline";
    }
}
