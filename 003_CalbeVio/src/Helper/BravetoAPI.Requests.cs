/*
 * Sends the client's HTTP calls and wraps the account actions built on them. Every request goes
 * through the full SendData overload, which fills a SendDataResult with the status, the response
 * text, a success flag and an error message, and copies any failure message into ApiErrorMessage.
 * PostAccountRequest puts the user's accountNo into both the URL and the body, and the small
 * update and delete methods pass their fields to it, then reduce its answer to a bool or
 * deserialize it. Refresh replaces the stored token and the shared HttpClient's bearer header, and
 * Logout clears that state again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalbeVio.Helper
{
    public partial class BravetoAPI
    {
        /// <summary>
        /// The one HTTP helper of the client: sends the request with the shared HttpClient (headers of SetHTTPHeaders
        /// and the bearer token of Login/Refresh), the body as JSON (or form text when it is not JSON) or the given
        /// (multipart) content, and gives up after timeout ms. Bodies are not logged (they hold passwords and numbers);
        /// hideFieldsInLog also leaves the query out of the log. A failure's message goes to ApiErrorMessage.
        /// </summary>
        public async Task<SendDataResult> SendData(string url, string body, bool isMultipart, string method, HttpContent content, int timeout, string callerName, bool hideFieldsInLog = false, Dictionary<string, string> headers = null)
        {
            // Success stays false unless a response arrives with a success status, so every
            // exception path below reports a failure.
            SendDataResult result = new SendDataResult();

            try
            {
                Logger.Debug(callerName + ": " + method + " " + (hideFieldsInLog ? url.Split('?')[0] : url));

                // The token source cancels after timeout ms; the cancelled send surfaces as the
                // OperationCanceledException caught below. Both objects are disposed when the
                // block ends.
                using (var request = new HttpRequestMessage(new HttpMethod(method), url))
                using (var cancellation = new CancellationTokenSource(timeout))
                {
                    // Given content takes precedence, and body is then ignored.
                    if (content != null)
                    {
                        request.Content = content;
                    }
                    else if (body != null)
                    {
                        // The content type depends only on the first character: "{...}" or "[...]"
                        // is sent as JSON, "a=1&b=2" as form data. The account bodies built in
                        // this class start with "{" and so go as JSON.
                        request.Content = new StringContent(body, Encoding.UTF8, (body.StartsWith("{") || body.StartsWith("[")) ? "application/json" : "application/x-www-form-urlencoded");
                    }

                    if (headers != null)
                    {
                        foreach (var header in headers)
                        {
                            // These headers are added to this request on top of the client's
                            // default headers. The bool result is ignored, so a header that cannot
                            // be added is simply not sent.
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }

                    using (var response = await oHttpClient.SendAsync(request, cancellation.Token).ConfigureAwait(false))
                    {
                        result.HttpStatusCode = response.StatusCode;
                        // The body is read whatever the status is, so error responses still give
                        // their text.
                        result.ResponseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        result.Success = response.IsSuccessStatusCode;

                        if (!result.Success)
                        {
                            // An empty or whitespace-only error body falls back to the reason
                            // phrase, e.g. "Not Found".
                            result.ErrorMessage = string.IsNullOrWhiteSpace(result.ResponseContent) ? response.ReasonPhrase : result.ResponseContent;
                            // Only bodies that start with "{" after leading whitespace are parsed.
                            // If parsing throws, the general catch below replaces the message with
                            // the parser's message, and Success stays false.
                            if (result.ResponseContent.TrimStart().StartsWith("{"))
                            {
                                var oError = JObject.Parse(result.ResponseContent);
                                // {"error_description":"Bad token"} gives "Bad token".
                                // {"Message":"Not found"} gives "Not found", because "message" is
                                // matched ignoring case. A body with neither key keeps the text
                                // set above.
                                result.ErrorMessage = (string)(oError["error_description"] ?? oError.GetValue("message", StringComparison.OrdinalIgnoreCase)) ?? result.ErrorMessage;
                            }
                        }
                    }
                }

                // Reached only when a response arrived; exceptions are logged by the catches
                // instead.
                Logger.Debug(callerName + ": " + (int)result.HttpStatusCode + " " + result.HttpStatusCode);
            }
            catch (OperationCanceledException Ex)
            {
                // 408 is set locally on timeout or cancellation; it does not come from the server.
                result.HttpStatusCode = HttpStatusCode.RequestTimeout;
                result.ErrorMessage = Ex.Message;
                Logger.Error(callerName + ": " + Ex.Message);
            }
            catch (Exception Ex)
            {
                result.ErrorMessage = Ex.Message;
                Logger.Error(Ex);
            }

            // ApiErrorMessage is written only on failure, so it still holds the last failure
            // message after later successful calls.
            if (!result.Success)
            {
                ApiErrorMessage = result.ErrorMessage;
            }

            return result;
        }

        /// <summary>
        /// Maps the named arguments onto the full overload, always with no prepared content.
        /// </summary>
        public Task<SendDataResult> SendData(string requestUri, string requestBody, bool hideFieldsInLog, string httpMethod, Dictionary<string, string> oReplaceHeaders, int iRequestTimeOut, string sRequestRef)
        {
            return SendData(requestUri, requestBody, isMultipart: false, method: httpMethod, content: null, timeout: iRequestTimeOut, callerName: sRequestRef, hideFieldsInLog: hideFieldsInLog, headers: oReplaceHeaders);
        }

        // Refresh the access token with the refresh-token grant
        public async Task<bool> Refresh()
        {
            bool ret = false;
            string requestUri = URL_Auth;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;

            try
            {
                Logger.Debug("");

                // The refresh token is URL-escaped for the form-style body; the client id and
                // secret are inserted as they are.
                requestBody = BravetoAPI.Body_Refresh
                    .Replace("${client_id}", BravetoAPI.Client_Id)
                    .Replace("${client_secret}", BravetoAPI.Client_Secret)
                    .Replace("${refresh_token}", Uri.EscapeDataString(oAccessToken.refresh_token));

                // Uses the long timeout, and the query is kept out of the log.
                oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: true, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutLong, sRequestRef: "Refresh");

                if (oRequestRet.Success == true)
                {
                    var oNewAccessToken = JsonConvert.DeserializeObject<AccessToken>(oRequestRet.ResponseContent);

                    // A failed request or an unparsable answer leaves the current token and header
                    // as they were, and the method returns false.
                    if (oNewAccessToken != null)
                    {
                        oAccessToken = oNewAccessToken;
                        // Set on the shared client, so every later SendData call carries the new
                        // token.
                        oHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", oAccessToken.access_token);

                        // The interval is in ms and ends ten minutes before expiry: expires_in
                        // 3600 gives (3600 - 600) * 1000 = 3,000,000 ms, i.e. 50 minutes.
                        RefreshAPIAuthInterval = (oAccessToken.expires_in - 600) * 1000;
                        AppSettings.UTCLastAPIAuthRefreshTime = DateTime.UtcNow;
                        // The token is stored serialized in AppSettings next to the refresh time.
                        AppSettings.AccessTokenSerialized = JsonConvert.SerializeObject(oAccessToken);

                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                oRequestRet = null;
            }
            return ret;
        }

        // Forget the signed-in session locally
        public void Logout()
        {
            try
            {
                Logger.Debug("");

                // Only local state is cleared; no request is sent to the server.
                Authenticated = false;
                LoginSession = null;
                oAccessToken = null;
                oUser = null;
                oPlan = null;
                oSIPRegistrationProfile = null;
                twilioJWT = null;
                oVirtualNumbers = null;
                oVirtualNumbersWithDetail = null;
                oConfigureDetails = null;
                // Int32.MaxValue ms is about 24.8 days.
                RefreshAPIAuthInterval = Int32.MaxValue;
                UTCLastJWTRefreshTime = DateTime.MaxValue;

                // Later requests on the shared client go without a bearer token.
                oHttpClient.DefaultRequestHeaders.Authorization = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // The number of the virtual number chosen by its nickname (or by its number)
        public string GetPublicNumber(string NickNameOrNumber)
        {
            // The input comes back unchanged when the list is null or nothing matches.
            string ret = NickNameOrNumber;

            try
            {
                // Uses an exact, case-sensitive comparison, and the first entry whose nickname or
                // number matches wins.
                var oVirtualNumber = oVirtualNumbers?.FirstOrDefault(i => i.NickName == NickNameOrNumber || i.number == NickNameOrNumber);
                if (oVirtualNumber != null)
                {
                    ret = oVirtualNumber.number;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }

        public async Task<bool> CallerIDUpdate(string ANI, string CallerIdName)
        {
            // Fields are written as JSON fragments; JsonConvert.ToString quotes and escapes
            // strings, so a name containing a quote cannot break the body. The result is true for
            // any successful response, including an empty one.
            return await PostAccountRequest("/activity/callerid", "ani: " + JsonConvert.ToString(ANI) + ", callerIdName: " + JsonConvert.ToString(CallerIdName), "CallerIDUpdate") != null;
        }

        public async Task<bool> DeleteVoicemail(string PublicNumber, int Id)
        {
            // Id is written as a bare number, e.g. id: 17.
            return await PostAccountRequest("/virtualnumber/voicemail/delete", "publicNumber: " + JsonConvert.ToString(PublicNumber) + ", id: " + Id.ToString(), "DeleteVoicemail") != null;
        }

        public async Task<bool> DeleteAnnounceMentVoicemail(string PublicNumber, int Id)
        {
            return await PostAccountRequest("/virtualnumber/announcement/delete", "publicNumber: " + JsonConvert.ToString(PublicNumber) + ", id: " + Id.ToString(), "DeleteAnnounceMentVoicemail") != null;
        }

        public async Task<bool> DeleteTextGreeting(string PublicNumber, int Id)
        {
            return await PostAccountRequest("/virtualnumber/textgreeting/delete", "publicNumber: " + JsonConvert.ToString(PublicNumber) + ", id: " + Id.ToString(), "DeleteTextGreeting") != null;
        }

        public async Task<bool> EditDeleteNotificationEmail(string PublicNumber, string Emails)
        {
            return await PostAccountRequest("/virtualnumber/notificationemail", "publicNumber: " + JsonConvert.ToString(PublicNumber) + ", emails: " + JsonConvert.ToString(Emails), "EditDeleteNotificationEmail") != null;
        }

        public async Task<bool> EditDeleteFaxEmail(string PublicNumber, string Emails)
        {
            return await PostAccountRequest("/virtualnumber/faxemail", "publicNumber: " + JsonConvert.ToString(PublicNumber) + ", emails: " + JsonConvert.ToString(Emails), "EditDeleteFaxEmail") != null;
        }

        public async Task<List<Treatment>> RemoveForwardingNumber(string TreatmentId, string PublicNumber)
        {
            string response = await PostAccountRequest("/virtualnumber/remove-forward-number", "treatmentId: " + JsonConvert.ToString(TreatmentId) + ", publicNumber: " + JsonConvert.ToString(PublicNumber), "RemoveForwardingNumber");
            // Null on failure; otherwise only the forwardingTreatments list of the parsed answer
            // is returned.
            return response == null ? null : JsonConvert.DeserializeObject<ForwardingAndBusinessModel>(response)?.forwardingTreatments;
        }

        // Text-to-speech greeting; FileType as AppStates.FileType (1 VoiceMail, 2 Whisper, 7 Caller, 8 Announcement)
        public async Task<VoiceMailResponse> UploadText(string PublicNumber, string Text, int FileType)
        {
            string response = await PostAccountRequest("/virtualnumber/uploadtext", "publicNumber: " + JsonConvert.ToString(PublicNumber) + ", text: " + JsonConvert.ToString(Text) + ", fileType: " + FileType.ToString(), "UploadText");
            // Null on failure; otherwise the whole answer is deserialized as a VoiceMailResponse.
            return response == null ? null : JsonConvert.DeserializeObject<VoiceMailResponse>(response);
        }

        // Same request as SaveNickName, answering whether the server took the nickname and why not
        public async Task<NicknameStatusResult> NicknameStatus(string PublicNumber, string NewNickName)
        {
            NicknameStatusResult ret = null;

            try
            {
                // The request is built here rather than through PostAccountRequest, so the
                // server's error message is kept even when the call fails.
                string requestUri = URL_API_Root + oUser.accountNo.ToString() + "/virtualnumber/description";
                // The number is URL-escaped inside quotes, so "+15550100" is sent as
                // "%2B15550100".
                string requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", description: " + JsonConvert.ToString(NewNickName) + "}";

                BravetoAPI.SendDataResult oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "NicknameStatus");

                // message holds SendData's error text and is only set when the request fails.
                ret = new NicknameStatusResult { success = oRequestRet.Success, message = oRequestRet.ErrorMessage };
            }
            catch (Exception ex)
            {
                // Any exception leaves ret null, so callers get null rather than a result with
                // success false.
                Logger.Error(ex);
            }

            return ret;
        }

        // POST {accountNo, fields} to {root}{accountNo}{path}; the response text when the server took it, else null
        private async Task<string> PostAccountRequest(string path, string fields, string requestRef)
        {
            string ret = null;

            try
            {
                // Without a signed-in user nothing is sent, and the method returns null.
                if (oUser != null)
                {
                    string requestUri = URL_API_Root + oUser.accountNo.ToString() + path;
                    // For accountNo 42 and path "/virtualnumber/faxemail", this posts to root +
                    // "42/virtualnumber/faxemail" with the body {accountNo: 42, publicNumber:
                    // "...", emails: "..."}.
                    string requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", " + fields + "}";

                    BravetoAPI.SendDataResult oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: requestRef);

                    if (oRequestRet.Success == true)
                    {
                        // An empty successful answer becomes "" rather than null, so callers that
                        // only test for null still count it as success.
                        ret = oRequestRet.ResponseContent ?? "";
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }
    }
}
