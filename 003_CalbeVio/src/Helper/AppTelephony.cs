/*
 * Holds plain data records for calls and text messages, which share their numbers, direction,
 * session and account fields through a common base class. Each subclass adds its own state and a
 * time stamp. AppTelephony keeps one static dictionary of SMS records shared by every user of the
 * class.
 */
using System;
using System.Collections.Generic;
using Plugin.ContactService;
using PhoneNumbers;

using Xamarin.Essentials;
using Xamarin.Forms;
using NLog;

namespace CalbeVio.Helper
{
    public class MetaData
    {
        public Direction Direction;

        public String PublicNumber;
        public String PublicNumber_E164;
        public String PublicNumber_Formatted;
        public String PublicNumber_NickName;
        public String PublicNumber_Friendly;
        public String PublicNumber_Raw;

        public String OtherPartyNumber;
        public String OtherPartyNumber_E164;
        public String OtherPartyNumber_Formatted;
        public String OtherPartyNumber_CallerId;
        public String OtherPartyNumber_Friendly;
        public String OtherPartyNumber_Raw;
        /// <summary>
        /// Explicit null equals the default, so a missing contact name reads as null and not as an
        /// empty string.
        /// </summary>
        public String OtherPartyNumber_ContactName = null;
        public String OtherPartyNumber_ContactPhoneType;
        public PhoneNumber OtherPartyNumber_PhoneNumber; 

        /// <summary>
        /// Set when the object is constructed, separate from the start or sent times set by
        /// subclasses.
        /// </summary>
        public DateTime CreateTimeUTC = DateTime.UtcNow;

        /// <summary>
        /// -1 marks a record with no session; the same applies to AccountNo below.
        /// </summary>
        public Int64 SessionId = -1;
        public int AccountNo = -1;

        public MetaData() {}
        public MetaData(Direction inDirection)
        {
            this.Direction = inDirection;
        }
    }

    public class Call : MetaData
    {
        public CallState CallState;
        public CallType CallType;

        /// <summary>
        /// MinValue and MaxValue are the defaults when the short constructor is used, since only
        /// the longer constructor sets StartTimeUTC.
        /// </summary>
        public DateTime StartTimeUTC = DateTime.MinValue;
        public DateTime EndTimeUTC = DateTime.MaxValue;

        public Call(CallType inCallType, Direction inDirection) : base(inDirection)
        {
            this.CallType = inCallType;
        }

        /// <summary>
        /// Uses the parameterless base constructor and assigns Direction itself, then stamps
        /// StartTimeUTC with the current UTC time.
        /// </summary>
        public Call(CallType inCallType, Direction inDirection, Int64 inSessionId, CallState inCallState, string inPublicNumber = null)
        {
            this.CallType = inCallType;

            this.SessionId = inSessionId;
            this.Direction = inDirection;
            this.CallState = inCallState;
            this.PublicNumber = inPublicNumber;

            this.StartTimeUTC = DateTime.UtcNow;
        }

    }

    public class SMS : MetaData
    {
        public SMSState SMSState;

        public String MessageText;

        public DateTime SentTimeUTC = DateTime.MinValue;

        public SMS(Direction inDirection) : base(inDirection)
        {
        }

        /// <summary>
        /// Like the Call overload, this sets Direction directly and stamps SentTimeUTC with the
        /// current UTC time.
        /// </summary>
        public SMS(Int64 inSessionId, Direction inDirection, SMSState inSMSState, string inPublicNumber = null)
        {
            this.SessionId = inSessionId;
            this.Direction = inDirection;
            this.SMSState = inSMSState;
            this.PublicNumber = inPublicNumber;

            this.SentTimeUTC = DateTime.UtcNow;
        }

    }


    public class AppTelephony
    {
        /// <summary>
        /// Keys are Int64 like SessionId; Dictionary.Add throws on a duplicate key, whereas the
        /// indexer replaces the existing entry.
        /// </summary>
        static public Dictionary<Int64, SMS> SMSs = new Dictionary<long, SMS>();

        public AppTelephony()
        {
        }
    }
}
