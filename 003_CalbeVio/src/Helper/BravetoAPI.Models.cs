/*
 * Data shapes exchanged with the server, plus one helper that turns the server's text dates into
 * DateTime values. Plain classes such as Plan, SIPRegistrationProfile and AccessToken hold
 * auto-properties only. User adds role checks, and AccessToken uses JsonProperty attributes for
 * JSON names that are not valid C# identifiers. NumberPurchase, availablePrivateNumber and
 * VirtualNumberWithDetail derive from ViewModelBase so list rows can be bound directly. Each of
 * their setters returns early on an unchanged value and raises OnPropertyChanged only on a real
 * change. activityRecord raises its change events itself and is stored through SQLite, keyed by
 * masterId.
 */
using System;
using System.IO;
using System.Net;
using PhoneNumbers;
using CalbeVio.ViewModels.Base;

namespace CalbeVio.Helper
{
	public partial class BravetoAPI
	{
        /// <summary>
        /// Parses a date as the API sends it. It removes every dash, replaces the words Today and
        /// Yesterday with the local date written as MM/dd/yyyy, then parses with the invariant
        /// culture. For example, 'Yesterday - 3:05 PM' becomes 'Yesterday  3:05 PM', then
        /// yesterday's date followed by ' 3:05 PM'. Null or unparseable input is logged and
        /// DateTime.MinValue is returned, so callers test for MinValue rather than catch.
        /// </summary>
        public static DateTime ConvertAPIDateTimeToDateTime(string inDateTime)
        {
            var dt = DateTime.MinValue;

            try
            {
                inDateTime = inDateTime.Replace("-", "");
                // Today uses DateTime.Now and Yesterday uses DateTime.Today minus one day; both
                // give the local calendar date. The parsed result carries no time zone, so its
                // Kind is Unspecified.
                inDateTime = inDateTime.Replace("Today", $"{DateTime.Now.ToString("MM/dd/yyyy")}");
                inDateTime = inDateTime.Replace("Yesterday", $"{DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy")}");
                dt = DateTime.Parse(inDateTime, System.Globalization.CultureInfo.InvariantCulture);

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            // DateTime.MinValue marks failure; a successful parse returns it only if the text
            // itself names that instant.
            return dt;

        } 

        /// <summary>
        /// Outcome of one HTTP exchange. Success stays false and the texts stay null until set.
        /// HttpStatusCode starts as ServiceUnavailable, so a result for a request that never got an
        /// answer already reads as a 503.
        /// </summary>
        public class SendDataResult
        {
            public bool Success { get; set; }
            public string ResponseContent { get; set; }
            /// <summary>
            /// Neither constructor sets this, so it stays null unless a caller assigns it
            /// afterwards.
            /// </summary>
            public Stream ResponseContentStream { get; set; }
            public string ErrorMessage { get; set; }
            public HttpStatusCode HttpStatusCode { get; set; } = HttpStatusCode.ServiceUnavailable;

            /// <summary>
            /// Keeps every default: Success false, texts and stream null, status
            /// ServiceUnavailable.
            /// </summary>
            public SendDataResult()
            {
                
            }
            
            /// <summary>
            /// Sets everything except ResponseContentStream; the given status replaces the
            /// ServiceUnavailable default.
            /// </summary>
            public SendDataResult(bool inSuccess, string inResponseContent, 
                HttpStatusCode inHttpStatusCode, string inErrorMessage)
            {
                Success = inSuccess;
                ResponseContent = inResponseContent;
                HttpStatusCode = inHttpStatusCode;
                ErrorMessage = inErrorMessage;
            }
        }

        /// <summary>
        /// Bindable row for a number being bought. Each setter compares the new value with the
        /// current one, ordinally for text and with == otherwise, and returns early when they
        /// match. Assigning the same value again therefore raises no event and does not refresh
        /// bound views.
        /// </summary>
        public class NumberPurchase: ViewModelBase
        {
            private string _publicNumber;
            public string publicNumber
            {
                get { return _publicNumber; }
                set
                {
                    if (string.Equals(_publicNumber, value, StringComparison.Ordinal))
                        return;
                    _publicNumber = value;
                    OnPropertyChanged();
                }
            }

            private string _formattedNumber;
            public string formattedNumber
            {
                get { return _formattedNumber; }
                set
                {
                    if (string.Equals(_formattedNumber, value, StringComparison.Ordinal))
                        return;
                    _formattedNumber = value;
                    OnPropertyChanged();
                }
            }

            private bool _smsEnabled;
            public bool smsEnabled
            {
                get { return _smsEnabled; }
                set
                {
                    if (_smsEnabled == value)
                        return;
                    _smsEnabled = value;
                    OnPropertyChanged();
                }
            }

            private bool _faxEnabled;
            public bool faxEnabled
            {
                get { return _faxEnabled; }
                set
                {
                    if (_faxEnabled == value)
                        return;
                    _faxEnabled = value;
                    OnPropertyChanged();
                }
            }

            private bool _localStock;
            public bool localStock
            {
                get { return _localStock; }
                set
                {
                    if (_localStock == value)
                        return;
                    _localStock = value;
                    OnPropertyChanged();
                }
            }


            /// <summary>
            /// IsSelected and selected are two separate flags with different starting values, false
            /// here and true for selected; setting one never changes the other.
            /// </summary>
            private bool _isSelected;

            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }

                set
                {
                    if (_isSelected == value)
                        return;

                    _isSelected = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Backs price, a whole number; monthlyPrice below is kept as text, and neither is
            /// derived from the other.
            /// </summary>
            private int Price;

            public int price
            {
                get
                {
                    return Price;
                }
                set
                {
                    if (Price == value)
                        return;
                    Price = value;
                    OnPropertyChanged();
                }

            }
            
            /// <summary>
            /// Declared ahead of its backing field Alias. Alias starts as an empty string, so the
            /// getter returns empty text rather than null until null is assigned.
            /// </summary>
            public string alias
            {
                get
                {
                    return Alias;
                }
                set
                {
                    if (string.Equals(Alias, value, StringComparison.Ordinal))
                        return;
                    Alias = value;
                    OnPropertyChanged();
                }
            }
            private string Alias = string.Empty;

            private string _privateNumber;

            public string privateNumber
            {
                get { return _privateNumber; }
                set
                {
                    if (string.Equals(_privateNumber, value, StringComparison.Ordinal))
                        return;
                    _privateNumber = value;
                    OnPropertyChanged();
                }
            }

            private string _tn;

            public string tn
            {
                get
                {
                    return _tn;
                }
                set
                {
                    if (string.Equals(_tn, value, StringComparison.Ordinal))
                        return;
                    _tn = value;
                    OnPropertyChanged();
                }

            }

            private string _resericationId;

            public string reservationId
            {
                get
                {
                    return _resericationId;
                }
                set
                {

                    if (string.Equals(_resericationId, value, StringComparison.Ordinal))
                        return;
                    _resericationId = value;
                    OnPropertyChanged();
                }

            }

            private bool _reserving;

            /// <summary>
            /// Shows if number is currently being reserved
            /// </summary>
            public bool reserving
            {
                get
                {
                    return _reserving;
                }
                set
                {
                    if (_reserving == value)
                        return;
                    _reserving = value;
                    OnPropertyChanged();
                }

            }

            /// <summary>
            /// Starts at 1 rather than 0, so a new row reads status 1 before any value is assigned.
            /// </summary>
            private int Status = 1;

            public int status
            {
                get
                {
                    return Status;
                }
                set
                {
                    if (Status == value)
                        return;
                    Status = value;
                    OnPropertyChanged();
                }

            }

            /// <summary>
            /// Starts true, so a newly made row counts as selected until told otherwise.
            /// </summary>
            private bool Selected = true;
            public bool selected
            {
                get
                {
                    return Selected;
                }
                set
                {
                    if (Selected == value)
                        return;
                    Selected = value;
                    OnPropertyChanged();
                }
            }

            private string _monthlyPrice;

            public string monthlyPrice
            {
                get { return _monthlyPrice; }
                set
                {
                    if (string.Equals(_monthlyPrice, value, StringComparison.Ordinal))
                        return;
                    _monthlyPrice = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Plain server answer with no change events of its own; only its availablePrivateNumbers
        /// items tell bound views when their check or name changes.
        /// </summary>
        public class AddBraveto
        {
            public availablePrivateNumber[] availablePrivateNumbers { get; set; }
            public string code { get; set; }
            public string textBody { get; set; }
            public int pnQtyIncluded { get; set; }
            public int pnMaximum { get; set; }
            public int pnQtyCurrent { get; set; }
            public int pnMaxAddThisSession { get; set; }
            public double pricePerPN { get; set; }
        }

        /// <summary>
        /// Bindable choice of a number. Setting value also overwrites FormattedNumberNickName with
        /// the same text, so a nickname must be assigned after value to be kept.
        /// </summary>
        public class availablePrivateNumber: ViewModelBase
        {
            private string _value;

            public string value
            {
                get { return _value; }
                set
                {
                    if (string.Equals(_value, value, StringComparison.Ordinal))
                        return;
                    _value = value;
                    // Example: setting value to '100' sets the nickname to '100'. Setting the
                    // nickname to 'Office' and then value to '200' leaves nickname '200'. Setting
                    // value to '200' again returns early and keeps any nickname assigned in
                    // between. The nickname's change event fires before the value's own.
                    FormattedNumberNickName = value;
                    OnPropertyChanged();
                }
            }

            private string formattedNumberNickName;

            public string FormattedNumberNickName
            {
                get { return formattedNumberNickName; }
                set
                {
                    if (string.Equals(formattedNumberNickName, value, StringComparison.Ordinal))
                        return;
                    formattedNumberNickName = value;
                    OnPropertyChanged();
                }
            }

            private bool isChecked;
            public bool IsChecked {
                get
                {
                    return isChecked;
                }
                set
                {
                    if (isChecked == value)
                        return;
                    isChecked = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Account user as sent by the server. The role checks below treat roles as one text. Null
        /// or whitespace gives false for all of them. Otherwise each is an ordinal, case-sensitive
        /// substring test, so 'manager,agent' makes both IsManager and IsAgent true, while 'Agent'
        /// makes IsAgent false.
        /// </summary>
        public class User
        {
            public string userName { get; set; }
            public int accountNo { get; set; }
            public string accountStatus { get; set; }
            
            public bool trial { get; set; }
            public string routeOverride { get; set; }
            public string roles { get; set; }
            
            /// <summary>
            /// 'superadmin' does not contain 'administrator', so roles holding only superadmin give
            /// IsSuperAdmin true and IsAdministrator false.
            /// </summary>
            public bool IsSuperAdmin
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(roles))
                        return false;
                    
                    return roles.Contains("superadmin");
                }
            }

            public bool IsAdministrator
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(roles))
                        return false;
                    
                    return roles.Contains("administrator");
                }
            }

            public bool IsAccountHolder
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(roles))
                        return false;
                    
                    return roles.Contains("accountholder");
                }
            }

            public bool IsOwner
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(roles))
                        return false;
                    
                    return roles.Contains("owner");
                }
            }
            
            public bool IsManager
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(roles))
                        return false;
                    
                    return roles.Contains("manager");
                }
            }
            
            public bool IsAgent
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(roles))
                        return false;
                    
                    // Any roles text containing 'agent' counts, whatever surrounds it.
                    return roles.Contains("agent");
                }
            }
            
            public string model { get; set; } 

            public string banner { get; set; }
            public int profileId { get; set; }
            public string emailAddress { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string phoneNumber { get; set; }

            public string timeZone { get; set; }
            /// <summary>
            /// Not derived from timeZone in this class; whoever sets one has to set the other to
            /// keep them consistent.
            /// </summary>
            public TimeZoneInfo timeZoneInfo { get; set; }
        }

        /// <summary>
        /// Account plan as sent by the server; the billing dates stay as text and are not parsed
        /// here.
        /// </summary>
        public class Plan
        {
            public int accountNo { get; set; }
            public bool trialActive { get; set; }

            public string status { get; set; }
            public bool displayBanner { get; set; }
            public string plan { get; set; }

            public string lastBillingDate { get; set; }
            public string nextBillingDate { get; set; }
            public int bravetoCnt { get; set; }
            public string model { get; set; }
            public string routeOverride { get; set; }

            public string banner { get; set; }
            public int tcrStatus { get; set; }
            public string smsCategory { get; set; }
            

        }

        /// <summary>
        /// Registration profile as sent by the server. AppVoIP.CopyFromSIPRegistrationProfile
        /// decrypts registrationName into AppVoIP.SIPRegistrationName; every other field is kept as
        /// received.
        /// </summary>
        public class SIPRegistrationProfile
        {
            public int accountNo { get; set; }
            public string registrationName { get; set; }
            public string registrationPassword { get; set; }
            public bool registrationAllow { get; set; }
            public int sipProfileId { get; set; }
            public string lastPushDate { get; set; }
            public string pushType { get; set; }
            public string pushToken { get; set; }
            public string pushTokenLast { get; set; }
            public string clientType { get; set; }
            public string clientVersion { get; set; }
            public string treatment { get; set; }
            public string password { get; set; }

            public string featureSet { get; set; }
            public string smsAddress { get; set; }
            public string emailAddress { get; set; }

            public bool useSchedule { get; set; }

            public string userLabel { get; set; }
            public int inboundRingLength { get; set; }
            public string ringbackTone { get; set; }
            public string ringbackFile { get; set; }

            public string registrationOutgoingCallerIDNumber { get; set; }
            public string registrationOutgoingCallerIDName { get; set; }
            public string associatedCellNumber { get; set; }
            public long routeAlias { get; set; }

            public string deviceId { get; set; }
            public string activationCode { get; set; }

            public string context { get; set; }
            
            public int lastMessageId { get; set; }
            public int badgeCnt { get; set; }
            public bool authorized { get; set; }
            public bool active { get; set; }
            public bool dormant { get; set; }
            public string contactsSyncDate { get; set; }
            public bool pushSandBox { get; set; }
            public int inviteesSigned { get; set; }
            public int inviteesSignedTotal { get; set; }
            public bool requestLogs { get; set; }
            public bool requestConfigReload { get; set; }
            public bool requestFullContactMatch { get; set; }
            public string contactType { get; set; }
            public string updateNotes { get; set; }

            public string profileName { get; set; }
            public string host { get; set; }
            public int port { get; set; }
            public string transport { get; set; }

            public string codecOrder { get; set; }
            public string codecOrder3G { get; set; }
            public string dtmfOrder { get; set; }
            public string pushMethod { get; set; }
            public bool keepAlive { get; set; }
            
            public int expires { get; set; }
            public int listeningPort { get; set; }
            public string proxy { get; set; }
            public int ptime { get; set; }
            public int ptime3g { get; set; }
            public bool forcePtime { get; set; }
            public bool forcePtime3G { get; set; }
            public bool dtmfAll { get; set; }
            public string stun { get; set; }
            public int stunPort { get; set; }
            public bool discoverGlobalIp { get; set; }
            public bool incomingDisabled { get; set; }
            public int rtpPortRangeStart { get; set; }
            public int rtpPortRangeEnd { get; set; }
            public string serviceUrl { get; set; }
        }

        public class VirtualNumber
        {
            public string number { get; set; }
            public string number_E164 { get; set; }
            public string NickName { get; set; }
            public bool smsCapable { get; set; }
        }

        public class PnValidationResult
        {
            public bool result { get; set; }
            public bool otpRequired { get; set; }
        }

        /// <summary>
        /// Used by AppVoIP. jwt goes to the call service for registration and calls, and JWTService
        /// reads its expiry; regUserName becomes AppVoIP.SIPRegistrationName.
        /// </summary>
        public class TwilioJWT
        {
            public string jwt { get; set; }
            public string regUserName { get; set; }
        }

        /// <summary>
        /// Bindable number with its forwarding details. Its string setters compare with ==, which
        /// for strings is the same ordinal comparison as string.Equals, so changes are detected
        /// just as in the classes above.
        /// </summary>
        public class VirtualNumberWithDetail: ViewModelBase
        {
            private string _number;
            public string number
            {
                get { return _number; }
                set
                {
                    if (_number == value)
                        return;
                    _number = value;
                    OnPropertyChanged();
                }
            }

            private string nickName;
            public string NickName
            {
                get { return nickName; }
                set
                {
                    if (nickName == value)
                        return;
                    nickName = value;
                    OnPropertyChanged();
                }
            }
            
            private bool _smsCapable;
            public bool smsCapable
            {
                get { return _smsCapable; }
                set
                {
                    if (_smsCapable == value)
                        return;
                    _smsCapable = value;
                    OnPropertyChanged();
                }
            }
            
            private bool _faxCapable;
            public bool faxCapable
            {
                get { return _faxCapable; }
                set
                {
                    if (_faxCapable == value)
                        return;
                    _faxCapable = value;
                    OnPropertyChanged();
                }
            }
            
            private string _activePrivateNumber;
            public string activePrivateNumber
            {
                get { return _activePrivateNumber; }
                set
                {
                    if (_activePrivateNumber == value)
                        return;
                    _activePrivateNumber = value;
                    OnPropertyChanged();
                }
            }
            
            private string _currentTreatment;
            public string currentTreatment
            {
                get { return _currentTreatment; }
                set
                {
                    if (_currentTreatment == value)
                        return;
                    _currentTreatment = value;
                    OnPropertyChanged();
                }
            }
            
            private string _routeCallSubTreatment;

            public string routeCallSubTreatment
            {
                get { return _routeCallSubTreatment; }
                set
                {
                    if (_routeCallSubTreatment == value)
                        return;
                    _routeCallSubTreatment = value;
                    OnPropertyChanged();
                }
            }

            private string[] _assocPrivateNumbers;

            /// <summary>
            /// Arrays compare by reference. Assigning a new array with the same items still raises
            /// a change, while changing items inside the current array raises none, so replace the
            /// array to refresh bound views.
            /// </summary>
            public string[] assocPrivateNumbers
            {
                get { return _assocPrivateNumbers; }
                set
                {
                    if (_assocPrivateNumbers == value)
                        return;
                    _assocPrivateNumbers = value;
                    OnPropertyChanged();
                }
            }


            private string formattedNumberNickName;

            public string FormattedNumberNickName
            {
                get { return formattedNumberNickName; }
                set
                {
                    if (string.Equals(formattedNumberNickName, value, StringComparison.Ordinal))
                        return;
                    formattedNumberNickName = value;
                    OnPropertyChanged();
                }
            }
            
            private bool isChecked;
            public bool IsChecked {
                get
                {
                    return isChecked;
                }
                set
                {
                    if (isChecked == value)
                        return;
                    isChecked = value;
                    OnPropertyChanged();
                }
            }
            
            private string usFormatNumber;
            public string UsFormatNumber
            {
                get { return usFormatNumber; }
                set
                {
                    if (string.Equals(usFormatNumber, value, StringComparison.Ordinal))
                        return;
                    usFormatNumber = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Forwarding starts enabled, so a new row reads true until a value is assigned.
            /// </summary>
            private bool isForwardingEnabled = true;
            public bool IsForwardingEnabled {
                get
                {
                    return isForwardingEnabled;
                }
                set
                {
                    if (isForwardingEnabled == value)
                        return;
                    isForwardingEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public class BlockedNumberWithDetail
        {
            public int id { get; set; }
            public string number { get; set; }
            public string formattedNumber { get; set; }
            public string treatment { get; set; }
            public string treatmentName { get; set; }
            public string description { get; set; }
            public bool accountBlock { get; set; }
        }

        /// <summary>
        /// Token answer in the shape of an OAuth 2.0 token response, with account status, activity
        /// and role added.
        /// </summary>
        public class AccessToken
        {
            public string access_token { get; set; }
            public string refresh_token { get; set; }
            public string token_type { get; set; }
            public int expires_in { get; set; }
            public string accountStatus { get; set; }
            public bool accountIsActive { get; set; }
            public string role { get; set; }
            /// <summary>
            /// JsonProperty maps the JSON names '.issued', '.expires' and 'as:client_id', which are
            /// not valid C# identifiers, onto these properties. Renaming the properties keeps the
            /// mapping; changing the attribute texts does not. Both dates stay as text.
            /// </summary>
            [Newtonsoft.Json.JsonProperty(".issued")]
            public string issued { get; set; }
            [Newtonsoft.Json.JsonProperty(".expires")]
            public string expires { get; set; }
            [Newtonsoft.Json.JsonProperty("as:client_id")]
            public string client_id { get; set; }
        }

        public partial class activityRecord : System.ComponentModel.INotifyPropertyChanged
        {
            /// <summary>
            /// Raised with each property's name written as a literal, so renaming a property also
            /// needs its string changed, or bound views stop updating.
            /// </summary>
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// An exception from any subscriber is caught and logged, so a failing handler never
            /// makes a setter throw; subscribers after the failing one are not called for that
            /// change.
            /// </summary>
            public void OnPropertyChanged(string propertyName)
            {
                try
                {
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }

            private int M_ID;

            /// <summary>
            /// The SQLite primary key, so each stored record needs its own masterId.
            /// </summary>
            [SQLite.PrimaryKey]
            public int masterId
            {
                get
                {
                    return M_ID;
                }
                set
                {
                    if (M_ID == value)
                        return;
                    M_ID = value;
                    OnPropertyChanged("masterId");
                }
            }

            private string _ani;
            public string ani
            {
                get
                {
                    return _ani;
                }
                set
                {
                    // Text compares ordinally, so a change in letter case alone still counts as a
                    // change and raises the event.
                    if (string.Equals(_ani, value, StringComparison.Ordinal))
                        return;
                    _ani = value;
                    OnPropertyChanged("ani");
                }
            }

            private string _callerIdName;
            public string callerIdName
            {
                get
                {
                    return _callerIdName;
                }
                set
                {
                    if (string.Equals(_callerIdName, value, StringComparison.Ordinal))
                        return;
                    _callerIdName = value;
                    OnPropertyChanged("callerIdName");
                }
            }
  
            private string _publicNumber;
            public string publicNumber
            {
                get
                {
                    return _publicNumber;
                }
                set
                {
                    if (string.Equals(_publicNumber, value, StringComparison.Ordinal))
                        return;
                    _publicNumber = value;
                    OnPropertyChanged("publicNumber");
                }
            }

            private string _pnAlias;
            public string pnAlias
            {
                get
                {
                    return _pnAlias;
                }
                set
                {
                    if (string.Equals(_pnAlias, value, StringComparison.Ordinal))
                        return;
                    _pnAlias = value;
                    OnPropertyChanged("pnAlias");
                }
            }

            private string _pn164;
            public string pN164
            {
                get
                {
                    return _pn164;
                }
                set
                {
                    if (string.Equals(_pn164, value, StringComparison.Ordinal))
                        return;
                    _pn164 = value;
                    OnPropertyChanged("pN164");
                }
            }

            private string _destNumber;
            public string destNumber
            {
                get
                {
                    return _destNumber;
                }
                set
                {
                    if (string.Equals(_destNumber, value, StringComparison.Ordinal))
                        return;
                    _destNumber = value;
                    OnPropertyChanged("destNumber");
                }
            }

            private string _ppnAlias;
            public string ppnAlias
            {
                get
                {
                    return _ppnAlias;
                }
                set
                {
                    if (string.Equals(_ppnAlias, value, StringComparison.Ordinal))
                        return;
                    _ppnAlias = value;
                    OnPropertyChanged("ppnAlias");
                }
            }

            private string _startTime;
            /// <summary>
            /// startTime and startTimeUtc are both stored as text, with no conversion between them.
            /// Where a DateTime is needed, ConvertAPIDateTimeToDateTime above is this class's
            /// parser, and it returns MinValue on failure.
            /// </summary>
            public string startTime
            {
                get
                {
                    return _startTime;
                }
                set
                {
                    if (string.Equals(_startTime, value, StringComparison.Ordinal))
                        return;
                    _startTime = value;
                    OnPropertyChanged("startTime");
                }
            }

            private string _startTimeUtc;
            public string startTimeUtc
            {
                get
                {
                    return _startTimeUtc;
                }
                set
                {
                    if (string.Equals(_startTimeUtc, value, StringComparison.Ordinal))
                        return;
                    _startTimeUtc = value;
                    OnPropertyChanged("startTimeUtc");
                }
            }

            private string _duration;
            public string duration
            {
                get
                {
                    return _duration;
                }
                set
                {
                    if (string.Equals(_duration, value, StringComparison.Ordinal))
                        return;
                    _duration = value;
                    OnPropertyChanged("duration");
                }
            }

            private string _dir;
            public string dir
            {
                get
                {
                    return _dir;
                }
                set
                {
                    if (string.Equals(_dir, value, StringComparison.Ordinal))
                        return;
                    _dir = value;
                    OnPropertyChanged("dir");
                }
            }

            private string _subType;
            public string subType
            {
                get
                {
                    return _subType;
                }
                set
                {
                    if (string.Equals(_subType, value, StringComparison.Ordinal))
                        return;
                    _subType = value;
                    OnPropertyChanged("subType");
                }
            }

            private string _type;
            public string type
            {
                get
                {
                    return _type;
                }
                set
                {
                    if (string.Equals(_type, value, StringComparison.Ordinal))
                        return;
                    _type = value;
                    OnPropertyChanged("type");
                }
            }

            private string _subStatus;
            public string subStatus
            {
                get
                {
                    return _subStatus;
                }
                set
                {
                    if (string.Equals(_subStatus, value, StringComparison.Ordinal))
                        return;
                    _subStatus = value;
                    OnPropertyChanged("subStatus");
                }
            }

            private string _flag;
            public string flag
            {
                get
                {
                    return _flag;
                }
                set
                {
                    if (string.Equals(_flag, value, StringComparison.Ordinal))
                        return;
                    _flag = value;
                    OnPropertyChanged("flag");
                }
            }

            private bool _newContact;
            /// <summary>
            /// Flags compare with ==, so an event is raised only when the value flips.
            /// </summary>
            public bool newContact
            {
                get
                {
                    return _newContact;
                }
                set
                {
                    if (_newContact == value)
                        return;
                    _newContact = value;
                    OnPropertyChanged("newContact");
                }
            }

            private bool _recorded;
            public bool recorded
            {
                get
                {
                    return _recorded;
                }
                set
                {
                    if (_recorded == value)
                        return;
                    _recorded = value;
                    OnPropertyChanged("recorded");
                }
            }

            private string _fileName;
            public string fileName
            {
                get
                {
                    return _fileName;
                }
                set
                {
                    if (string.Equals(_fileName, value, StringComparison.Ordinal))
                        return;
                    _fileName = value;
                    OnPropertyChanged("fileName");
                }
            }

            private string _statusImage;

            /// <summary>
            /// StatusImage, RecIcon and DisplayName are display texts assigned from outside;
            /// nothing in this class derives them from the record's data.
            /// </summary>
            public string StatusImage
            {
                get
                {
                    return _statusImage;
                }
                set
                {
                    if (string.Equals(_statusImage, value, StringComparison.Ordinal))
                        return;
                    _statusImage = value;
                    OnPropertyChanged("StatusImage");
                }
            }

            private string _contactPhone;

            public string ContactPhone
            {
                get
                {
                    return _contactPhone;
                }
                set
                {
                    if (string.Equals(_contactPhone, value, StringComparison.Ordinal))
                        return;
                    _contactPhone = value;
                    OnPropertyChanged("ContactPhone");
                }
            }

            private bool audioInProgress;

            private string _recIcon;

            public string RecIcon
            {
                get
                {
                    return _recIcon;
                }
                set
                {
                    if (string.Equals(_recIcon, value, StringComparison.Ordinal))
                        return;
                    _recIcon = value;
                    OnPropertyChanged("RecIcon");
                }
            }

            private bool transcriptionGrid;
            private string transcriptionUIText;
            private string _displayName;

            public string DisplayName
            {
                get
                {
                    return _displayName;
                }
                set
                {
                    if (string.Equals(_displayName, value, StringComparison.Ordinal))
                        return;
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }

            private string _transcription;
            private string _transcriptionState;

            /// <summary>
            /// A plain public field: assigning it raises no PropertyChanged, so bound views do not
            /// see the change.
            /// </summary>
            public bool callerIDEditable;
        }

    }

}
