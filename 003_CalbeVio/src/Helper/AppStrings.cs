/*
 * Central table of the app's user-facing text: labels, progress messages, validation errors,
 * permission prompts and legal notices, plus a few values that are not display text. Screens read
 * these static members directly. A public static string field can be reassigned at runtime, and
 * every later reader sees the new text. A const member is copied into calling code at compile
 * time, so a change reaches callers only once they are rebuilt. Multi-line messages take their
 * breaks from Environment.NewLine, so the break characters depend on the platform, while the
 * configure-menu labels embed a literal \n.
 */
using System;
using System.Collections.Generic;
using NLog;
using Plugin.DeviceInfo;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    /// <summary>
    /// Applications language.
    /// </summary>
    public static class AppStrings
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Applications language.
        /// </summary>
        public static string Allow = "Allow", DontAllow = "Don't Allow", TextWillBlock = "Texts will be blocked", TextWillNotBlock = "Texts will NOT be blocked";
        public static string AllYourVumbers = "All Your Vumbers", Loading = "Loading...", SigningIn = "Signing in...", LoggedIn = "Logged in...", Deleting = "Deleting...";

        /// <summary>
        /// The upload messages are const, unlike the static strings above. Only const values can
        /// appear in switch cases, attribute arguments or other constant expressions.
        /// </summary>
        public const string GreetUpload = "Uploading file as Greeting...";
        public const string UploadFailed = "Upload failed";
        public const string GreetUploadFailed = "Greeting upload failed.";
        public const string AutoReplyTextUploadFailed = "Failed to update your auto reply text.";
        /// <summary>
        /// AllowDevice escapes its quotation marks with backslashes, so the product name appears
        /// inside literal quotes when shown.
        /// </summary>
        public static string NearbyPermission = "Nearby devices permission", AllowDevice = "Allow \"Braveto\" to access near by Devices", AskSignIn = "Please Sign in", ForgetPassword = "Forgot Password ?",SessionExpired= "Session Expired";
        public static string FetchingCallsList = "Fetching Call List";
        public static string SendingCode = "Sending Confirmation Code", ValidatingCode = "Validating Code", ValidatingNumber = "Validating Number";

        public static string VoIPRegFailed = "VoIP Registration Failed...", VoIPUnregFailed = "VoIP Unregistration Failed...", TurningOnVoIP = "Turning On VoIP", TurningOffVoIP = "Turning Off VoIP";
        /// <summary>
        /// A parenthesized three-digit group followed by three and four digits, the ten-digit
        /// layout that the number-entry messages ask for.
        /// </summary>
        public static string DeviceNumberVoIP = "(000) 000-0000";
        public static string SendingLogs = "Sending Logs...";
        /// <summary>
        /// A title and body pair for the no-network case. NotConnected, NoInternet and
        /// NoInternetConnection further down carry similar text as separate members, so a wording
        /// change must be made in each one wanted.
        /// </summary>
        public static string NetworkNotConected = "Network not Connected", PleaseConnectToNetwork = "Please connect to internet and try again";
        public static string InCorrectPassword = "Incorrect Password", MismatchCredentials = "Mismatch Credentials", UsernameNotExists = "Username not Exist";

        /// <summary>
        /// Both messages state six as the minimum. The strings only describe the rule and enforce
        /// nothing, so any length check must use the same number for the text to stay true.
        /// </summary>
        public const string UserNameMinimum = "Username Should be Minimum 6 Digits";
        public const string PasswordMinimum = "Password should have a minimun of 6 Digits";
        /// <summary>
        /// States 300 as a figure, as MaximumGreetingText below states 128. These are only text, so
        /// keep them in step with the limits the input actually applies.
        /// </summary>
        public const string MaximumChars = "Maximum length is 300 chars";
        public const string CallerIDTrimmedToMaximum = "Caller ID is trimmed to max characters";
        public const string PromptTrimmedToMaximum = "Prompt is trimmed to max characters";
        public const string TrimmedToMaximum = "Message is trimmed to max characters";
        /// <summary>
        /// Ends with a space so a number can be appended directly; for example, MaximumCharsIs +
        /// 160 gives "Max characters is 160".
        /// </summary>
        public const string MaximumCharsIs = "Max characters is ";
        public const string InvalidException = "The target must be a boolean";
        /// <summary>
        /// Built during type initialization from two pieces joined by Environment.NewLine, giving
        /// one line break between "your" and "call/message logs".
        /// </summary>
        public static string EditCallerInfo = "This name will be displayed in your"+ Environment.NewLine +"call/message logs";
        public const string ConfirmDeleteInfo = "You will not be able to recover this public number! To continue type 'confirm' below";
        public const string InvalidDeviceNumber = "Invalid Device Number";
        public const string Invalid = "Invalid";
        public const string InvalidPhoneNumber = "Invalid Phone Number";
        public const string ConnectingCall = "Connecting Call";
        public const string ProblemInCall = "There was a problem making the call.";
        /// <summary>
        /// Joins constant pieces with System.Environment.NewLine, and the doubled NewLine pairs
        /// leave blank lines between paragraphs. NewLine is a runtime property, not a compile-time
        /// constant, so members built with it must be static fields rather than const.
        /// </summary>
        public static string ResetPassword = "Your username and password for this app are exactly the same as you use to login to the Braveto portal." + System.Environment.NewLine + System.Environment.NewLine + "Please check that you have valid credentials by trying to login at the Braveto website and request a password reset there if you forgot your username or password." + System.Environment.NewLine + System.Environment.NewLine + "For further help contact support@helpdesk.example.";
        /// <summary>
        /// The breaks fall mid-sentence, so they set where each displayed line ends rather than
        /// marking paragraphs. Editing the words may mean moving the NewLine pieces as well.
        /// </summary>
        public static string OutOfStock = "We are currently out of stock of this area" + System.Environment.NewLine + "Code Please send an email to" + System.Environment.NewLine + "support@helpdesk.example and let us know" + System.Environment.NewLine + "how many numbers you need.We will" + System.Environment.NewLine + "do our best to get your required area code.";
        /// <summary>
        /// Three lines, with the word "or" alone on the middle one. The codes in parentheses are
        /// only example text.
        /// </summary>
        public static string SearchAreacode = "Search for any U.S area code" + System.Environment.NewLine + "or" + System.Environment.NewLine + "A toll-free code(800,888,833,etc).";
        public static string UpgradePlan = "You have reached the maximum" + System.Environment.NewLine + "number of Vumbers for your Plan." + System.Environment.NewLine + System.Environment.NewLine + "Please upgrade your account to" + System.Environment.NewLine + "add additional numbers" + System.Environment.NewLine + "by visiting Braveto Website.";
        public static string UpgradePlanTitle = "Upgrade your plan";
        public static string UpgradeAccountTitle = "Upgrade your account";
        /// <summary>
        /// Shares its first two lines with UpgradePlan but continues differently. The two are
        /// separate fields, so a change to the shared opening must be made in both.
        /// </summary>
        public static string UpgradeBravetoTrial = "You have reached the maximum" + System.Environment.NewLine + "number of Vumbers for your Plan." + System.Environment.NewLine + System.Environment.NewLine + "We thrilled that you're" + System.Environment.NewLine + "enjoying your Braveto trial!" + System.Environment.NewLine + System.Environment.NewLine + "Please upgrade to fully paid account" + System.Environment.NewLine + "from Website before adding additional" + System.Environment.NewLine + "numbers to your account.";
        public static string MaxBravetoSession = "You have reached your" + System.Environment.NewLine + "maximum for this session." + System.Environment.NewLine + System.Environment.NewLine + "Please complete this order before" + System.Environment.NewLine + "adding new numbers.";
        public static string MaxBravetoSessionTitle = "Max numbers this session";
        public static string SuccessOrder = "You added Braveto Number to" + System.Environment.NewLine + "your account successfully";
        public const string InitializationFailure = "Initialization Failure";
        public const string InitializationFailed = "Initialize failed cannot continue.";
        /// <summary>
        /// Two forms of the same zone: EasternStandardTime is the Windows time-zone ID and TimeZone
        /// below is the IANA ID. Which one a lookup accepts depends on the platform's time-zone
        /// database.
        /// </summary>
        public const string EasternStandardTime = "Eastern Standard Time";
        public const string TimeZone = "America/New_York";
        /// <summary>
        /// The leading exclamation mark is part of the value, so any comparison against it must
        /// include that character.
        /// </summary>
        public const string ContactsRetrieved = "!Retrieved";
        public const string PhoneAccess = "Phone Access";
        public const string MicrophoneAccess = "Microphone Access";
        public const string StorageAccess = "Storage Access";
        public const string StorageAccessToast = "Storage Access needed to Download files";
        public const string UnablePlayVoice = "Unable to play voicemail";
        /// <summary>
        /// Ends with a colon and a space so the offending number can be appended; for example,
        /// InvalidNumber + "123" reads "Invalid Number: 123". InValidNumber2 is the bare form
        /// without a suffix.
        /// </summary>
        public const string InvalidNumber = "Invalid Number: ";
        public const string ConfirmationCodeInvalid = "Confirmation Code is invalid";
        public const string PressResendCode = "Press Resend Code to receive again";
        public const string InValidNumber2 = "Invalid Number";
        public const string InValidDestNumber = "Invalid Destination Number";
        public const string DontHaveAccount = "Don't Have an Account?";
        public const string InitializationError = "Initialization error!";
        public const string TandCondition = "Terms and Conditions";
        public const string PrivacyPolicy = "Privacy Policy";
        public const string ClientReset = "Client successfully reset.";
        public const string ClientResetFailed = "Client reset failed, please restart app.";
        public const string TextCopy = "Text Copied";
        /// <summary>
        /// The numeric prefix and colon are part of the stored string itself and are not added at
        /// runtime.
        /// </summary>
        public const string JWTExpiryExplanation = "20104 : Access token expired or expiration date invalid";
        public const string TurnOnVoIP = "Turn on VoIP";
        public const string TxtConfirmationCode = "Text me a confirmation code";
        public const string MessageSendError = "MESSAGE SEND ERROR";
        /// <summary>
        /// Ends with a colon but no space, so appended text follows the colon directly unless the
        /// caller adds a space.
        /// </summary>
        public const string InternationalNotPermitted = "International not permitted:";
        public const string Sending = "Sending...";
        public const string LogsSent = "Logs sent!";
        public const string LogsSendFails = "Logs send failed!";
        public const string RefreshingContacts = "Refreshing Contacts, Please wait...";
        public const string Quitting = "Quitting...";
        public const string PleaseWaitSignOut = "Please wait.... Signing out..";
        public const string ResetingClient = "Please wait.... Resetting Client..";
        public const string PleaseWaitOnDownload = "Please wait while downloading...";
        public const string PrimaryPhone = "Primary Phone";
        /// <summary>
        /// ContactNumber and NumberiOS end with a space for a following value, while
        /// ContactAddedSuccessfully starts with one to follow a preceding value; for example,
        /// "Home" + ContactAddedSuccessfully gives "Home added successfully in Contacts".
        /// </summary>
        public const string ContactNumber = "Contact Number ";
        public const string NumberiOS = "Number ";
        public const string ContactAddedSuccessfully = " added successfully in Contacts";
        public const string NoApplicationtoView = "No Application Available to View this file";
        /// <summary>
        /// A double constant placed among the strings. Readers receive the compiled value 5000
        /// directly.
        /// </summary>
        public const double UpdatingContactTimer = 5000;

        /// <summary>
        /// An Android package identifier rather than display text. It is case-sensitive and must
        /// not be reworded like the messages around it.
        /// </summary>
        public const string SetPackage = "com.android.phone";

        //Configuration
        public const string BusineesHourPrompt = "You must include one or more in days.";
        public const string DeactivateSchedule = "Deactivating Schedule...";
        public const string ActivateSchedule = "Activating Schedule...";
        public const string AddingForwardingNo = "Adding Forwarding Number...";
        public const string AddForwardingNumber = "Add Forwarding Number";
        public const string EditForwardingNumber = "Edit Forwarding Number";
        public const string Updating = "Updating...";
        public const string CustomAudioText = "Custom text will be played.";
        public const string CustomTextFile = "Custom Text/File will be played.";
        public const string PleaseWait = "Please Wait...";
        public const string Calling = "Calling...";
        public const string UnableFetchVM = "Unable to fetch voicemail";
        public const string Enabling = "Enabling";
        public const string Disabling = "Disabling";
        //Call Recording
        public const string CallRecordingActivate = "Call recording activating...";
        public const string CallRecordingDeActivate = "Call recording deactivating...";
        //Fax
        public const string FaxActivate = "Fax receipt activating...";
        public const string FaxDeActivate = "Fax receipt deactivating...";
        public const string NewEmailAddress = "Adding New Email Address...";
        public const string ValidEmail = "Please enter a valid Email";
        public const string ValidCode = "Please enter a valid Area Code";
        public const string EmailAlreadyExists = "Email already exists. Please enter a new Email Address";
        public const string EmailEmpty = "Email cannot be Empty";
        /// <summary>
        /// States four as the PIN length. As with Invalid4Digit for confirmation codes, the digit
        /// count is only text, and any check must use the same count.
        /// </summary>
        public const string ValidPIN = "Please enter a valid 4 digit PIN number";
        public const string UpdatingForwardingNo = "Updating Forwarding number...";
        /// <summary>
        /// Gives ten as the digit count, the same figure as EnterDevicePhone,
        /// EnterDevicePhoneFromAppSettings and ForwardNumberAlert. Changing the required length
        /// means editing all of them.
        /// </summary>
        public const string TenDigitNumberRequired = "A 10 digit forwarding number is required.";
        public const string EnterValidData = "Please enter a valid data.";
        public const string EnterValidNumber = "Please enter a valid forwarding number.";
        public const string UploadingPrompt = "Uploading Prompt...";
        public const string WhisperPrompt = "Setting up Whisper...";
        /// <summary>
        /// Starts with a space so it can follow a word; for example, Enabling + Transcription gives
        /// "Enabling Transcription...".
        /// </summary>
        public const string Transcription = " Transcription...";
        public const string SettingUpRings = "Setting up rings before voicemail...";
        public const string Setting4digitPin = "Setting up 4 digit PIN...";
        public const string Clearing4digitPin = "Clearing 4 digit PIN...";
        public const string StoragePermission = "Need Storage permission to access to your Files.";
        public const string PermissionDeclined = "Permission Denied. Cannot continue, try again.";
        public const string PermissionError = "Error. Cannot continue, try again.";
        public const string DeleteForwardingNo = "Deleting Forwarding number...";
        public const string DeleteGreeting = "Deleting Greeting...";
        public const string DeleteWhisper = "Deleting Whisper...";
        public const string DeleteEmail = "Deleting Email...";
        /// <summary>
        /// EnableSwitchText reads as the start of a sentence, and BusinessHours and CallRecording
        /// begin with "the". So EnableSwitchText + " " + BusinessHours gives "Please Enable to
        /// switch on the Business Hours".
        /// </summary>
        public const string EnableSwitchText = "Please Enable to switch on";
        public const string BusinessHours = "the Business Hours";
        public const string CallRecording = "the Call Recording";
        public const string CallRecordingTCSHeading = "Terms & Conditions relating to Call Recording";
        public const string MaximumGreetingText = "Maximum length is 128 chars";

        public const string MMSUpload = "Uploading file...";

        /// <summary>
        /// One long line with no NewLine pieces, so any wrapping is left to the view that shows it.
        /// </summary>
        public const string MessageNotSentWarning = "An error occured while sending this text. Please check you have updated the required account information. Please contact support@helpdesk.example if you require further assistence";
        public const string MessageSendFailed = "Text Message send failed";

        public const string RestrictedAccess = "RESTRICTED ACCESS";
        public const string AgentAccessNegative = "Agent don't have access to Configuration";

        public const string FaxUnsupportedTitle = "This number does not support fax receipt.";
        public const string FaxUnsupportedWarning = "Unfortunately this number can't currently receive faxes. Please contact customer support - support@helpdesk.example - and ask if this number can be manually enabled right away.";
        /// <summary>
        /// Three descriptions whose names parallel the single-number, simultaneous and sequence
        /// members of AppStates.RouteCallSubTreatment. AddNumberFrameText further down is a
        /// separate static field with nearly the same wording as ForwardToSingleNumber, so edits to
        /// one do not carry over.
        /// </summary>
        public const string ForwardToSingleNumber = "Only the first number listed below will ring when someone calls your Braveto number. All listed numbers will be able to make outbound calls.";
        public const string ForwardToSimultaneously = "All numbers listed below will ring simultaneously when someone calls your Braveto number.";
        public const string ForwardToSequence = "The numbers listed below will ring in the order shown.";

        public const string AllVumbers = "All Vumbers";
        public const string UserAgent = "Braveto Phone";
        public const string NotHere = "Shouldn't get here!";
        public const string LoginFailed = "Login failed. Please try again.";
        public const string UserNotActive = "User is not Active";
        public const string LoginError = "Login Error";
        public const string UnableToConnect = "Unable to Connect server. Please try again later.";
        public const string TryAgain = "Please try again...";
        public const string TryAgainMessage = "Something went wrong. Please try again...";
        public const string UserNamePasswordEmpty = "Username and Password cannot be Empty";
        public const string UserNameEmpty = "Username cannot be Empty";
        public const string PasswordEmpty = "Password cannot be Empty";
        public const string SendFailed = "Send failed, please try again.";
        public const string SendSelf = "Send failed, can't send message to yourself.";
        public const string PleaseEnterText = "Message text is empty.";
        public const string EnterDestination = "Enter a destination.";
        public const string ChoosePN = "Choose Public Number";
        public const string SignoutNotice = "Are you sure you want to sign out?";
        public const string WouldYouLike = "Would you like to call";
        /// <summary>
        /// ResetSuccess has the same text as ClientReset above, and ResetFailed is close to
        /// ClientResetFailed. They are independent members, so editing one pair leaves the other
        /// unchanged.
        /// </summary>
        public const string ResetSuccess = "Client successfully reset.";
        public const string ResetFailed = "Client reset faied, please restart app.";
        public const string VoIPNorTDM = "VoIP nor TDM are enabled. Please enable one or the other.";
        public const string VoIPNotAllowed = "VoIP Calls are not allowed";
        public const string NoInternet = "Not connected to Internet cannot make call.";
        public const string NameNoEmpty = "Name and Number Should not be Empty";
        public const string ContactAlreadyExist = "This number already Exists in your device Contacts";
        public const string NoInternetConnection = "No Internet Connection. Please Connect to the Internet";
        public const string EnterDevicePhone = "If you are in the United States please enter the 10 digit phone number of this device. Users in other locations should skip this step and Internet calling will be enabled by default.";
        public const string EnterDevicePhoneFromAppSettings = "If you are in the United States please enter the 10 digit phone number of this device";

        /// <summary>
        /// Permission prompts with the product name in escaped quotation marks. Their names line up
        /// with the Phone, Contacts, Microphone and Storage members of AppStates.PermissionType;
        /// that enum has no location member for the last prompt.
        /// </summary>
        public const string PermissionsPhone = "\"Braveto\" needs to access phone info.";
        public const string PermissionsContacts = "\"Braveto\" needs to access the device contacts to display contact names on your recent calls and messages. We do not upload, share or sell them.";
        public const string PermissionsMicrophone = "\"Braveto\" needs to access the microphone to so you can make and receive Internet calls.";
        public const string PermissionsStorage = "\"Braveto\" needs to access the storage to so you can access photo, media and files.";
        public const string PermissionsLocationWhenInUse = "\"Braveto\" needs to use location. Location is used only for call configuration. We do not track, share or sell your location.";

        public const string ConfirmCode = "Please Confirm your Confirmation Code";
        public const string SendLogsToSupport = "Send Logs to Support";
        public const string NotConnected = "Not connected to Internet.";
        public const string Invalid10Digit = "Invalid phonenumber";
        public const string Invalid4Digit = "Confirmation Code should be 4 digits";
        public const string PickFile = "Pick an File";
        public const string RecordingProgress = "Recording in progress...Please stop to proceed.";
        public const string BravetoNoNotAllowed = "Please input the mobile phone number linked to this device rather than your Braveto number.";
        public const string NoAccount = "Braveto lets you add a US phone number to your iOS device, make and receive calls from your new number and add more numbers when you need them. Also each Braveto comes with it's own voicemail system.";
        public const string MakeCallTDM = "Before making calls, open your CalbeVio Settings by tapping \"Menu icon(top left)\" -> \"Settings\" -> \"App\" and enter the phone number for this device.";
        public const string AddForwardingNumberInfo = "For now you have only one number Click \"Configure\" --> \"Call Forwarding\" --> \"Forwarding number\" to add more numbers.";
        /// <summary>
        /// Holds the wording .NET uses for a UriFormatException when a URI's format cannot be
        /// determined, rather than a message written for users.
        /// </summary>
        public const string InvalidURLExceptionMessage = "Invalid URI: The format of the URI could not be determined.";

        public const string VideoFilePlaceHolder = "resource://CalbeVio.Resource.ic_play_video.svg";
        public const string AudioFilePlaceHolder = "resource://CalbeVio.Resource.ic_play_audio.svg";
        /// <summary>
        /// From here through ForwardNumberAlert, the tooltip, legal and warning texts are static
        /// fields, so they can be replaced at runtime.
        /// </summary>
        public static string WhisperTooltipText = "A whisper message is played to you when you pick up an incoming Braveto call. Enter a phrase that identifies the Braveto number ringing. The caller will not hear this message";
        public static string CallerToolTipText = "When you answer a call, having to press 1 ensures the voicemail system associated with the destination phone number can not answer the call. And all unanswered calls will be sent to Braveto voicemail. The caller will NOT hear the press one.";
        public static string ChallengeCallerText = "Challenging a call plays a message to the caller instructing them to press 1 to connect the call. This will prevent prerecorded robocallers from ringing your phone.";
        public static string ChallengeCustomerText = "This is the default prompt that is currently playing to your Customer. You can upload a new file to replace this, or enter text and have a prompt automatically generated.";
        public static string AddNumberFrameText = "Only the first number listed below will ring when someone calls your Braveto number. All listed number will be able to make outbound calls.";
        public static string CallRecordingConversation1 = "We offer certain features to allow you to record individual telephone conversations. Laws regarding the notice, consent and notification requirements of such recorded conversations vary by state, country or other relevant jurisdictions. You are solely responsible for complying with all local, state, federal and national laws in any relevant jurisdiction when you use the call recording feature.";
        public static string CallRecordingConversation2 = "In some jurisdictions, you are required to obtain consent from all parties to a record a conversation. If you disable the automatic ‘This call may be recorded’ message, you agree to notify each caller and callee that the call is being recorded.";
        public static string CallRecordingConversation3 = "By enabling the call recording feature, you release and agree to hold harmless Braveto from and against all damages or liabilities of any kind related to the recording of any telephone conversations";
        public static string RetentionText = "Call recordings will be available for a maximum period of 30 days after each call at which time it will be available for a maximum period of 30 days after each call at which time it will be deleted from our servers.";
        public static string BetaText = "Call recording is BETA functionality designed to let users preview our latest functionality. In common with all BETA functions, call recording functionality is subject to change or withdrawal at any time";
        public static string ChargesText = "While in BETA call recording will be made avaiable free of charge but we reserve the right to charge additional fees for this functionality in the future. You will be informed of any charges before they occur.";
        /// <summary>
        /// Warnings for the routes that skip forwarding: blocking, voicemail only and announcement.
        /// The upper-case words are part of the text.
        /// </summary>
        public static string BlockWarningTxt = "All calls to your Braveto number will be BLOCKED. Calls will NOT be fowarded and will NOT be sent to voicemail.";
        public static string VoiceMailWarningText = "Calls to your Braveto will NOT be forwarded. ALL calls will go DIRECTLY to Braveto voicemail.";
        public static string DefaultAnnouncementTxt = "Hi welcome The default or no prompt is currently being played to your callers";
        public static string AnnouncementWarningText = "Calls to your Braveto will NOT be forwarded. Callers will hear the announcement you upload below. When the announcement has finished playing, the call will immediately hangup.";
        public static string PutCallStraightWarningText = "Selecting 'put the call straight through' turns off Braveto voicemail. The voicemail system connected to your destination phone will act as the voicemail system for unanswered calls.";
        public static string DefaultCallerWhisperTxt = "The default or no prompt is currently being played to your callers. Here, you can record, upload a new file or enter text.";
        public static string PutCallStraightTxt = "You have selected 'put the call straight through' in the 'call forwarding' settings. The voicemail system connected to your destination phone will act as the voicemail system for unanswered calls.";
        public static string VoicemailSystemOff = "Your Braveto voicemail system is currently OFF for this Braveto number.All calls to this Braveto number are BLOCKED. Calls will NOT be fowarded and will NOT be sent to voicemail.";

        public static string VoicemailAnnouncementWarning = "Calls to this number are being sent to an 'Announcement'. Voicemail is switched off when calls are sent to an Announcement.";
        public static string ForwardNumberAlert = "Please check that you have allocated a 10 digit forwarding number to each new number.";

        /// <summary>
        /// A five-element array of lowercase three-letter day names, Monday to Friday in order.
        /// Both the field and its elements are writable, so a change made through any reader
        /// affects all others.
        /// </summary>
        public static string[] Weekdays = { "mon", "tue", "wed", "thu", "fri" };

        //Configure menu pages (the keys of AppConstants.AppConfiguration)
        public const string Settings = "Settings";
        public const string Voicemail = "Voicemail";
        public const string CallNotification = "Call\nNotification";
        public const string FaxReceipt = "Fax\nReceipt";
        public const string CallForwarding = "Call\nForwarding";
        public const string TextMessaging = "Text\nMessaging";
        public const string BlockedCallers = "Blocked\nCallers";
        public const string ConfigureNumberTitle = "Configure";
        /// <summary>
        /// AM and PM markers as fixed text, independent of the current culture's designators.
        /// </summary>
        public const string AMString = "AM";
        public const string PMString = "PM";

        public const string Alert = "Alert";
        /// <summary>
        /// Generic fallback error, followed by the texts for empty call lists and a failed server
        /// download.
        /// </summary>
        public const string UnknownError = "An unknown error occurred. Please try again.";
        public const string CallListEmpty = "No calls to show";
        public const string BlockedcallsEmpty = "No blocked calls";
        public const string DownloadMessageServerError = "Unable to download the file from the server. Please try again later.";

    }
}
