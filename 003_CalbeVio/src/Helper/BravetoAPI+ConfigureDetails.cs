/*
 * Carries the full set of settings for one configured number: its routing treatments, three
 * renderings of the number, and voicemail, fax, SMS, call recording, screening, schedule and
 * greeting options. It is a plain set of auto-properties with no logic and no change notification,
 * so a view bound to it does not update when a property changes later. Several fields are typed
 * object, so they accept whatever value they are given, and callers must cast or test them before
 * use.
 */
using System.Collections.Generic;


namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public class ConfigureDetails
        {
            /// <summary>
            /// Each Treatment raises its own change notifications, but this is a plain List, so
            /// adding or removing entries notifies nobody; replace the list or rebuild bound views
            /// after structural edits.
            /// </summary>
            public List<Treatment> treatments { get; set; }
            /// <summary>
            /// Three text forms of the same number sit side by side; nothing here checks that they
            /// agree, so whoever sets one must set the others.
            /// </summary>
            public string format10Digit { get; set; }
            public string formatE164 { get; set; }
            public string formatHuman { get; set; }
            public bool showANI { get; set; }
            public int presentation { get; set; }
            public string pin { get; set; }
            public string forwardingEmail { get; set; }
            public bool emailVM { get; set; }
            public bool transcribeVoicemail { get; set; }
            public bool missedCallNotification { get; set; }
            public bool allCallNotification { get; set; }
            public string vmFormat { get; set; }
            public bool vmEnabled { get; set; }
            public bool useInHoursVMGreeting { get; set; }
            public string alias { get; set; }
            public int anonTreatment { get; set; }
            public int nonContactTreatment { get; set; }
            public int smsTreatmentId { get; set; }
            public string smsAutoReplyText { get; set; }
            public int callRecordingStatus { get; set; }
            public bool suppressCallRecordingWarning { get; set; }
            public bool emailCallRecording { get; set; }
            public bool callRecordingTCSAccepted { get; set; }
            public bool faxCapable { get; set; }
            public int faxStatus { get; set; }
            public bool faxNotify { get; set; }
            public string faxEmailAddress { get; set; }
            public bool smsCapable { get; set; }
            public int ringsBeforeVoicemail { get; set; }
            /// <summary>
            /// Typed object rather than string or int, so null, a number or a string are all
            /// accepted; compare or cast with care.
            /// </summary>
            public object inboundWhisperId { get; set; }
            public object inboundWhisperFilename { get; set; }
            public object inboundWhisperText { get; set; }
            public bool useSchedule { get; set; }
            public object inHoursScheduleDays { get; set; }
            public object inHoursScheduleHourStart { get; set; }
            public object inHoursScheduleHourStop { get; set; }
            /// <summary>
            /// Int fields default to zero when not set, so a zero id here cannot be told apart from
            /// an absent one.
            /// </summary>
            public int routeCallSubTreatment { get; set; }
            public bool canDelete { get; set; }
            public int inHoursVMGreetingId { get; set; }
            public object inHoursVMGreetingUser { get; set; }
            public object inHoursVMGreetingFilename { get; set; }
            public int outHoursVMGreetingId { get; set; }
            public object outHoursVMGreetingFilename { get; set; }
            public object outHoursVMGreetingUser { get; set; }
            public int musicOnHoldId { get; set; }
            public string musicOnHoldFilename { get; set; }
            public object musicOnHoldUser { get; set; }
            public int inHoursMainGreetingId { get; set; }
            public object inHoursMainGreetingFilename { get; set; }
            public object inHoursMainGreetingUser { get; set; }
            public int outHoursMainGreetingId { get; set; }
            public object outHoursMainGreetingFilename { get; set; }
            public object outHoursMainGreetingUser { get; set; }
            public int announcementId { get; set; }
            public object announcementUser { get; set; }
            public object announcementFilename { get; set; }
            public bool screenCalls { get; set; }
            public string screenCallsPromptFile { get; set; }
            public string screenCallsPromptId { get; set; }
            public string screenCallsPromptText { get; set; }
            public int groupId { get; set; }
            public bool autoTextMissedCallActive { get; set; }
            public string autoTextMissedCallText { get; set; }
        }
    }
}
