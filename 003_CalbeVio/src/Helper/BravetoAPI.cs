/*
 * Wraps the account web API used by the app. The constructor picks base URLs from the settings
 * view models and prepares one static HttpClient shared by every instance. Each instance method
 * then builds a URL from URL_API_Root or URL_API_File_Root plus the signed-in user's account
 * number, sends it through SendData with an HTTP verb and a timeout, and deserializes
 * ResponseContent when Success is true. Most methods need oUser to be set first. Each method
 * catches and logs its own exceptions, so callers get null, false or a null array instead of an
 * exception. A few calls also store their result on the instance, such as twilioJWT and
 * oVirtualNumbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    public partial class BravetoAPI
    {
       /// <summary>
       /// One logger for the class; every catch block below writes its exception here instead of
       /// rethrowing it.
       /// </summary>
       private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static JsonSerializer oJsonSerializer = new JsonSerializer();

        /// <summary>
        /// Shared by all instances and null until the first constructor runs. Each new instance
        /// replaces it, so SetHTTPHeaders must run after every replacement.
        /// </summary>
        public static HttpClient oHttpClient = null;

        /// <summary>
        /// The same version segment appears in each account and file root URL below.
        /// </summary>
        public const string BravetoAPIVersion = "1.2";

        /// <summary>
        /// A static, writable field because SetAPIRoot rewrites it in local-host test mode. Outside
        /// that branch it keeps whatever value it last held.
        /// </summary>
        public static string URL_Auth = "https://auth.service.example/token";
        /// <summary>
        /// Base for every account call and null until SetAPIRoot runs. Methods append the account
        /// number and a path straight after it, so it has to end with a slash, as the chosen
        /// constants do.
        /// </summary>
        public static string URL_API_Root = null;
        public static string URL_API_DEV_Root = "https://appapi-dev.service.example/api/v1.2/account/";
        /// <summary>
        /// SetAPIRoot chooses only between this production root and the stage root below. The other
        /// roots in this group are not selected there.
        /// </summary>
        public const string URL_API_Prod_Root = "https://appapi.service.example/api/v1.2/account/";
        public const string URL_API_Stage_Root = "https://appapi-stage.service.example/api/v1.2/account/";
		public const string URL_API_Test_Root = "https://appapi-test.service.example/api/v1.2/account/";
        public const string URL_API_Dev_Root = "http://dev-tunnel.example/api/v1.2/account/";
        public const string URL_API_Files = "https://files-stage.service.example/api/file/";
        public const string URL_API_Text = "https://files-stage.service.example/api/tts/";
        public const string URL_API_localHost_Root = "https://local-tunnel.example/api/v1.2/account/";


        /// <summary>
        /// Base for UploadMMS. SetAPIRoot sets it together with URL_API_Root, so the file root and
        /// the account root always move as a pair.
        /// </summary>
        public static string URL_API_File_Root = null;
        /// <summary>
        /// Only the local-host test branch of SetAPIRoot changes this, moving it to the /mms/ path
        /// on the configured host.
        /// </summary>
        public static string URL_MMS_Root = "https://files.braveto.com/mms/";
        public const string URL_API_File_Prod_Root = "https://files.service.example/api/file/";
        public const string URL_API_File_Stage_Root = "https://files-stage.service.example/api/file/";
        public const string URL_API_File_Test_Root = "https://files-test.service.example/api/file/";

        /// <summary>
        /// Form-encoded password-grant template. The ${...} placeholders mark where the username,
        /// password, client id and client secret go.
        /// </summary>
        public const string Body_Auth = @"grant_type=password&username=${username}&password=${password}&client_id=${client_id}&client_secret=${client_secret}";
        /// <summary>
        /// Refresh-token variant of the template above, with a placeholder for the refresh token
        /// instead of the user's credentials.
        /// </summary>
        public const string Body_Refresh = @"grant_type=refresh_token&client_id=${client_id}&client_secret=${client_secret}&refresh_token=${refresh_token}";
        public const string Client_Id = "YOUR_CLIENT_ID";
        /// <summary>
        /// Runs once, when the type is first initialized, and takes the secret from
        /// StringCipher.Decrypt.
        /// </summary>
        public static string Client_Secret = StringCipher.Decrypt("YOUR_ENCRYPTED_CLIENT_SECRET", "YOUR_CIPHER_PASSPHRASE");

        /// <summary>
        /// Timeout values passed to SendData. In this file GetMessagesPing uses
        /// RequestTimeOutShorter and every other call uses RequestTimeOutNormal.
        /// </summary>
        public const int RequestTimeOutNormal = 25000;
        public const int RequestTimeOutShorter = 5000;
        public const int RequestTimeOutShort = 10000;
        public const int RequestTimeOutLong = 30000;
        public const int RequestTimeOutLonger = 600000;

        /// <summary>
        /// Starts at the largest DateTime, and the interval below starts at Int32.MaxValue. None of
        /// the methods here change either value.
        /// </summary>
        public static DateTime UTCLastJWTRefreshTime = DateTime.MaxValue;
        public int RefreshAPIAuthInterval = Int32.MaxValue;

        /// <summary>
        /// Marked volatile so a write made on one thread is seen by reads on other threads without
        /// a lock.
        /// </summary>
        public volatile bool Authenticated = false;
        public string LoginSession = null;

        /// <summary>
        /// The signed-in user. Its accountNo becomes the first path segment of every account URL,
        /// and when it is null most methods return their default without sending anything.
        /// </summary>
        public User oUser = null;
        public Plan oPlan = null;
        public AccessToken oAccessToken = null;
        public SIPRegistrationProfile oSIPRegistrationProfile = null;
        /// <summary>
        /// Set by GetJWT when the call succeeds; otherwise it keeps its earlier value.
        /// </summary>
        public TwilioJWT twilioJWT = null;
        /// <summary>
        /// Set by GetVirtualNumbers. After a successful call it holds one synthetic first entry
        /// ahead of the server's numbers.
        /// </summary>
        public VirtualNumber[] oVirtualNumbers = null;
        public VirtualNumberWithDetail[] oVirtualNumbersWithDetail = null;
        public ConfigureDetails oConfigureDetails = null;

        public static string ApiErrorMessage = "";

        public Treatment oTreatment1 = null;
        public ConfigurationInfo oConfigurationInfo = null;

        public static string URL_SignUp = "https://appservices.service.example/api/v1";
        public static string ApiKey = "YOUR_API_KEY";
        public static string pricestr = "Included in plan";
        #region Public Methods


        /// <summary>
        /// Order matters here. SetAPIRoot must fill URL_API_Root before SetHTTPHeaders builds a Uri
        /// from it. Any exception is logged, and the object is still created, possibly with a
        /// client that has no base address.
        /// </summary>
        public BravetoAPI()
        {
            try
            {
                SetAPIRoot();
                // This assignment also replaces the client seen by existing instances, because the
                // field is static.
                BravetoAPI.oHttpClient = new HttpClient();
                BravetoAPI.SetHTTPHeaders();

            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
        }

        /// <summary>
        /// In normal mode, AppSettings.UseBravetoAPIStage chooses stage or production for both
        /// roots. In test mode, the test settings either supply a local host URL or choose stage or
        /// production. Because the roots are static, the change applies to every instance, but the
        /// shared client's BaseAddress only follows after SetHTTPHeaders runs again.
        /// </summary>
        public void SetAPIRoot()
        {
            if (!CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.appTestMode)
            {
                if (AppSettings.UseBravetoAPIStage)
                {
                    URL_API_Root = URL_API_Stage_Root;
                    URL_API_File_Root = URL_API_File_Stage_Root;

                }
                else
                {
                    URL_API_Root = URL_API_Prod_Root;
                    URL_API_File_Root = URL_API_File_Prod_Root;
                }
            }
            else
            {
                if (CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoApiLocalHost)
                {
                    URL_API_Root = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.strLocalHostURL;
                    // A relative path with a leading slash replaces the whole path of the base. A
                    // local root whose path is /api/v1.2/account/ therefore keeps its scheme, host
                    // and port and ends up with the path /token; the two lines below work the same
                    // way. A local URL that is not an absolute URI throws here, and the
                    // constructor logs it.
                    URL_Auth = new Uri(new Uri(URL_API_Root), "/token").ToString();
                    URL_API_File_Root = new Uri(new Uri(URL_API_Root), "/api/file/").ToString();
                    URL_MMS_Root = new Uri(new Uri(URL_API_Root), "/mms/").ToString();
                }
                else if (!CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoApiLocalHost)
                {
                    // Same stage-or-production choice as normal mode, but read from the test
                    // settings page instead of AppSettings.
                    if (CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoAPIStage)
                    {
                        URL_API_Root = URL_API_Stage_Root;
                        URL_API_File_Root = URL_API_File_Stage_Root;
                    }
                    else
                    {
                        URL_API_Root = URL_API_Prod_Root;
                        URL_API_File_Root = URL_API_File_Prod_Root;
                    }
                }

            }

        }
        /// <summary>
        /// Needs oHttpClient to be non-null and URL_API_Root to be an absolute URI. Otherwise the
        /// exception is logged and the remaining headers are left as they were. HttpClient refuses
        /// a BaseAddress change once it has sent a request, so this has to run on a fresh client.
        /// </summary>
        public static void SetHTTPHeaders()
        {
            try
            {
                var APIBaseUri = new Uri(BravetoAPI.URL_API_Root);
                BravetoAPI.oHttpClient.BaseAddress = APIBaseUri;

                // Sends Connection: close, so the server drops the connection after each response
                // instead of keeping it alive.
                BravetoAPI.oHttpClient.DefaultRequestHeaders.ConnectionClose = true;
                // Cleared first so that repeated calls do not pile up duplicate Accept values; the
                // user-agent below is handled the same way.
                BravetoAPI.oHttpClient.DefaultRequestHeaders.Accept.Clear();
                BravetoAPI.oHttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                BravetoAPI.oHttpClient.DefaultRequestHeaders.UserAgent.Clear();
                // ParseAdd throws if the combined text is not valid user-agent syntax. The catch
                // then logs it, and the header stays empty because it was cleared just before.
                BravetoAPI.oHttpClient.DefaultRequestHeaders.UserAgent.ParseAdd(AssemblyInfoDetail.UserAgent + " " + AssemblyInfoDetail.VersionFull);
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }

        }
       
        /// <summary>
        /// Sends GET {root}{accountNo}/sip/credentials?accountNo={accountNo}. It returns null when
        /// there is no user, when the call fails, or when deserialization throws. The local
        /// variable shadows the instance field of the same name, so this method never updates the
        /// field.
        /// </summary>
        public async Task<SIPRegistrationProfile> GetSIPRegistrationProfile()
        {
            SIPRegistrationProfile oSIPRegistrationProfile = null;
            string url = URL_API_Root;
            
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    // The account number appears twice, once as a path segment and once as the
                    // accountNo query value.
                    url = url + oUser.accountNo.ToString() + "/sip/credentials?accountNo=" + oUser.accountNo.ToString(); ;
                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "GetSIPRegistrationProfile");
                    if (result.Success)
                    {
                        oSIPRegistrationProfile = JsonConvert.DeserializeObject<SIPRegistrationProfile>(result.ResponseContent);
                    }
                }

            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return oSIPRegistrationProfile;
        }
        
        /// <summary>
        /// Posts a JSON body to {root}{accountNo}/siptwilio/getjwt and stores the parsed token in
        /// twilioJWT. It returns true only when the call succeeded and deserialization did not
        /// throw.
        /// </summary>
        public async Task<bool> GetJWT()
        {
            bool ret = false;

            string url = URL_API_Root;
            SendDataResult result = null;

            try
            {
                Logger.Debug("");

                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/siptwilio/getjwt";
                    // Json.NET uses the anonymous object's property names as the JSON keys. sipId
                    // is sent as a string and region is fixed. clientType is written as its
                    // numeric enum value unless a string enum converter applies.
                    var body = JsonConvert.SerializeObject(new {
                        sipId =180.ToString(),
                        region = "prod",
                        pushCredentialSid = AppConstants.pushCredentialSid,
                        clientType = AppStates.SipClientType.CalbeVio,
                    });
                    result = await SendData(url, body, isMultipart: false, method: "POST", content: null, timeout: RequestTimeOutNormal, callerName: "GetJWT");
                    if (result.Success)
                    {
                        this.twilioJWT = JsonConvert.DeserializeObject<TwilioJWT>(result.ResponseContent);//Deserialize TWilo JWT
                        ret = true;
                    }
                }
                else
                {
                    Logger.Debug("User is null!");
                }

            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }

            return ret;
        }

        /// <summary>
        /// Builds the activity query from the signed-in account and the optional filters. Each
        /// filter is appended only when it is non-null or non-zero, so 0 for PageIndex or FirstRow
        /// leaves that parameter out. With every default and account 123, the query is
        /// ?accountNo=123&amp;callTypeFilter=All&amp;callDirection=All&amp;pageLength=20&amp;sortField=date&amp;sortOrder=DESC.
        /// </summary>
        public async Task<RecentActivity> GetActivity(string PublicNumber = null, DateTime? StartDate = default(DateTime?), DateTime? EndDate = default(DateTime?), int PageIndex = 0, int PageLength = 20, string ANI = null, string CallType = "All", string CallDirection = "All", string SortField = "date", string SortOrder = "DESC", int FirstRow = 0)
        {
            RecentActivity oRecentActivity = null;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/activity?accountNo=" + oUser.accountNo.ToString();
                    if (PublicNumber != null)
                    {
                        // Escaped, so a leading "+" becomes "%2B" instead of being read as a
                        // space. The same applies to ani below.
                        url = url + "&publicNumber=" + Uri.EscapeDataString(PublicNumber);
                    }
                    if (ANI != null)
                    {
                        url = url + "&ani=" + Uri.EscapeDataString(ANI);
                    }

                    if (CallType != null)
                    {
                        // CallType, CallDirection, SortField and SortOrder are appended as given,
                        // so callers must pass values that are already URL-safe.
                        url = url + "&callTypeFilter=" + CallType;
                    }
                    if (CallDirection != null)
                    {
                        url = url + "&callDirection=" + CallDirection;
                    }

                    if (StartDate != null)
                    {
                        // Produces the current culture's short date, then " - ", then the short
                        // time. Whatever separators the culture uses go into the query unchanged.
                        url = url + "&startDate=" + StartDate?.ToString("d") + " - " + StartDate?.ToString("t");
                    }
                    if (EndDate != null)
                    {
                        url = url + "&endDate=" + EndDate?.ToString("d") + " - " + EndDate?.ToString("t");
                    }
                    if (PageIndex != 0)
                    {
                        url = url + "&pageIndex=" + PageIndex.ToString();
                    }
                    if (PageLength != 0)
                    {
                        url = url + "&pageLength=" + PageLength.ToString();
                    }
                    if (SortField != null)
                    {
                        url = url + "&sortField=" + SortField;
                    }
                    if (SortOrder != null)
                    {
                        url = url + "&sortOrder=" + SortOrder;
                    }
                    if (FirstRow != 0)
                    {
                        url = url + "&firstrow=" + FirstRow.ToString();
                    }

                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "GetActivity");
                    if (result.Success)
                    {
                        oRecentActivity = Utilities.DeserializeFromString<RecentActivity>(result.ResponseContent);
                    }
                }

                //Private number normalization for backend issue
                foreach (var record in oRecentActivity.activityRecords)
                {
                    // Falls back to the raw publicNumber when pN164 is null or empty, so later
                    // code can read pN164 for every record.
                    if (string.IsNullOrEmpty(record.pN164))
                    {
                        record.pN164 = record.publicNumber;
                    }
                }

            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return oRecentActivity;
        }

        /// <summary>
        /// Sends GET {root}{accountNo}/blockedlist and returns the parsed array. It returns null
        /// when there is no user, when the call fails, or when parsing throws.
        /// </summary>
        public async Task<BlockedNumberWithDetail[]> GetBlockCaller(string publicNumber)
        {
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;
            BlockedNumberWithDetail[] blockedListArray = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/blockedlist";

                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "GetBlockCaller");
                    if (result.Success)
                    {
                        blockedListArray = Utilities.DeserializeFromString<BlockedNumberWithDetail[]>(result.ResponseContent);
                    }
                }

            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return blockedListArray;
        }


        /// <summary>
        /// Works like GetActivity for messages. Parameters equal to null or 0 are left out, and
        /// PublicNumber goes through Utilities.UrlEncode instead of Uri.EscapeDataString.
        /// LastUpdateId is sent only when non-zero.
        /// </summary>
        public async Task<RecentMessageActivity> GetMessages(string PublicNumber = null, DateTime? StartDate = default(DateTime?), DateTime? EndDate = default(DateTime?), int LastUpdateId = 0, int PageIndex = 0, int PageLength = 20, int FirstRow = 0)
        {
            RecentMessageActivity oRecentActivity = null;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/message?accountNo=" + oUser.accountNo.ToString();
                    if (PublicNumber != null)
                    {
                        url = url + "&publicNumber=" + Utilities.UrlEncode(PublicNumber);
                    }
                    if (StartDate != null)
                    {
                        // Dates use the same short-date " - " short-time form as GetActivity, so
                        // both endpoints receive the same format.
                        url = url + "&startDate=" + StartDate?.ToString("d") + " - " + StartDate?.ToString("t");
                    }
                    if (EndDate != null)
                    {
                        url = url + "&endDate=" + EndDate?.ToString("d") + " - " + EndDate?.ToString("t");
                    }
                    if (LastUpdateId != 0)
                    {
                        url = url + "&lastUpdateId=" + LastUpdateId.ToString();
                    }
                    if (PageIndex != 0)
                    {
                        url = url + "&pageIndex=" + PageIndex.ToString();
                    }
                    if (PageLength != 0)
                    {
                        url = url + "&pageLength=" + PageLength.ToString();
                    }

                    if (FirstRow != 0)
                    {
                        url = url + "&firstrow=" + FirstRow.ToString();
                    }

                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "GetMessages");
                    if (result.Success)
                    {
                        oRecentActivity = Utilities.DeserializeFromString<RecentMessageActivity>(result.ResponseContent);
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return oRecentActivity;
        }

        /// <summary>
        /// Posts the prepared multipart content to {fileRoot}{accountNo}/upload. It reads oUser
        /// without a null check, so with no user it ends in the catch and returns null.
        /// </summary>
        public async Task<MMSUploadResponse> UploadMMS(string PublicNumber, MultipartFormDataContent content, int FileType)
        {
            string url = URL_API_File_Root;
            string body = null;
            SendDataResult result = null;
            MMSUploadResponse oMMSUploadResponse = null;

            try
            {
                url = url + oUser.accountNo.ToString() + "/upload";
                // For file type 2 and a number starting with "+1", this appends
                // ?publicnumber=%2B1...&filetype=2.
                url = url + "?publicnumber=" + Uri.EscapeDataString(PublicNumber) + "&filetype=" + FileType.ToString();

                result = await SendData(url, body, isMultipart: false, method: "POST", content: content, timeout: RequestTimeOutNormal, callerName: "UploadMMS");
                if (result.Success)
                {
                    oMMSUploadResponse = JsonConvert.DeserializeObject<MMSUploadResponse>(result.ResponseContent);
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }
            return oMMSUploadResponse;
        }

        /// <summary>
        /// Fetches one message thread, starting from FromMessageId and keyed by the encoded
        /// LookupKey. There is no oUser check, so a null user is caught and yields null.
        /// </summary>
        public async Task<smsMessage[]> GetThread(int FromMessageId, string LookupKey)
        {
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;
            smsMessage[] msgs = null;

            try
            {
                url = url + oUser.accountNo.ToString() + "/message/thread?accountNo=" + oUser.accountNo.ToString();
                url = url + "&fromMessageId=" + FromMessageId;
                url = url + "&lookupKey=" + Utilities.UrlEncode(LookupKey);

                result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "GetThread");
                if (result.Success)
                {
                    msgs = Utilities.DeserializeFromString<smsMessage[]>(result.ResponseContent);
                }

                //Private number normalization for backend issue
                foreach (var messageRecord in msgs)
                {
                    // Falls back to the raw virtualnumber when virtualnumber_E164 is missing,
                    // mirroring the activity normalization above.
                    if (string.IsNullOrEmpty(messageRecord.virtualnumber_E164))
                    {
                        messageRecord.virtualnumber_E164 = messageRecord.virtualnumber;
                    }
                }

            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return msgs;
        }

        /// <summary>
        /// Sends a light check for message changes. Unlike GetMessages, every parameter is always
        /// sent: an empty string for a missing number or date, and 0 for LastUpdateId. The result
        /// is the server's JSON boolean, and any failure gives false.
        /// </summary>
        public async Task<bool> GetMessagesPing(string PublicNumber = null, DateTime? StartDate = default(DateTime?), DateTime? EndDate = default(DateTime?), int LastUpdateId = 0)
        {
            bool ret = false;
            string url = URL_API_Root;
            string body = null;

            // The date strings are computed before the try block. A missing date becomes an empty
            // string, so "&startDate=" is still sent with no value.
            string tempStartdateTime = StartDate != null ? StartDate?.ToString("d") + " - " + StartDate?.ToString("t") : "";
            string tempDateTime = EndDate != null ? EndDate?.ToString("d") + " - " + EndDate?.ToString("t") : "";
            SendDataResult result = null;
            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/message/ping?accountNo=" + oUser.accountNo.ToString();
                    url = url + "&publicNumber=" + System.Uri.EscapeDataString(PublicNumber ?? "");
                    url = url + "&startDate=" + tempStartdateTime;
                    url = url + "&endDate=" + tempDateTime;
                    url = url + "&lastUpdateId=" + LastUpdateId.ToString();

                    // The only call here that uses the short timeout, so a slow ping gives up
                    // sooner than the other requests.
                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutShorter, callerName: "GetMessagesPing");

                    if (result.Success)
                    {
                        ret = JsonConvert.DeserializeObject<bool>(result.ResponseContent);

                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return ret;
        }

        /// <summary>
        /// Sends DELETE {root}{accountNo}/message/marked with the thread ids in the query. It
        /// returns true only when the server reports success in one of the two forms checked below.
        /// </summary>
        public async Task<bool> DeleteThreads(string ThreadIds)
        {
            bool ret = false;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/message/marked?accountNo=" + oUser.accountNo.ToString();
                    // ThreadIds is appended as given, so any separators inside it must already be
                    // URL-safe.
                    url = url + "&threadIds=" + ThreadIds;

                    result = await SendData(url, body, isMultipart: false, method: "DELETE", content: null, timeout: RequestTimeOutNormal, callerName: "DeleteThreads");

                    if (result.Success)
                    {
                        // True if the body contains "Success" anywhere. Otherwise the body must
                        // parse as a JSON boolean. Because of short-circuiting, a body containing
                        // "Success" is never parsed. Any other non-boolean text makes
                        // DeserializeObject throw, which is caught and gives false.
                        ret = result.ResponseContent?.Contains("Success") == true || JsonConvert.DeserializeObject<bool>(result.ResponseContent);

                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return ret;
        }

        /// <summary>
        /// Same pattern as DeleteThreads, sent as a DELETE to the activity endpoint with the ids in
        /// callIds.
        /// </summary>
        public async Task<bool> DeleteCalls(string CallIds)
        {
            bool ret = false;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/activity?accountNo=" + oUser.accountNo.ToString();
                    url = url + "&callIds=" + CallIds;

                    result = await SendData(url, body, isMultipart: false, method: "DELETE", content: null, timeout: RequestTimeOutNormal, callerName: "DeleteCalls");

                    if (result.Success)
                    {
                        // Same success test as in DeleteThreads: the text "Success" anywhere, or a
                        // body that parses as true.
                        ret = result.ResponseContent?.Contains("Success") == true || JsonConvert.DeserializeObject<bool>(result.ResponseContent);

                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return ret;
        }

        /// <summary>
        /// Fetches the account's virtual numbers into oVirtualNumbers and returns that field. When
        /// there is no user or the call fails, the caller gets whatever the field held before.
        /// </summary>
        public async Task<VirtualNumber[]> GetVirtualNumbers()
        {
            string url = $"{URL_API_Root}";
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    url = $"{url}{oUser.accountNo}/virtualnumber?accountNo={oUser.accountNo}";

                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "GetVirtualNumbers");

                    if (result.Success)
                    {
                        // Stored on the instance before any post-processing, so the field holds
                        // the server's list even if a later step throws.
                        oVirtualNumbers = JsonConvert.DeserializeObject<VirtualNumber[]>(result.ResponseContent);

                        // The raw response text is released as soon as it has been parsed.
                        result.ResponseContent = null;

                        foreach (var virtualNumber in oVirtualNumbers)
                        {
                            // Fills number_E164 for every entry returned by the server, before the
                            // synthetic entry is added, so that entry never gets one.
                            virtualNumber.number_E164 = Utilities.FormattedE164Number(virtualNumber.number);
                        }

                        var tempVirtualNumbers = oVirtualNumbers.ToList();

                        // A synthetic entry is prepended at index 0, so the array has one more
                        // element than the server sent. For example, two numbers from the server
                        // come back as three, with this entry first.
                        tempVirtualNumbers.Insert(0, new VirtualNumber { NickName = "All Vumbers", number = "All Vumbers" });

                        oVirtualNumbers = tempVirtualNumbers.ToArray();
                    }
                }

            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return oVirtualNumbers;
        }

        /// <summary>
        /// Posts the device and current region for the account. It returns true only when SendData
        /// reports success, and the response body is not read.
        /// </summary>
        public async Task<bool> DeviceLocationChanged(string DeviceRegion = null, string CurrentLocation = null)
        {
            bool ret = false;
            string url = URL_API_Root;
            string body = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/applocation";
                    body = "{";
                    // The body is assembled as text with unquoted keys, not through a serializer.
                    // A null argument becomes an empty quoted value, because string concatenation
                    // treats null as empty.
                    body = body + "username: \"" + oUser.userName + "\", " + "uid: \"" + AppSettings.DeviceId + "\", " + "clientVersion: \"" + AssemblyInfoDetail.VersionFull + "\" , ";
                    body = body + "deviceRegion: \"" + DeviceRegion + "\", " + "currentRegion: \"" + CurrentLocation + "\"";
                    body = body + "}";

                    var result = await SendData(url, body, isMultipart: false, method: "POST", content: null, timeout: RequestTimeOutNormal, callerName: "DeviceLocationChanged");
                    if (result.Success)
                    {
                        ret = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// Registers the device's own number, plus an optional push token and push type, for the
        /// account. It returns a two-element array whose first entry is the request's success, or
        /// null when there is no user or an exception occurs.
        /// </summary>
        public async Task<bool[]>DeviceNumberValidation(string deviceNumber, string pushToken = null, string pushType = null)
        {
            bool[] retsuccess = null;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/devicenumber";
                    body = "{";
                    body = body + "username: \"" + oUser.userName + "\", " + "deviceNumber: \"" + deviceNumber + "\", " + "pushToken: \"" + pushToken + "\", " + "pushType: \"" + pushType + "\", " + "clientVersion: \"" + AssemblyInfoDetail.VersionFull + "\"";
                    body = body + "}";

                    result = await SendData(url, body, isMultipart: false, method: "POST", content: null, timeout: RequestTimeOutNormal, callerName: "DeviceNumberValidation");
                    retsuccess = new bool[2] { result.Success, true};
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }
            return retsuccess;
        }
        /// <summary>
        /// Registers a push token. It succeeds only when the response deserializes to the exact,
        /// case-sensitive string "success", so a successful request with any other content returns
        /// false.
        /// </summary>
        public async Task<bool> PushNotification(string pushToken, string pushType = null, bool PushSandBox = false)
        {
            bool ret = false;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    // Logs the push token itself at debug level.
                    Logger.Debug("PushType: " + pushType + ", Token: " + pushToken + ", PushSandbox: " + PushSandBox.ToString());

                    url = url + oUser.accountNo.ToString() + "/notification";
                    body = "{";
                    body = body + "username: \"" + oUser.userName + "\"";
                    body = body + ", uid: \"" + AppSettings.DeviceId + "\"";
                    body = body + ", pushToken: \"" + pushToken + "\"";
                    // Always sent as "True". bool.ToString capitalizes, so pushSandBox is sent as
                    // "True" or "False" as well.
                    body = body + ", clearBadgeCount: \"" + true.ToString() + "\"";
                    body = body + ", pushType: \"" + pushType + "\"";
                    body = body + ", clientVersion: \"" + AssemblyInfoDetail.VersionFull + "\"";
                    body = body + ", pushSandBox: \"" + PushSandBox.ToString() + "\"";
                    body = body + "}";

                    result = await SendData(url, body, isMultipart: false, method: "POST", content: null, timeout: RequestTimeOutNormal, callerName: "PushNotification");
                    if (result.Success)
                    {
                        string retMessage = JsonConvert.DeserializeObject<string>(result.ResponseContent);
                        ret = retMessage == "success";
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }
            return ret;
        }

        
        /// <summary>
        /// Sends a PUT to the same notification endpoint for the phone-call push mode. It returns
        /// [request success, response equals "success"], or null when there is no user or parsing
        /// throws. LastNotificationApiCalled is updated on request success even when the message is
        /// not "success".
        /// </summary>
        public async Task<bool[]> TDMCallUpdate(string deviceNumber = null, bool PushSandBox = false)
        {
            bool ret = false;
            bool[] retsuccess = null;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {

                    url = url + oUser.accountNo.ToString() + "/notification";
                    body = "{";
                    body = body + "username: \"" + oUser.userName + "\"";
                    body = body + ", uid: \"" + AppSettings.DeviceId + "\"";
                    // This mode sends the device number and an empty sipRegName. VoIPCallUpdate
                    // does the reverse.
                    body = body + ", devicePhoneNumber: \"" + deviceNumber + "\"";
                    body = body + ", sipRegName: \"" + "" + "\"";
                    body = body + ", clientVersion: \"" + AssemblyInfoDetail.VersionFull + "\"";
                    body = body + ", pushSandBox: \"" + PushSandBox.ToString() + "\"";
                    body = body + "}";

                    result = await SendData(url, body, isMultipart: false, method: "PUT", content: null, timeout: RequestTimeOutNormal, callerName: "TDMCallUpdate");
                    if (result.Success)
                    {
                        string retMessage = JsonConvert.DeserializeObject<string>(result.ResponseContent);
                        ret = retMessage == "success";
                        AppSettings.LastNotificationApiCalled = (int)TDMVoIPPush.Notify.PhoneCall;
                    }
                    // Built after the success check, so a failed request still returns an array,
                    // holding {false, false}.
                    retsuccess = new bool[2] { result.Success, ret };
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }
            return retsuccess; 
        }

        /// <summary>
        /// The VoIP counterpart of TDMCallUpdate. It sends the SIP registration name with an empty
        /// device number and returns a single bool, true only for a "success" reply.
        /// </summary>
        public async Task<bool> VoIPCallUpdate(bool PushSandBox)
        {
            bool ret = false;

            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/notification";
                    body = "{";
                    body = body + "username: \"" + oUser.userName + "\"";
                    body = body + ", uid: \"" + AppSettings.DeviceId + "\"";
                    body = body + ", devicePhoneNumber: \"" + "" + "\"";
                    body = body + ", sipRegName: \"" + AppVoIP.SIPRegistrationName + "\"";
                    body = body + ", clientVersion: \"" + AssemblyInfoDetail.VersionFull + "\"";
                    body = body + ", pushSandBox: \"" + PushSandBox.ToString() + "\"";
                    body = body + "}";

                    result = await SendData(url, body, isMultipart: false, method: "PUT", content: null, timeout: RequestTimeOutNormal,  callerName: "VoIPCallUpdate");
                    if (result.Success)
                    {
                        string retMessage = JsonConvert.DeserializeObject<string>(result.ResponseContent);
                        ret = retMessage == "success";
                        // Set only after a "success"-or-not reply has been parsed without
                        // throwing, so a response that fails to parse leaves the previous value in
                        // place.
                        AppSettings.LastNotificationApiCalled = (int)TDMVoIPPush.Notify.VoIPCall;
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return ret;
        }

        /// <summary>
        /// Sends DELETE to the notification endpoint, with a body naming the user and device. It
        /// returns true only when the reply deserializes to "success".
        /// </summary>
        public async Task<bool> SignOut(bool PushSandBox)
        {
            bool ret = false;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/notification";
                    body = "{";
                    body = body + "username: \"" + oUser.userName + "\"";
                    body = body + ", uid: \"" + AppSettings.DeviceId + "\"";
                    body = body + ", clientVersion: \"" + AssemblyInfoDetail.VersionFull + "\"";
                    body = body + ", pushSandBox: \"" + PushSandBox.ToString() + "\"";
                    body = body + "}";

                    result = await SendData(url, body, isMultipart: false, method: "DELETE", content: null, timeout: RequestTimeOutNormal, callerName: "SignOut");
                    if (result.Success)
                    {
                        string retMessage = JsonConvert.DeserializeObject<string>(result.ResponseContent);
                        ret = retMessage == "success";
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }
            return ret;
        }

        /// <summary>
        /// Asks the server to validate a phone number. It returns [request success, result flag],
        /// where the second entry is false when the call failed or the parsed result is null or
        /// false. The array is null when there is no user or an exception occurs.
        /// </summary>
        public async Task<bool[]> ValidatePhone(string privateNumber, string method)
        {
            PnValidationResult oPnValidationResult = null;
            bool[] retsuccess = null;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    // The number is escaped, so a "+" prefix survives as "%2B".
                    url = url + oUser.accountNo.ToString() + "/validatetn?tn=" + Uri.EscapeDataString(privateNumber);
                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "ValidatePhone");
                    if (result.Success)
                    {
                        oPnValidationResult = JsonConvert.DeserializeObject<PnValidationResult>(result.ResponseContent);
                    }
                    retsuccess = new bool[2] { result.Success, oPnValidationResult?.result == true };

                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return retsuccess;
        }

        /// <summary>
        /// Same flow as ValidatePhone, with the pin added as otp. The pin is appended unescaped, so
        /// it must be URL-safe, such as plain digits.
        /// </summary>
        public async Task<bool[]> ValidatePin(string privateNumber, string pin)
        {
            PnValidationResult oPnValidationResult = null;
            bool[] retsuccess = null;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/validatetn?tn=" + Uri.EscapeDataString(privateNumber) + "&otp=" + pin;
                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "ValidatePin");
                    if (result.Success)
                    {
                        oPnValidationResult = JsonConvert.DeserializeObject<PnValidationResult>(result.ResponseContent);
                    }
                    retsuccess = new bool[2] { result.Success, oPnValidationResult?.result == true };

                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            finally
            {
                result = null;
            }

            return retsuccess;
        }

        /// <summary>
        /// Lists numbers available to buy. The zipcode argument is sent as areaCode, city is left
        /// empty, and the quantity comes from AppConstants.BravetoQuantity. It returns null when
        /// there is no user or on failure.
        /// </summary>
        public async Task<List<NumberPurchase>> GetPurchaseNumber(string zipcode)
        {
            List<NumberPurchase> oPurchaseNumbers = null;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;
            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo + "/publicnumber/available?city=&areaCode=" + zipcode + "&quantity=" + AppConstants.BravetoQuantity + "&supported=true";

                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "GetPurchaseNumber");
                    if (result.Success)
                    {
                        oPurchaseNumbers = JsonConvert.DeserializeObject<List<NumberPurchase>>(result.ResponseContent);

                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            return oPurchaseNumbers;
        }

        /// <summary>
        /// Fetches the add-number workflow details for the account, or null when there is no user
        /// or on failure.
        /// </summary>
        public async Task<AddBraveto> GetAddBravetoInfo()
        {
            AddBraveto oAddBraveto = null;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;
            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/publicnumber/getaddpublicnumberworkflow?accountNo=" + oUser.accountNo.ToString();
                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "GetAddBravetoInfo");
                    if (result.Success)
                    {
                        oAddBraveto = JsonConvert.DeserializeObject<AddBraveto>(result.ResponseContent);
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            return oAddBraveto;
        }

        /// <summary>
        /// Posts the chosen numbers, serialized as a JSON array, to the order endpoint. It returns
        /// true only when SendData reports success, and the response body is not read.
        /// </summary>
        public async Task<bool> OrderPublicNumber(List<NumberPurchase> purchasenumber)
        {
            string url = URL_API_Root;
            bool ret = false;
            string body = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/publicnumber/order";
                    body = JsonConvert.SerializeObject(purchasenumber);
                    var result = await SendData(url, body, isMultipart: false, method: "POST", content: null, timeout: RequestTimeOutNormal, callerName: "OrderPublicNumber");
                    if (result.Success)
                    {
                        ret = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            return ret;
        }

        /// <summary>
        /// Reserves the given number through a GET with the escaped number in reserationtns. It
        /// returns the parsed reservation entries, or null on failure.
        /// </summary>
        public async Task<NumberPurchase[]> ReserveNumber(string number)
        {
            NumberPurchase[] ret = null;
            string url = URL_API_Root;
            string body = null;
            SendDataResult result = null;
            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/publicnumber/reserve?reserationtns=" + Uri.EscapeDataString(number);

                    result = await SendData(url, body, isMultipart: false, method: "GET", content: null, timeout: RequestTimeOutNormal, callerName: "ReserveNumber");
                    if (result.Success)
                    {
                        ret = JsonConvert.DeserializeObject<NumberPurchase[]>(result.ResponseContent);
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            return ret;
        }

        /// <summary>
        /// Releases a reservation by id with DELETE. The id is appended as given, so it must
        /// already be URL-safe.
        /// </summary>
        public async Task<bool> UnReserveNumber(string Reservenumber)
        {
            bool ret = false;
            string url = URL_API_Root;
            string body = null;

            try
            {
                if (oUser != null)
                {
                    url = url + oUser.accountNo.ToString() + "/publicnumber/reserve?reservationId=" + Reservenumber;

                    var result = await SendData(url, body, isMultipart: false, method: "DELETE", content: null, timeout: RequestTimeOutNormal, callerName: "UnReserveNumber");
                    if (result.Success)
                    {
                        ret = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            return ret;
        }

        /// <summary>
        /// Removes a public number. It reads oUser without a null check, so a null user is caught
        /// and gives false.
        /// </summary>
        public async Task<bool> RemovePublicNumber(string PublicNumber)
        {
            string url = URL_API_Root;
            string body = null;
            bool ret = false;

            try
            {
                url = url + oUser.accountNo.ToString() + "/publicnumber?accountNo=" + oUser.accountNo.ToString() + "&publicNumber=" + Uri.EscapeDataString(PublicNumber);
                // The account and number go in the query and again in a form-style body on the
                // DELETE, both escaped the same way.
                body = "accountNo=" + oUser.accountNo.ToString() + "&publicNumber=" + Uri.EscapeDataString(PublicNumber);

                var result = await SendData(url, body, isMultipart: false, method: "DELETE", content: null, timeout: RequestTimeOutNormal, callerName: "RemovePublicNumber");
                if (result.Success)
                {
                    ret = true;
                }
            }
            catch (Exception Ex)
            {
                Logger.Error(Ex);
            }
            return ret;
        }
        #endregion

    }
}
