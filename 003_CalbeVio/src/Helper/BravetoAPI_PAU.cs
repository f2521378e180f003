/*
 * Wraps the account's web API for a calling and texting app. Each method builds a URL from
 * URL_API_Root, usually followed by the signed-in account number, and writes a JSON body by hand
 * or through Json.NET. It sends the request through SendData and turns the SendDataResult into a
 * bool, an object or a list. Login has to run first: it puts the bearer token on oHttpClient and
 * fills oUser, which most methods read for the account number. It also fills the shared oPlan,
 * oSIPRegistrationProfile and oVirtualNumbers fields. Errors inside each method are logged and
 * reported as false, null or an empty list instead of being thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using CalbeVio.Helper;
using System.Linq;
using CalbeVio.ViewModels.Settings;
using System.Diagnostics;


namespace CalbeVio.Helper
{
    public partial class BravetoAPI
    {


        /// <summary>
        /// Posts a new nickname for one virtual number. The result is true only when SendData
        /// reports success, and the response body is never read. Any exception, such as one from a
        /// null oUser or a null PublicNumber passed to Uri.EscapeDataString, is logged and gives
        /// false.
        /// </summary>
        public async Task<bool> SaveNickName(string PublicNumber, string NewNickName)
        {

            string requestUri = URL_API_Root;
            string requestBody = null;
            bool Result = false;

            try
            {
                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/description";
                // The public number is percent-encoded inside hand-written quotes, so +100 is sent
                // as "%2B100". The nickname goes through JsonConvert.ToString, which adds the
                // surrounding double quotes and backslash-escapes any quote inside the text.
                requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", description: " + JsonConvert.ToString(NewNickName) + "}";
                // The setters below call SendData with the same pattern: POST,
                // RequestTimeOutNormal, no header replacement and an sRequestRef naming the
                // method. Success is judged only from SendDataResult.Success.
                BravetoAPI.SendDataResult oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "SaveNickName");

                if (oRequestRet.Success == true)
                {
                    Result = true;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return Result;
        }


        /// <summary>
        /// Turns transcription on or off for one virtual number. True means only that SendData
        /// reported success.
        /// </summary>
        public async Task<bool> VoiceTranscribe(string PublicNumber, bool Active)
        {

            string requestUri = URL_API_Root;
            string requestBody = null;
            bool Result = false;

            try
            {
                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/transcription";
                // bool.ToString gives True or False, so ToLower is needed to produce the JSON
                // literals true and false.
                requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", active: " + Active.ToString().ToLower() + "}";

                BravetoAPI.SendDataResult oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "VoiceTranscribe");

                if (oRequestRet.Success == true)
                {
                    Result = true;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return Result;
        }

        /// <summary>
        /// Sends the business-hours treatment for a virtual number. The treatment string is passed
        /// on as given, with no check here, and escaped by JsonConvert.ToString.
        /// </summary>
        public async Task<bool> BusinessHoursStatus(string PublicNumber, string treatMent)
        {

            string requestUri = URL_API_Root;
            string requestBody = null;
            bool Result = false;

            try
            {
                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/UseInhoursSchedule";
                requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", treatment: " + JsonConvert.ToString(treatMent) + "}";

                BravetoAPI.SendDataResult oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "BusinessHoursStatus");

                if (oRequestRet.Success == true)
                {
                    Result = true;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return Result;
        }

        /// <summary>
        /// Saves the working days and hour range of a virtual number. Unlike the plain setters,
        /// success also requires the response body to be the JSON string "Business hours updated",
        /// compared exactly, case included. Any other string gives false. A body that is not a JSON
        /// string makes the parse throw, which is logged and also gives false.
        /// </summary>
        public async Task<bool> BusinessHours(string PublicNumber, string[] selectedDays, string startTime, string endTime)
        {

            string requestUri = URL_API_Root;
            string requestBody = null;
            bool Result = false;
            BravetoAPI.SendDataResult oRequestRet = null;

            try
            {
                // SerializeObject turns the day array into a JSON array, so { "Mon", "Tue" }
                // becomes ["Mon","Tue"], and a null array becomes null. The result is spliced into
                // the body without further quoting.
                string selectedBusinessDays = JsonConvert.SerializeObject(selectedDays);

                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/InhoursSchedule";
                // Start and stop times are sent as JSON strings in whatever format the caller
                // passes. Nothing here checks their format or that start comes before stop.
                requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", inHoursScheduleDays: " + selectedBusinessDays + ", inHoursScheduleHourStart: " + JsonConvert.ToString(startTime) + ", inHoursScheduleHourStop: " + JsonConvert.ToString(endTime) + "}";

                oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "BusinessHours");

                if (oRequestRet.Success == true)
                {
                    // The body is read as a JSON-encoded string, so DeserializeObject<string>
                    // removes the surrounding quotes and unescapes the text before the comparison.
                    string apiResposeMessage = JsonConvert.DeserializeObject<string>(oRequestRet.ResponseContent);
                    Result = apiResposeMessage == "Business hours updated" ? true : false;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return Result;
        }

        /// <summary>
        /// Sends the recording status string for a virtual number as given. True reflects only
        /// SendData's success flag.
        /// </summary>
        public async Task<bool> CallRecordingStatus(string PublicNumber, string Status)
        {

            string requestUri = URL_API_Root;
            string requestBody = null;
            bool Result = false;

            try
            {
                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/recording";
                requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", status: " + JsonConvert.ToString(Status) + "}";

                BravetoAPI.SendDataResult oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "CallRecordingStatus");

                if (oRequestRet.Success == true)
                {
                    Result = true;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return Result;
        }

        /// <summary>
        /// Selects an SMS treatment by numeric id. The id is written as a bare JSON number, so 3
        /// becomes treatmentId: 3.
        /// </summary>
        public async Task<bool> TextMessagingTreatment(string PublicNumber, int treatmentId)
        {

            string requestUri = URL_API_Root;
            string requestBody = null;
            bool Result = false;

            try
            {
                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/smstreatment";
                requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", treatmentId: " + treatmentId.ToString() + "}";

                BravetoAPI.SendDataResult oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "TextMessagingTreatment");

                if (oRequestRet.Success == true)
                {
                    Result = true;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return Result;
        }

        /// <summary>
        /// Stores the automatic reply text for a virtual number. JsonConvert.ToString escapes
        /// quotes, backslashes and line breaks in the text, so multi-line replies survive inside
        /// the hand-built body.
        /// </summary>
        public async Task<bool> AutoReplyToTexts(string PublicNumber, string autoReplyText)
        {

            string requestUri = URL_API_Root;
            string requestBody = null;
            bool Result = false;

            try
            {
                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/smstreatmentautoreply";
                requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", autoReplyText: " + JsonConvert.ToString(autoReplyText) + "}";

                BravetoAPI.SendDataResult oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "AutoReplyToTexts");

                if (oRequestRet.Success == true)
                {
                    Result = true;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return Result;
        }


        /// <summary>
        /// Fetches every virtual number with its details by GET and stores the array in
        /// oVirtualNumbersWithDetail as well as returning it. When the request fails, the field
        /// keeps its previous value while the method returns null. Callers reading the field and
        /// callers using the return value can therefore see different results.
        /// </summary>
        public async Task<VirtualNumberWithDetail[]> GetVirtualNumbersWithDetails()
        {
            string requestUri = URL_API_Root;
            BravetoAPI.SendDataResult oRequestRet = null;

            VirtualNumberWithDetail[] retVirtualNumberWithDetail = null;

            try
            {
                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumbers";


                // No body is sent with this GET; the account number in the path alone selects the
                // data.
                oRequestRet = await SendData(requestUri, null, hideFieldsInLog: false, httpMethod: "GET", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "GetVirtualNumbersWithDetails");

                if (oRequestRet.Success == true)
                {
                    retVirtualNumberWithDetail = oVirtualNumbersWithDetail = JsonConvert.DeserializeObject<VirtualNumberWithDetail[]>(oRequestRet.ResponseContent);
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


            return retVirtualNumberWithDetail;

        }


        /// <summary>
        /// Asks the server to start a callback call and returns the server's own boolean answer.
        /// This method is synchronous: it blocks the calling thread on SendData through
        /// GetAwaiter().GetResult(). That call rethrows the original exception rather than an
        /// AggregateException, so the catch logs the real error. With a null oUser nothing is sent
        /// and false is returned.
        /// </summary>
        public bool MakeCall(string PublicNumber, string ANI, string Callbacknumber)
        {
            bool ret = false;
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                if (oUser != null)
                {
                    requestUri = requestUri + oUser.accountNo.ToString() + "/callback/makecall";
                    requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", ani: " + JsonConvert.ToString(ANI) + ", callbacknumber: " + JsonConvert.ToString(Callbacknumber) + "}";

                    oRequestRet = SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "MakeCall").GetAwaiter().GetResult();

                    if (oRequestRet.Success == true)
                    {
                        // Success alone is not enough here: the body must also parse as a JSON
                        // boolean. A body of false gives false, and non-boolean text throws, is
                        // logged and leaves ret false.
                        ret = JsonConvert.DeserializeObject<bool>(oRequestRet.ResponseContent);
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



        /// <summary>
        /// Sets the forwarding target of a virtual number. Unlike the virtual-number setters above,
        /// the public number is encoded with JsonConvert.ToString instead of Uri.EscapeDataString,
        /// so +100 travels as "+100" rather than "%2B100". This is the only call in this file that
        /// passes hideFieldsInLog as true.
        /// </summary>
        public async Task<bool> SetForwardingNumber(string PublicNumber, string ForwardingNumber)
        {
            bool ret = false;
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                if (oUser != null)
                {
                    requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/setforwardingnumber";
                    requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: " + JsonConvert.ToString(PublicNumber) + ", forwardingNumber: " + JsonConvert.ToString(ForwardingNumber) + "}";

                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: true, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "SetForwardingNumber");

                    if (oRequestRet.Success == true)
                    {
                        // An empty or whitespace body counts as success. Otherwise the body must
                        // parse as a JSON boolean: false gives false, and other text throws, is
                        // logged and also gives false. AddBlockCaller, UpdatePush, SipCallThrough
                        // and CallThrough use the same rule.
                        ret = (string.IsNullOrWhiteSpace(oRequestRet.ResponseContent) || JsonConvert.DeserializeObject<bool>(oRequestRet.ResponseContent)) ? true : false;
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




        /// <summary>
        /// Posts the account and public number to the configure-menu endpoint and returns the
        /// parsed ConfigureDetails. It returns null when the request fails or parsing throws. There
        /// is no oUser check first, so a null oUser shows up as a logged exception and a null
        /// result.
        /// </summary>
        public async Task<ConfigureDetails> GetConfigureDetails(string PublicNumber)
        {
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;

            ConfigureDetails retConfigureDetails = null;

            try
            {
                requestUri = requestUri + oUser.accountNo.ToString() + "/configureMenuDetail";
                requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\"}";

                oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "GetConfigureDetails");

                if (oRequestRet.Success == true)
                {
                    retConfigureDetails = JsonConvert.DeserializeObject<ConfigureDetails>(oRequestRet.ResponseContent);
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


            return retConfigureDetails;

        }


        /// <summary>
        /// Blocks the caller of an existing call record, identified by callId. accountBlock goes
        /// out as a JSON literal and treatment as a bare number: accountBlock true with treatment 2
        /// is sent as accountBlock: true, treatment: 2.
        /// </summary>
        public async Task<bool> AddBlockCaller(int callId, string description, bool accountBlock, int treatment)
        {
            bool ret = false;
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                if (oUser != null)
                {
                    requestUri = requestUri + oUser.accountNo.ToString() + "/blockcaller/add";
                    requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", callId: " + callId.ToString() + ", description: " + JsonConvert.ToString(description) + ", accountBlock: " + accountBlock.ToString().ToLower() + ", treatment: " + treatment.ToString() + "}";

                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "AddBlockCaller");

                    if (oRequestRet.Success == true)
                    {
                        ret = (string.IsNullOrWhiteSpace(oRequestRet.ResponseContent) || JsonConvert.DeserializeObject<bool>(oRequestRet.ResponseContent)) ? true : false;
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
        /// <summary>
        /// Edits the block entry identified by id and returns the block list the server sends back,
        /// parsed as BlockedNumberWithDetail[]. A null oUser, a failed request and an unparsable
        /// body all return null, so a null result does not say which of these happened.
        /// </summary>
        public async Task<BlockedNumberWithDetail[]> UpdateBlockCaller(int id, string publicNumber, string numberToBlock, string description, bool accountBlock, int treatment)
        {
            string requestUri = URL_API_Root;
            string requestBody = null;
            BlockedNumberWithDetail[] blockedNumberWithDetail = null;
            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                if (oUser != null)
                {
                    requestUri = requestUri + oUser.accountNo.ToString() + "/blockcaller/update";
                    // Every string field is passed through JsonConvert.ToString, so each is quoted
                    // and escaped, while id, accountBlock and treatment are written as bare JSON
                    // values.
                    requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", id: " + id.ToString() + ", publicNumber: " + JsonConvert.ToString(publicNumber) + ", numberToBlock: " + JsonConvert.ToString(numberToBlock) + ",  description: " + JsonConvert.ToString(description) + ", accountBlock: " + accountBlock.ToString().ToLower() + ", treatment: " + treatment.ToString() + "}";

                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "UpdateBlockCaller");


                    if (oRequestRet.Success == true)
                    {
                        blockedNumberWithDetail = JsonConvert.DeserializeObject<BlockedNumberWithDetail[]>(oRequestRet.ResponseContent);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return blockedNumberWithDetail;
        }
        /// <summary>
        /// Blocks a number given directly as ani, rather than one taken from a call record as in
        /// AddBlockCaller. It returns the refreshed block list, or null on any failure, with the
        /// same result rules as UpdateBlockCaller.
        /// </summary>
        public async Task<BlockedNumberWithDetail[]> AddCustomBlockCaller(string publicNumber, string ani, string description, bool accountBlock, int treatment)
        {
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;
            BlockedNumberWithDetail[] blockedNumberWithDetail = null;
            try
            {
                if (oUser != null)
                {
                    requestUri = requestUri + oUser.accountNo.ToString() + "/blockcaller/addbyani";
                    requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: " + JsonConvert.ToString(publicNumber) + ", ani: " + JsonConvert.ToString(ani) + ",  description: " + JsonConvert.ToString(description) + ", accountBlock: " + accountBlock.ToString().ToLower() + ", treatment: " + treatment.ToString() + "}";

                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "AddCustomBlockCaller");

                    if (oRequestRet.Success == true)
                    {
                        blockedNumberWithDetail = JsonConvert.DeserializeObject<BlockedNumberWithDetail[]>(oRequestRet.ResponseContent);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return blockedNumberWithDetail;
        }
        /// <summary>
        /// Removes the block entry with the given id and returns the block list from the server.
        /// Null means no list was obtained, not that the list is now empty.
        /// </summary>
        public async Task<BlockedNumberWithDetail[]> DeleteBlockCaller(int id, string publicNumber)
        {
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;
            BlockedNumberWithDetail[] blockedNumberWithDetail = null;
            try
            {
                if (oUser != null)
                {
                    requestUri = requestUri + oUser.accountNo.ToString() + "/blockcaller/delete";
                    requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", id: " + id.ToString() + ", publicNumber: " + JsonConvert.ToString(publicNumber) + "}";

                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "DeleteBlockCaller");

                    if (oRequestRet.Success == true)
                    {
                        blockedNumberWithDetail = JsonConvert.DeserializeObject<BlockedNumberWithDetail[]>(oRequestRet.ResponseContent);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }


            return blockedNumberWithDetail;
        }


        /// <summary>
        /// Sends a text from a virtual number to ani, optionally naming previously uploaded media
        /// through UploadId. The server may answer with an object holding a result flag, a bare
        /// boolean or an empty body, and each form is handled below. False comes back when oUser is
        /// null or anything throws.
        /// </summary>
        public async Task<bool> SendSMS(string PublicNumber, string ANI, string Message, string UploadId = null)
        {
            bool ret = false;
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                if (oUser != null)
                {
                    // Curly double and single quotes are replaced with straight ones before
                    // encoding, so a message typed with smart punctuation such as “hi” is sent as
                    // "hi".
                    Message = Message.Replace('“', '\"');
                    Message = Message.Replace('”', '\"');
                    Message = Message.Replace('‘', '\'');
                    Message = Message.Replace('’', '\'');
                    Message = Message.Replace('\u201C', '\"');
                    Message = Message.Replace('\u201D', '\"');

                    requestUri = requestUri + oUser.accountNo.ToString() + "/message/send";
                    // The uploadids field is added only when UploadId is non-empty. It is sent as
                    // one JSON string, not an array, whatever the caller packs into it.
                    if (string.IsNullOrEmpty(UploadId))
                    {
                        requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", ani: " + JsonConvert.ToString(ANI) + ", message: " + JsonConvert.ToString(Message) + "}";
                    }
                    else
                    {
                        requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: \"" + Uri.EscapeDataString(PublicNumber) + "\", ani: " + JsonConvert.ToString(ANI) + ", message: " + JsonConvert.ToString(Message) + ", uploadids: " + JsonConvert.ToString(UploadId) + "}";
                    }
                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "SendSMS");

                    if (oRequestRet.Success == true)
                    {
                        if (!string.IsNullOrWhiteSpace(oRequestRet.ResponseContent))
                        {
                            // A body wrapped in braces is read as an APIResult, and its result
                            // flag becomes the answer. Any other non-empty body must be a bare
                            // JSON boolean, or DeserializeObject throws and ret stays false.
                            if (oRequestRet.ResponseContent.StartsWith("{") && oRequestRet.ResponseContent.EndsWith("}"))
                            {
                                APIResult interConnectionSmsResult = JsonConvert.DeserializeObject<APIResult>(oRequestRet.ResponseContent);
                                ret = interConnectionSmsResult.result;
                            }
                            else
                            {
                                ret = JsonConvert.DeserializeObject<bool>(oRequestRet.ResponseContent);
                            }
                        }
                        else
                            ret = (string.IsNullOrWhiteSpace(oRequestRet.ResponseContent)) ? true : false;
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

        /// <summary>
        /// Registers or refreshes the device push token for the current SIP registration. It needs
        /// both oUser and oSIPRegistrationProfile. The profile's registrationName is stored
        /// encrypted and is decrypted with StringCipher and the app pass phrase before sending, so
        /// a null profile throws, is logged and gives false.
        /// </summary>
        public async Task<bool> UpdatePush(string PushType, string Token, string ClientVersion, bool ResetBadgeCounter, bool PushSandBox)
        {
            var ret = false;
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                if (oUser != null)
                {
                    Logger.Debug("PushType: " + PushType + ", Token: " + Token + ", PushSandbox: " + PushSandBox.ToString());

                    requestUri = requestUri + oUser.accountNo.ToString() + "/push/token";
                    // Unlike the other booleans in this file, clearBadgeCount and pushSandBox are
                    // sent as quoted strings from bool.ToString without lowering, so true arrives
                    // as "True".
                    requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", registrationName: " + JsonConvert.ToString(StringCipher.Decrypt(oSIPRegistrationProfile.registrationName, AppConstants.SIPRegProfilePassPhrase)) + ", " + "token: " + JsonConvert.ToString(Token) + ", clearBadgeCount: \"" + ResetBadgeCounter.ToString() + "\", pushType: " + JsonConvert.ToString(PushType) + ", " + "clientVersion: " + JsonConvert.ToString(ClientVersion) + ", pushSandBox: \"" + PushSandBox.ToString() + "\"}";

                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "UpdatePush");

                    if (oRequestRet.Success == true)
                    {
                        ret = (string.IsNullOrWhiteSpace(oRequestRet.ResponseContent) || JsonConvert.DeserializeObject<bool>(oRequestRet.ResponseContent)) ? true : false;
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
        /// <summary>
        /// Asks the server to carry an existing SIP call, identified by callsid, through to
        /// destinationNumber. The body comes from serializing an anonymous object, so Json.NET
        /// quotes and escapes every key and string, and accountNo keeps its own JSON type instead
        /// of being concatenated as text.
        /// </summary>
        public async Task<bool> SipCallThrough(string callsid, string destinationNumber, string publicnumber)
        {
            var ret = false;
            string requestUri = URL_API_Root;
            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                if (oUser != null)
                {
                    Logger.Debug("PublicNumber: " + publicnumber + ", DN: " + destinationNumber);

                    requestUri = requestUri + oUser.accountNo.ToString() + "/sipsw/setcallthrough";
                    var jsonObject = new
                    {
                        accountNo = oUser.accountNo,
                        registrationName = StringCipher.Decrypt(oSIPRegistrationProfile.registrationName, AppConstants.SIPRegProfilePassPhrase),
                        callsid = callsid,
                        phone = destinationNumber,
                        publicNumber = publicnumber
                    };

                    var requestBody = JsonConvert.SerializeObject(jsonObject);
                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "SipCallThrough");

                    if (oRequestRet.Success == true)
                    {
                        ret = (string.IsNullOrWhiteSpace(oRequestRet.ResponseContent) || JsonConvert.DeserializeObject<bool>(oRequestRet.ResponseContent)) ? true : false;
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

        /// <summary>
        /// Requests a call-through from PublicNumber using ANI towards DN. The account number
        /// appears only in the URL; the body carries just the three numbers, each encoded with
        /// JsonConvert.ToString.
        /// </summary>
        public async Task<bool> CallThrough(string PublicNumber, string ANI, string DN)
        {
            bool ret = false;
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                if (oUser != null)
                {
                    Logger.Debug("PublicNumber: " + PublicNumber + ", DN: " + DN);

                    requestUri = requestUri + oUser.accountNo.ToString() + "/callthrough";
                    requestBody = "{publicNumber: " + JsonConvert.ToString(PublicNumber) + ", ani: " + JsonConvert.ToString(ANI) + ", dn: " + JsonConvert.ToString(DN) + "}";

                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "CallThrough");


                    if (oRequestRet.Success == true)
                    {
                        ret = (string.IsNullOrWhiteSpace(oRequestRet.ResponseContent) || JsonConvert.DeserializeObject<bool>(oRequestRet.ResponseContent)) ? true : false;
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

        /// <summary>
        /// Loads the signed-in user into oUser and, when non-null, into the master page view model.
        /// If the request fails, oUser keeps whatever it held and that value is returned. Login
        /// clears oUser beforehand, so during login a failure yields null.
        /// </summary>
        public async Task<User> GetUserInfo()
        {
            string requestUri = URL_API_Root;

            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                // The user endpoint sits outside the account path, so /account/ is removed before
                // appending: a root ending in api/account/ becomes api, and then api/user.
                requestUri = requestUri.Replace("/account/", "") + "/user";
                oRequestRet = await SendData(requestUri, null, hideFieldsInLog: false, httpMethod: "GET", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "GetUserInfo");

                if (oRequestRet.Success == true)
                {
                    oUser = JsonConvert.DeserializeObject<User>(oRequestRet.ResponseContent);
                    // A body that parses to null still overwrites oUser with null; only the view
                    // model update is skipped.
                    if (oUser != null)
                    {
                        App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.User = oUser;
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

            return oUser;
        }

        /// <summary>
        /// Fetches the account's plan from auth/ plus the account number under the API root and
        /// stores it in oPlan. Like GetUserInfo it returns the field, so after a failed request the
        /// previous plan, possibly null, comes back. A null oUser throws inside the try and is
        /// logged.
        /// </summary>
        public async Task<Plan> GetPlanInfo()
        {
            string requestUri = URL_API_Root;
            BravetoAPI.SendDataResult oRequestRet = null;
            try
            {
                requestUri = requestUri + "auth/" + oUser.accountNo.ToString();

                oRequestRet = await SendData(requestUri, null, hideFieldsInLog: false, httpMethod: "GET", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "GetPlanInfo");

                if (oRequestRet.Success == true)
                {
                    oPlan = JsonConvert.DeserializeObject<Plan>(oRequestRet.ResponseContent);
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

            return oPlan;
        }

        // Login
        public async Task<bool> Login(string UserName, string Password)
        {
            // Login has two paths. When all five cached settings strings are present, it rebuilds
            // the session from AppSettings without sending the credentials. Otherwise it posts
            // them to URL_Auth with RequestTimeOutLong, loads the user, plan, SIP profile and
            // virtual numbers from the server, and caches them. It returns true only for an active
            // account with a SIP profile and virtual numbers; any exception sets ApiErrorMessage
            // and returns false.
            bool ret = false;
            bool isVirtualNumberUpdated = false;
            string requestUri = URL_Auth;
            string requestBody = null;

            // Token, user and Authenticated are cleared first, so a failed or inactive login
            // leaves the session unauthenticated even after an earlier successful login.
            this.oAccessToken = null;
            this.oUser = null;
            this.Authenticated = false;

            BravetoAPI.SendDataResult oRequestRet = null;

            try
            {
                Logger.Debug("UserName: " + UserName);

                // Body_Auth is a template with ${...} placeholders. The user name and password are
                // percent-encoded, so a password p&w is inserted as p%26w, while the client id and
                // secret are inserted as they are.
                requestBody = BravetoAPI.Body_Auth
                    .Replace("${username}", Uri.EscapeDataString(UserName))
                    .Replace("${password}", Uri.EscapeDataString(Password))
                    .Replace("${client_id}", BravetoAPI.Client_Id)
                    .Replace("${client_secret}", BravetoAPI.Client_Secret);


                // Check if data is available in app settings
                if (string.IsNullOrEmpty(AppSettings.AccessTokenSerialized) == false
                    && string.IsNullOrEmpty(AppSettings.UserInfoSerialized) == false
                    && string.IsNullOrEmpty(AppSettings.UserPlanSerialized) == false
                    && string.IsNullOrEmpty(AppSettings.SIPRegistrationProfileSerialized) == false
                    && string.IsNullOrEmpty(AppSettings.VirtualNumbersSerialized) == false)
                {
                    // Cached path: the saved token is reused without any request to check it. The
                    // Authorization header is set from it so that later SendData calls carry the
                    // bearer token.
                    oAccessToken = JsonConvert.DeserializeObject<AccessToken>(AppSettings.AccessTokenSerialized);

                    oHttpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", oAccessToken?.access_token);

                    oUser = JsonConvert.DeserializeObject<User>(AppSettings.UserInfoSerialized);
                    oPlan = JsonConvert.DeserializeObject<Plan>(AppSettings.UserPlanSerialized);
                    App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.User = oUser;

                    if (oUser != null)
                    {
                        NLog.GlobalDiagnosticsContext.Set("accountno", this.oUser.accountNo);
                        NLog.GlobalDiagnosticsContext.Set("username", UserName);
                        // On this path a null cached user or an inactive account makes Login
                        // return false with no toast, unlike the network path below.
                        if (oAccessToken.accountIsActive == true)
                        {
                            // Each successful start of a session gets a fresh short id in
                            // LoginSession.
                            LoginSession = Utilities.GetNewShortSession();

                            oSIPRegistrationProfile = JsonConvert.DeserializeObject<SIPRegistrationProfile>(AppSettings.SIPRegistrationProfileSerialized);
                            if (oSIPRegistrationProfile == null)
                            {
                                throw new Exception("oSIPRegistrationProfile is null");
                            }


                            var virtualNumberList = JsonConvert.DeserializeObject<List<VirtualNumber>>(AppSettings.VirtualNumbersSerialized);
                            if (virtualNumberList != null)
                            {
                                // The cached list is used only when it parses to non-null. If
                                // oVirtualNumbers is still null after that, the numbers are
                                // fetched now, and isVirtualNumberUpdated records it so the
                                // background task skips a second fetch.
                                oVirtualNumbers = virtualNumberList.ToArray();
                            }

                            if (oVirtualNumbers == null)
                            {
                                await GetVirtualNumbers();
                                isVirtualNumberUpdated = true;
                            }

                            // This task is not awaited, so Login returns before it ends. It
                            // refreshes cached numbers and keeps the saved active public number if
                            // it is still listed, otherwise falls back to the first number or an
                            // empty string. It updates the dashboard and, when the list changed,
                            // optionally re-syncs contacts and stores the new list. Details are
                            // loaded and settings saved last.
                            Task.Run(async () =>
                            {
                                try
                                {
                                    // The snapshot of the cached list is taken before the refresh,
                                    // so the comparison below measures what the refresh changed.
                                    var oTempVirtualNumbersList = String.IsNullOrEmpty(AppSettings.VirtualNumbersSerialized) ? String.Empty : AppSettings.VirtualNumbersSerialized;

                                    if (!isVirtualNumberUpdated)
                                    {
                                        await this.GetVirtualNumbers();
                                        isVirtualNumberUpdated = false;
                                    }
                                    // The match is exact via Equals. A saved active number that is
                                    // null or no longer in the list triggers the fallback to the
                                    // first number.
                                    if (!oVirtualNumbers.Any(i => i.number.Equals(AppSettings.ActivePublicNumber)))
                                    {
                                        App.Instance.AppStates.ActivePublicNumber = AppSettings.ActivePublicNumber = oVirtualNumbers.FirstOrDefault()?.number ?? String.Empty;
                                        App.Instance.AppStates.ActivePublicNumberNickName = AppSettings.ActivePublicNumberNickName = oVirtualNumbers.FirstOrDefault()?.NickName ?? String.Empty;
                                    }
                                    else
                                    {
                                        App.Instance.AppStates.ActivePublicNumber = AppSettings.ActivePublicNumber;
                                        App.Instance.AppStates.ActivePublicNumberNickName = AppSettings.ActivePublicNumberNickName;
                                    }
                                    App.Instance.oHomeDashBoard?.SetActivePublicNumberDisplay();

                                    var currentVirutalNumberDetails = JsonConvert.SerializeObject(oVirtualNumbers);

                                    // verify currenct virtual numbers differs than what's cached
                                    if (oTempVirtualNumbersList != currentVirutalNumberDetails)
                                    {
                                        // Contacts are rebuilt only when both contact options are
                                        // on, but the new list is written to AppSettings whenever
                                        // it differs from the snapshot.
                                        if (AppSettingsPageViewModel.useContacts && AppSettingsPageViewModel.addVumbersToContacts)
                                        {
                                            await App.Instance.SetupContacts();
                                        }
                                        AppSettings.VirtualNumbersSerialized = JsonConvert.SerializeObject(oVirtualNumbers);
                                    }




                                    // AppSettings.Save runs after every assignment above in this
                                    // task, including the active number and any new list.
                                    await GetVirtualNumbersWithDetails();
                                    await AppSettings.Save();
                                }
                                catch (Exception e)
                                {
                                    Logger.Error(e);
                                }
                            });


                            if (oVirtualNumbers == null)
                            {
                                throw new Exception("oVirtualNumbers is null");
                            }

                            if (oSIPRegistrationProfile == null || oVirtualNumbers == null)
                            {
                                throw new Exception("");
                            }

                            // The refresh interval is the token lifetime minus 600, times 1000, so
                            // an expires_in of 3600 gives 3,000,000. This path does not touch
                            // UTCLastAPIAuthRefreshTime, unlike the network path.
                            RefreshAPIAuthInterval = (oAccessToken.expires_in - 600) * 1000;
                            Authenticated = true;
                            ret = true;
                        }
                    }
                }
                else
                {
                    // Login to API Server for Access Token
                    oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutLong, sRequestRef: "Login");

                    if (oRequestRet.Success == true)
                    {
                        // A successful response is parsed as the access token. A null parse ends
                        // the attempt with false and no toast.
                        oAccessToken = JsonConvert.DeserializeObject<AccessToken>(oRequestRet.ResponseContent);

                        if (oAccessToken != null)
                        {
                            // The bearer header is set before the follow-up calls so that they
                            // carry the new token.
                            oHttpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", oAccessToken?.access_token);

                            // Get Basic Info
                            oUser = await GetUserInfo();
                            // GetPlanInfo is started but not awaited; its continuation stores and
                            // saves the plan whenever it completes, separately from the rest of
                            // login. GetPlanInfo catches its own errors and returns oPlan, so
                            // userPlan.Result yields a plan or null here rather than throwing.
                            GetPlanInfo().ContinueWith((Task<Plan> userPlan) =>
                            {
                                oPlan = userPlan.Result;
                                AppSettings.UserPlanSerialized = JsonConvert.SerializeObject(oPlan);
                                AppSettings.SaveUserPlan();

                            });

                            if (oUser != null)
                            {
                                NLog.GlobalDiagnosticsContext.Set("accountno", this.oUser.accountNo);
                                NLog.GlobalDiagnosticsContext.Set("username", UserName);
                                if (oAccessToken.accountIsActive == true)
                                {
                                    LoginSession = Utilities.GetNewShortSession();
                                    // The SIP profile comes from the server here, whereas the
                                    // cached path reads it from AppSettings.
                                    oSIPRegistrationProfile = await GetSIPRegistrationProfile();
                                    if (oSIPRegistrationProfile == null)
                                    {
                                        throw new Exception("oSIPRegistrationProfile is null");
                                    }

                                    // The numbers are awaited because the checks below need them.
                                    // Details are requested without awaiting and land in
                                    // oVirtualNumbersWithDetail later.
                                    await GetVirtualNumbers();
                                    GetVirtualNumbersWithDetails();
                                    if (oVirtualNumbers == null)
                                    {
                                        throw new Exception("oVirtualNumbers is null");
                                    }

                                    if (oSIPRegistrationProfile == null || oVirtualNumbers == null)
                                    {
                                        throw new Exception("");
                                    }

                                    // Same interval formula as the cached path; here the refresh
                                    // time is also stamped with the current UTC time.
                                    RefreshAPIAuthInterval = (oAccessToken.expires_in - 600) * 1000;
                                    AppSettings.UTCLastAPIAuthRefreshTime = DateTime.UtcNow;
                                    Authenticated = true;

                                    // Save Basic Info
                                    AppSettings.AccessTokenSerialized = JsonConvert.SerializeObject(oAccessToken);
                                    // The plan is stored by the GetPlanInfo continuation, not
                                    // here. The next Login takes the cached path only when all
                                    // five cached strings are non-empty.
                                    AppSettings.UserInfoSerialized = JsonConvert.SerializeObject(oUser);
                                    AppSettings.SIPRegistrationProfileSerialized = JsonConvert.SerializeObject(oSIPRegistrationProfile);
                                    AppSettings.VirtualNumbersSerialized = JsonConvert.SerializeObject(oVirtualNumbers);

                                    ret = true;
                                }
                                else
                                {
                                    Utilities.ToastMessage("User is not Active");
                                }
                            }
                            else
                            {
                                Utilities.ToastMessage("Login Error");
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception lands here, including the explicit throws for a missing SIP
                // profile or number list, so the caller sees false and the retry message.
                ApiErrorMessage = "Please try again...";

                Logger.Error(ex);
            }
            finally
            {
                oRequestRet = null;
            }
            return ret;
        }

        /// <summary>
        /// Fetches one knowledge-base article by id. The URL is the API root plus kbarticle/ and
        /// the id, with no account number, and null is returned when the request or parse fails.
        /// </summary>
        public async Task<ConfigurationInfo> ConfigurationInfoDetails(int articleId)
        {
            string requestUri = URL_API_Root;
            BravetoAPI.SendDataResult oRequestRet = null;

            ConfigurationInfo model = null;

            try
            {
                requestUri = requestUri + "kbarticle/" + articleId;


                oRequestRet = await SendData(requestUri, null, hideFieldsInLog: false, httpMethod: "GET", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "ConfigurationInfoDetails");

                if (oRequestRet.Success == true)
                {
                    model = JsonConvert.DeserializeObject<ConfigurationInfo>(oRequestRet.ResponseContent);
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


            return model;

        }
        /// <summary>
        /// Loads the forwarding treatments for a virtual number. The result starts as an empty
        /// list, so a failed request or a response that cannot be parsed returns an empty list
        /// rather than null. On success, forwardingTreatments is returned as parsed.
        /// </summary>
        public async Task<List<Treatment>> GetForwardingType(string PublicNumber, int Status)
        {
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;

            List<Treatment> retList = new List<Treatment>();

            try
            {
                // Status is concatenated inside quotes, so a Status of 1 is sent as status: "1", a
                // JSON string rather than a number.
                requestBody = "{accountNo: " + oUser.accountNo.ToString() + ", publicNumber: " + JsonConvert.ToString(PublicNumber) + ", status: \"" + Status + "\"}";

                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/forwarding-and-business-hours";


                oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "GetForwardingType");

                ForwardingAndBusinessModel details = JsonConvert.DeserializeObject<ForwardingAndBusinessModel>(oRequestRet.ResponseContent);

                if (oRequestRet.Success == true)
                {
                    retList = details.forwardingTreatments;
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


            return retList;

        }
        /// <summary>
        /// Edits one forwarding treatment, identified by Id, and returns the forwarding treatments
        /// from the response, parsed with the same model as GetForwardingType. An empty list comes
        /// back on failure.
        /// </summary>
        public async Task<List<Treatment>> EditForwardingNumber(string Id, string PublicNumber, string alias, string PrivateNumber, int Seconds)
        {
            string requestUri = URL_API_Root;
            string requestBody = null;
            BravetoAPI.SendDataResult oRequestRet = null;

            List<Treatment> retList = new List<Treatment>();

            try
            {
                // treatmentId is sent as a JSON string and seconds as a quoted number, so Id 7 and
                // Seconds 20 become treatmentId:"7" and seconds: "20".
                requestBody = "{treatmentId:" + JsonConvert.ToString(Id) + ", publicNumber: " + JsonConvert.ToString(PublicNumber) + ",alias:" + JsonConvert.ToString(alias) + ", " + "privateNumber: " + JsonConvert.ToString(PrivateNumber) + ", seconds: \"" + Seconds + "\"}";

                requestUri = requestUri + oUser.accountNo.ToString() + "/virtualnumber/edit-forward-number";


                oRequestRet = await SendData(requestUri, requestBody, hideFieldsInLog: false, httpMethod: "POST", oReplaceHeaders: null, iRequestTimeOut: BravetoAPI.RequestTimeOutNormal, sRequestRef: "EditForwardingNumber");

                ForwardingAndBusinessModel details = JsonConvert.DeserializeObject<ForwardingAndBusinessModel>(oRequestRet.ResponseContent);

                if (oRequestRet.Success == true)
                {
                    retList = details.forwardingTreatments;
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


            return retList;

        }




    }
}
