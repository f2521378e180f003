/*
 * Holds the app's shared lifecycle state as one bitmask of States flags, plus the active public
 * number and its nickname, and announces changes through Xamarin.Forms MessagingCenter. Each
 * boolean property reads its bit with HasFlag. Setting one true sets the bit and sends the
 * matching StateChanges member name, with this instance as sender, so subscribers must listen for
 * AppStates and that exact string. Setting Started, Initialized or Authenticated true also clears
 * its in-progress bit. The nested enums serve as shared constants, and only some StateChanges
 * members are sent from here.
 */
using System;
using NLog;
using CalbeVio.Views;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    /// <summary>
    /// Represents a shared state instance of the various current state data.
    /// </summary>
    public class AppStates
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Combined lifecycle flags, starting as States.None. Every bool property below reads or
        /// changes one bit, so several states can hold at once; for example,
        /// Started|Initialized|Authenticated is 2+8+32 = 42.
        /// </summary>
        private volatile States State;
        private volatile string activePublicNumber;
        private volatile string activePublicNumberNickName;

        /// <summary>
        /// Current string to identify run.
        /// </summary>
        private string RunSession = Utilities.GetNewShortSession();

        /// <summary>
        /// Signals that the contacts need to be refreshed.
        /// </summary>
        public volatile bool RefreshContact = false;

        /// <summary>
        /// Returns early on an equal value, so assigning the same number again sends nothing.
        /// Otherwise it stores the value and sends ActivePublicNumberChanged only when the new
        /// value has non-whitespace text. Example: "A" to "A" does nothing, "A" to "" stores ""
        /// silently, and "" to "B" stores and sends. The send comes after the store, so a handler
        /// reading the property sees the new value.
        /// </summary>
        public string ActivePublicNumber
        {
            get { return activePublicNumber; }
            set
            {
                if (activePublicNumber == value)
                    return;
                activePublicNumber = value;
                if (!string.IsNullOrWhiteSpace(value))
                    MessagingCenter.Send(this, StateChanges.ActivePublicNumberChanged.ToString());
            }
        }

        /// <summary>
        /// Changing the nickname sends no message. ActivePublicNumberFriendly reads it fresh on
        /// each get, so the friendly text changes without any notification.
        /// </summary>
        public string ActivePublicNumberNickName
        {
            get { return activePublicNumberNickName; }
            set { activePublicNumberNickName = value; }
        }

        /// <summary>
        /// Prefers the nickname and falls back to the raw number when the nickname is null, empty
        /// or whitespace. The result is null when neither has been set.
        /// </summary>
        public string ActivePublicNumberFriendly
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(activePublicNumberNickName))
                    return activePublicNumberNickName;
                return activePublicNumber;
            }
        }

        /// <summary>
        /// Setting true sends Starting on every call, even if the bit was already set. Setting
        /// false only clears the bit and sends nothing.
        /// </summary>
        public bool Starting
        {
            get { return State.HasFlag(States.Starting); }
            set
            {
                if (value)
                {
                    State |= States.Starting;
                    MessagingCenter.Send(this, StateChanges.Starting.ToString());
                    return;
                }
                State &= ~States.Starting;
            }
        }

        /// <summary>
        /// Setting true also clears Starting in the same step, so the two are not left set
        /// together. Only the Started message goes out; there is no separate notice that Starting
        /// ended.
        /// </summary>
        public bool Started
        {
            get { return State.HasFlag(States.Started); }
            set
            {
                if (value)
                {
                    State |= States.Started;
                    State &= ~States.Starting;
                    MessagingCenter.Send(this, StateChanges.Started.ToString());
                    return;
                }
                State &= ~States.Started;
            }
        }

        /// <summary>
        /// Both directions send a message here. True sends Sleeping; false clears the bit and sends
        /// Awake, even when the app was not marked as sleeping.
        /// </summary>
        public bool Sleeping
        {
            get { return State.HasFlag(States.Sleeping); }
            set
            {
                if (value)
                {
                    State |= States.Sleeping;
                    MessagingCenter.Send(this, StateChanges.Sleeping.ToString());
                    return;
                }
                State &= ~States.Sleeping;
                MessagingCenter.Send(this, StateChanges.Awake.ToString());
            }
        }

        public bool Initializing
        {
            get { return State.HasFlag(States.Initializing); }
            set
            {
                if (value)
                {
                    State |= States.Initializing;
                    MessagingCenter.Send(this, StateChanges.Initializing.ToString());
                    return;
                }
                State &= ~States.Initializing;
            }
        }

        /// <summary>
        /// True clears Initializing and sends Initialized. False clears the bit and sends
        /// UnInitialized on every call, even if the bit was already clear.
        /// </summary>
        public bool Initialized
        {
            get { return State.HasFlag(States.Initialized); }
            set
            {
                if (value)
                {
                    State |= States.Initialized;
                    State &= ~States.Initializing;
                    MessagingCenter.Send(this, StateChanges.Initialized.ToString());
                    return;
                }
                State &= ~States.Initialized;
                MessagingCenter.Send(this, StateChanges.UnInitialized.ToString());
            }
        }

        public bool Authenticating
        {
            get { return State.HasFlag(States.Authenticating); }
            set
            {
                if (value)
                {
                    State |= States.Authenticating;
                    MessagingCenter.Send(this, StateChanges.Authenticating.ToString());
                    return;
                }
                State &= ~States.Authenticating;
            }
        }

        /// <summary>
        /// Works like Initialized: true sets the bit, clears Authenticating and sends
        /// Authenticated. False clears it and sends UnAuthenticated on every call.
        /// </summary>
        public bool Authenticated
        {
            get { return State.HasFlag(States.Authenticated); }
            set
            {
                if (value)
                {
                    State |= States.Authenticated;
                    State &= ~States.Authenticating;
                    MessagingCenter.Send(this, StateChanges.Authenticated.ToString());
                    return;
                }
                State &= ~States.Authenticated;
                MessagingCenter.Send(this, StateChanges.UnAuthenticated.ToString());
            }
        }

        /// <summary>
        /// Only the true direction sends a message; clearing Terminating is silent.
        /// </summary>
        public bool Terminating
        {
            get { return State.HasFlag(States.Terminating); }
            set
            {
                if (value)
                {
                    State |= States.Terminating;
                    MessagingCenter.Send(this, StateChanges.Terminating.ToString());
                    return;
                }
                State &= ~States.Terminating;
            }
        }

        public enum AVAudioSessionCategory
        {
            SoloAmbient = 0,
            Playback = 1
        }

        public enum Commands
        {
            Logout,
            RefreshContacts,
            RefreshContactsDisplay,
            RefreshRecentActivity,
            RefreshRecentActivityDetails,
            RefreshRecentMessageActivity,
            RefreshRecentMessageActivityBinding,
            RefreshRecentMessageActivityDetails,
            RefreshAPIAuth,
            LogSysInfo,
            CheckNewTexts,
            UnSubscribeAll,
            ScrollToEnd,
            ScrollToTop,
            ClearTabs,
            MoveToChat,
        }
        public enum ConfigutationArticle
        {
            /// <summary>
            /// Members carry explicit numbers 88 to 93, so casting one to int yields those values
            /// rather than 0 to 5.
            /// </summary>
            VoiceMail = 88,
            BusinessHours = 89,
            InboundFax = 90,
            CallRecording = 91,
            CallForwarding = 92,
            CallNotification = 93
        }
        public enum FileType
        {
            /// <summary>
            /// Whisper and VoiceMail take the implicit values 0 and 1, then numbering jumps to 7
            /// and 8. Casting an int such as 2 to this type gives an unnamed value, not an error.
            /// </summary>
            Whisper,
            VoiceMail,
            Caller = 7,
            Announcement = 8
        }
        public enum ForwardType
        {
            ToNumber, WebPhone, CalbeVio
        }
        public enum LastNotificationCall
        {
            TDM = 1,
            VoIP = 2,
        }
        // define all permissions
        public enum PermissionType
        {
            Phone, Contacts, Microphone, Others, Storage
        }
        // CallerID Presentation
        public enum Presentation
        {
            Disabled = 0,
            Enabled = 2
        }
        // configuration options for ring behavior
        public enum RouteCallSubTreatment
        {
            VoiceMail = 0,
            ForwardToSingleNumber = 1,
            SeveralNumberRingStimultaneously = 2,
            SeveralNumberRingSequence = 3,
            Block = 4,
            Announcement = 16
        }
        public enum SipClientType : int
        {
            CalbeVio = 2
        }
        // allows states to trigger events
        public enum StateChanges
        {
            /// <summary>
            /// Members are sent as their ToString names, so renaming one changes the message string
            /// that subscribers must match. FirstRun, ContactSaved, IncomingText and IncomingCall
            /// are not sent by this class.
            /// </summary>
            FirstRun,
            Authenticated,
            Authenticating,
            UnAuthenticated,
            Initialized,
            Initializing,
            UnInitialized,
            Starting,
            Started,
            Sleeping,
            Awake,
            Terminating,
            ActivePublicNumberChanged,
            ContactSaved,
            IncomingText,
            IncomingCall
        }
        // tracks starting and completing
        [Flags]
        public enum States
        {
            /// <summary>
            /// Each member is a distinct power of two, so flags combine without overlap. None is
            /// zero, and HasFlag on zero returns true for any value, so it cannot be tested that
            /// way. CallInProgress has no property in this class.
            /// </summary>
            None = 0,
            Starting = 1,
            Started = 2,
            Initializing = 4,
            Initialized = 8,
            Authenticating = 16,
            Authenticated = 32,
            CallInProgress = 64,
            Sleeping = 128,
            Terminating = 256
        }
        public enum TextReceiveType : int
        {
            /// <summary>
            /// Explicit, non-contiguous values 0, 2, 20 and 99; any conversion between this type
            /// and int depends on them staying as written.
            /// </summary>
            SMSToAppDashboard = 0,
            SMSToAppDashboardEmail = 2,
            SMSAutoReply = 20,
            SMSBlockTexts = 99,
        }

        public enum VoIPPageType
        {
            Other = 0,
            LinkNumberPage = 1,
            Settings = 2
        }

        public enum VoIPPermission
        {
            Allowed = 0,
            Wating = 1,
            NotAllowed = 2
        }
    }
}
