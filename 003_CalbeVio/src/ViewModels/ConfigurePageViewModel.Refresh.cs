/*
 * Refreshes the number-configuration screen from a configuration-details snapshot returned by the
 * API client, and handles the navigation, audio-player setup and recorder teardown that go with
 * it. StatusUpdate does the core work: for each feature key found in AppConstants.AppConfiguration
 * it copies the matching snapshot fields into bindable properties, queues banner and
 * text-messaging updates onto the main thread, and awaits a reload of the voicemail greeting when
 * its URL changes. RefreshConfigureDetails fetches a fresh snapshot for
 * ActiveSelectedPublicNumber, shows a loading title during the fetch, and then passes the stored
 * snapshot to StatusUpdate. The shared fields oAllConfigureDetails, voiceMailResponse and
 * tempaudioURL carry state between these methods and the upload and player code. The tap handlers
 * push cached App.Instance pages or popups, and BackButtonTapped calls DisableRecorder before
 * leaving so that an active recording is stopped and the greeting text is restored.
 */
using Newtonsoft.Json;
using PhoneNumbers;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Models;
using CalbeVio.Views;
using CalbeVio.Views.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CalbeVio.ViewModels
{
    public partial class ConfigurePageViewModel : BindableObject
    {
        #region REFRESH CONFIGURATION DETAILS
        /// <summary>
        /// Applies one configuration snapshot to the view model. A feature whose key is missing
        /// from AppConfiguration keeps its current property values. Any exception in the outer body
        /// is logged and swallowed, so a failure in one section skips all the sections after it for
        /// this call.
        /// </summary>
        public async Task StatusUpdate(BravetoAPI.ConfigureDetails configureDetails)
        {
            try
            {
                Logger.Trace("");
                // The banner block is queued to the main thread and not awaited, so it can run
                // after the sections below have already changed other properties.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Sub-treatment values 4 and 16 turn voicemail off. Any other value turns
                        // it on, and the banner then depends on presentation instead.
                        if (configureDetails.routeCallSubTreatment == 4 || configureDetails.routeCallSubTreatment == 16)
                        {
                            IsVoiceMailEnabled = false;
                            // The record-view flag is only changed once the voicemail page
                            // instance exists.
                            if (App.Instance.oVoiceMailPage != null)
                            {
                                if (IsRecordViewOpen)
                                {
                                    IsRecordViewOpen = false;
                                }
                            }
                            // Both cases use the "High" frame style and 2% row spacing. Only 16
                            // sets AnnouncementWarning, and the two cases show different warning
                            // texts.
                            switch (configureDetails.routeCallSubTreatment)
                            {
                                case 4:
                                    FrameStyle("High", "VoiceMail");
                                    WarningText = AppStrings.VoicemailSystemOff;
                                    GridRowSpacing = new GridLength(App.PercentageWithScreenHeight(2));
                                    IsWarning = true;
                                    AnnouncementWarning = false;
                                    break;
                                case 16:
                                    FrameStyle("High", "VoiceMail");
                                    WarningText = AppStrings.VoicemailAnnouncementWarning;
                                    GridRowSpacing = new GridLength(App.PercentageWithScreenHeight(2));
                                    AnnouncementWarning = true;
                                    IsWarning = true;
                                    break;
                            }
                        }
                        else
                        {
                            IsVoiceMailEnabled = true;
                            if (App.Instance.oVoiceMailPage != null)
                            {
                                if (!IsRecordViewOpen)
                                {
                                    IsRecordViewOpen = true;
                                }
                            }
                            // Presentation 0 clears both warnings and narrows the spacing to 1%.
                            // Presentation 2 shows a "Medium" warning. Any other value leaves the
                            // banner exactly as the previous refresh left it.
                            switch (configureDetails.presentation)
                            {
                                case 0:
                                    AnnouncementWarning = IsWarning = false;
                                    GridRowSpacing = new GridLength(App.PercentageWithScreenHeight(1));
                                    break;
                                case 2:
                                    FrameStyle("Medium", "VoiceMail");
                                    WarningText = AppStrings.PutCallStraightTxt;
                                    GridRowSpacing = new GridLength(App.PercentageWithScreenHeight(2));
                                    IsWarning = true;
                                    AnnouncementWarning = false;
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });


                // Settings section: the display number, nickname, remove-button visibility and
                // page title.
                if (AppConstants.AppConfiguration.ContainsKey(AppStrings.Settings))
                {
                    PublicNumber = configureDetails.formatHuman;
                    // A null or empty alias becomes an empty string, so the nickname field is
                    // never bound to null.
                    if (!string.IsNullOrEmpty(configureDetails.alias))
                    {
                        NickName = configureDetails.alias;
                    }
                    else
                    {
                        NickName = string.Empty;
                    }
                    // canDelete is compared with true, which also covers a nullable flag; null or
                    // false hides the remove option.
                    if (configureDetails.canDelete == true)
                    {
                        RemoveNumberVisible = true;
                    }
                    else
                    {
                        RemoveNumberVisible = false;
                    }
                    // The 10-digit form is kept separately from the human-readable PublicNumber
                    // because it is the value later passed to GetConfigureDetails and compared
                    // with list entries' number.
                    ActiveSelectedPublicNumber = configureDetails.format10Digit;
                    // For example, formatHuman "(555) 010-0100" with alias "Office" gives the
                    // title "(555) 010-0100 - Office". An empty formatHuman leaves Title
                    // unchanged.
                    if (!string.IsNullOrEmpty(configureDetails.formatHuman))
                    {
                        if (!string.IsNullOrEmpty(configureDetails.alias))
                        {
                            Title = configureDetails.formatHuman + " - " + configureDetails.alias;
                        }
                        else
                        {
                            Title = configureDetails.formatHuman;
                        }
                    }
                }

                // Voicemail section: ring count, greeting text, greeting audio, PIN and
                // transcription flag.
                if (AppConstants.AppConfiguration.ContainsKey(AppStrings.Voicemail))
                {
                    // ringsBeforeVoicemail is passed to RingCountStatus, which sets the ring-count
                    // properties for the voicemail screen.
                    RingCountStatus(configureDetails.ringsBeforeVoicemail);
                    // The filename is an object, so ?.ToString() turns both null and an empty
                    // value into "no custom greeting", which selects the default text.
                    if (string.IsNullOrEmpty(configureDetails.inHoursVMGreetingFilename?.ToString()))
                    {
                        // While IsRecording is set, VoiceMailText is left alone so the refresh
                        // doesn't replace the text shown during a recording.
                        if (!IsRecording)
                        {
                            VoiceMailText = AppStrings.DefaultCallerWhisperTxt;
                        }
                        IsFromVoiceMailExist = false;
                    }
                    else
                    {
                        // IsFromVoiceMailExist records that a greeting file exists;
                        // DisableRecorder later reads it to pick the text to restore.
                        IsFromVoiceMailExist = true;
                        if (!IsRecording)
                        {
                            // The user's greeting text is shown when present; otherwise a fixed
                            // placeholder is shown.
                            if (string.IsNullOrEmpty(configureDetails.inHoursVMGreetingUser?.ToString()))
                            {
                                VoiceMailText = "Custom text will be played.";
                            }
                            else
                            {
                                VoiceMailText = configureDetails.inHoursVMGreetingUser.ToString();
                            }
                        }
                        // A file name from the latest upload response is preferred over the
                        // snapshot's stored filename, so a greeting uploaded after the snapshot
                        // was taken is the one loaded. ResetAudioResponse clears
                        // voiceMailResponse, which makes this fall back to the server value.
                        object audioUrl = !string.IsNullOrEmpty(voiceMailResponse?.fileName) ? voiceMailResponse.fileName : configureDetails.inHoursVMGreetingFilename;
                        // tempaudioURL remembers the URL loaded for each player key. The player is
                        // stopped, reloaded and its timer restarted only when the URL differs, so
                        // repeated refreshes with the same greeting skip the download.
                        if (tempaudioURL["VoiceMail"] != audioUrl.ToString())
                        {
                            tempaudioURL["VoiceMail"] = audioUrl.ToString();
                            await StopVM("VoiceMail");
                            await FetchVM(audioUrl.ToString(), "VoiceMail");
                            await TimerStart(false, "VoiceMail");
                        }
                    }
                    // storedPin receives the server PIN along with the editable VoiceMailPin, so
                    // both start equal after each refresh.
                    VoiceMailPin = storedPin = configureDetails.pin;
                    CheckVoiceTranscribe = configureDetails.transcribeVoicemail;
                }

                // Call-notification fields are applied by CallNotificationStatusUpdate from the
                // whole snapshot.
                if (AppConstants.AppConfiguration.ContainsKey(AppStrings.CallNotification))
                {
                    CallNotificationStatusUpdate(configureDetails);
                }
                // This key is a literal with an embedded newline, the same text used as the page
                // name in PushtoPages and copied into LstPage by AddPagesToList.
                if (AppConstants.AppConfiguration.ContainsKey("Call\nRecording"))
                {
                    // Recording status 1 means enabled, with the switch frame cleared. If the
                    // terms are accepted and the status is 0, or if the terms are not accepted,
                    // recording shows as disabled with the switch frame set. If the terms are
                    // accepted and the status is anything other than 0 or 1, none of the three
                    // flags change.
                    if (configureDetails.callRecordingStatus == 1)
                    {
                        IsCallRecordingEnabled = true;
                        EnableSwitchFrame = false;
                    }
                    else if (configureDetails.callRecordingTCSAccepted == true)
                    {
                        if (configureDetails.callRecordingStatus == 0)
                        {
                            IsCallRecordingEnabled = false;
                            DescriptionEnabled = false;
                            EnableSwitchFrame = true;
                        }
                    }
                    else
                    {
                        EnableSwitchFrame = true;
                        DescriptionEnabled = false;
                        IsCallRecordingEnabled = false;
                    }
                    // The e-mail and warning-suppression checkboxes are copied in every recording
                    // state.
                    CheckSendEmail = configureDetails.emailCallRecording;
                    CheckPlayerSystem = configureDetails.suppressCallRecordingWarning;
                }
                // Business-hours section: the schedule switch, the selected days and the start and
                // end times.
                if (AppConstants.AppConfiguration.ContainsKey("Business\nHours"))
                {
                    // While BusinessHoursSettingChanged is true, the whole section is skipped and
                    // the values already on screen stay in place.
                    if (!BusinessHoursSettingChanged)
                    {
                        // The day list is built on first use so that the ForEach further down has
                        // items to mark.
                        if (LstBusinessDays == null || LstBusinessDays.Count == 0)
                        {
                            BusinessDaysInit();
                        }
                        IsBusinessHoursEnabled = configureDetails.useSchedule;
                        // The row sizes to its content when the schedule is on and takes the
                        // remaining space when it is off.
                        BusinessHoursDynamicRow = IsBusinessHoursEnabled ? GridLength.Auto : GridLength.Star;
                        if (configureDetails.inHoursScheduleDays != null)
                        {
                            // tempSelectedDaysList keeps the untrimmed comma-split entries, so "
                            // tue" keeps its space here, unlike the trimmed arrayDays used below.
                            tempSelectedDaysList = configureDetails.inHoursScheduleDays.ToString().Split(',').ToList();
                        }
                        else
                        {
                            tempSelectedDaysList = new List<string>();
                        }

                        if (configureDetails?.inHoursScheduleHourStart != null)
                        {
                            // Trace for "09:30 AM": splitting on spaces gives ["09:30","AM"];
                            // keeping only digits and colons gives "09:30"; splitting on ':' gives
                            // hours "09", minutes "30" and session "AM". The value needs a
                            // space-separated session and a colon in its time part.
                            var arrayString = configureDetails.inHoursScheduleHourStart.ToString().Split(' ').Select(sValue => sValue.Trim()).ToArray();

                            string timeString = new string(arrayString[0].Where(c => char.IsDigit(c) || c == ':').ToArray());
                            var hoursArray = timeString.Split(':').Select(sValue => sValue.Trim()).ToArray();
                            STSession = arrayString[1];
                            STHours = hoursArray[0];
                            STMinutes = hoursArray[1];
                        }
                        else
                        {
                            // With no start time from the server, the defaults are 09:00 AM; with
                            // no stop time, 05:00 PM.
                            STSession = AppStrings.AMString;
                            STHours = "09";
                            STMinutes = "00";
                        }
                        if (configureDetails?.inHoursScheduleHourStop != null)
                        {
                            // The stop time is parsed the same way as the start time, into the ET
                            // properties.
                            var arrayString = configureDetails.inHoursScheduleHourStop.ToString().Split(' ').Select(sValue => sValue.Trim()).ToArray();
                            string timeString = new string(arrayString[0].Where(c => char.IsDigit(c) || c == ':').ToArray());
                            var hoursArray = timeString.Split(':').Select(sValue => sValue.Trim()).ToArray();
                            ETSession = arrayString[1];
                            ETHours = hoursArray[0];
                            ETMinutes = hoursArray[1];
                        }
                        else
                        {
                            ETSession = AppStrings.PMString;
                            ETHours = "05";
                            ETMinutes = "00";
                        }

                        // The display strings put spaces around the colon, for example "09 : 30".
                        StartTime = STHours + " : " + STMinutes;
                        EndTime = ETHours + " : " + ETMinutes;

                        if (configureDetails?.inHoursScheduleDays != null)
                        {
                            string strDays = configureDetails.inHoursScheduleDays.ToString();
                            var arrayDays = strDays.Split(',').Select(sValue => sValue.Trim()).ToArray();
                            // Each day is marked when its lowercased DayInit appears in the
                            // trimmed list. For example, "mon, tue" gives ["mon","tue"], which
                            // marks Monday and Tuesday. Only DayInit is lowercased, so the server
                            // codes must already be lowercase to match.
                            LstBusinessDays.ForEach(i =>
                            {
                                i.BoolImage = arrayDays.Contains(i.DayInit.ToLower());
                            });
                        }
                        else
                        {
                            // With no days from the server, the list is rebuilt from
                            // BusinessDaysInit instead of being marked.
                            BusinessDaysInit();
                        }
                        // DayTypeIndicator runs after every day flag has been set.
                        DayTypeIndicator();
                    }
                }

                // Call-forwarding section: the screening flags, the forwarding mode list and the
                // voicemail check.
                if (AppConstants.AppConfiguration.ContainsKey(AppStrings.CallForwarding))
                {
                    CheckChallengeCaller = configureDetails.screenCalls;
                    CheckShowAni = configureDetails.showANI;
                    // CheckPresentation is true only for presentation 2, the same value that shows
                    // the medium banner above.
                    CheckPresentation = (configureDetails.presentation == 2) ? true : false;

                    // LoadForwardCallDetails is called first with the treatments and the current
                    // sub-treatment; the loop below then matches LstItems by Status.
                    LoadForwardCallDetails(configureDetails.treatments, configureDetails.routeCallSubTreatment);
                    foreach (CallForwardingItems i in LstItems)
                    {
                        // Every item whose Status equals routeCallSubTreatment is checked and
                        // every other item is unchecked. The help text is chosen by status: 1
                        // means only the first number rings, 2 means all numbers ring at once, and
                        // any other value means they ring in order.
                        if (configureDetails.routeCallSubTreatment == i.Status)
                        {
                            AddNumberText = (i.Status == 1) ? "Only the first number listed below will ring when someone calls your Braveto number. All listed numbers will be able to make outbound calls." : (i.Status == 2) ? "All numbers listed below will ring simultaneously when someone calls your Braveto number." : "The numbers listed below will ring in the order shown.";
                            i.IsChecked = true;
                            // Long titles are cut to 40 characters plus "...", so a 55-character
                            // title is shown as 43 characters.
                            if (i.Title.Length > 40)
                            {
                                ForwardCallTitle = i.Title.Substring(0, 40) + "...";
                            }
                            else
                            {
                                ForwardCallTitle = i.Title;
                            }
                        }
                        else
                        {

                            i.IsChecked = false;
                        }
                    }

                    // CheckVoiceMails is awaited only when call forwarding is configured, after
                    // the mode list has been updated.
                    await CheckVoiceMails(configureDetails);
                }
                // The text-messaging values come from oAllConfigureDetails, not from the
                // parameter, so they reflect whatever snapshot that field holds when the queued
                // action runs.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (AppConstants.AppConfiguration.ContainsKey(AppStrings.TextMessaging))
                        {
                            // storedAutoReply receives the same server text as the editable
                            // AutoReplyText.
                            AutoReplyText = storedAutoReply = oAllConfigureDetails.smsAutoReplyText;
                            SelectOptionToReceiveText(oAllConfigureDetails.smsTreatmentId);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
                // Fax status is applied last, from the parameter snapshot.
                if (AppConstants.AppConfiguration.ContainsKey(AppStrings.FaxReceipt))
                {
                    FaxStatusUpdate(configureDetails);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /*Check and Request Permissions*/
        private async Task<bool> CheckPermissionsAsync()
        {
            // Returns true only when storage permission ends up granted. On Android API level 29
            // or later it returns false at once, without checking or asking.
            bool retVal = false;
            try
            {
                int apiLevel = App.Instance.oUtils.GetAPILevel();
                if (Device.RuntimePlatform == "Android" && apiLevel >= 29)
                {
                    return retVal;
                }

                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    // The rationale alert is shown before the request only when the permission
                    // plugin reports that a rationale should be shown.
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Need Storage permission to access to your Files.", "OK");
                    }
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    // The request result is a dictionary keyed by permission; only the storage
                    // entry is read.
                    status = results[Permission.Storage];

                }
                // If the permission is granted, true is returned. An Unknown status returns false
                // with no alert, and any other status shows the denial alert first.
                if (status == PermissionStatus.Granted)
                {
                    retVal = true;
                }
                else if (status != PermissionStatus.Unknown)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Permission Denied. Cannot continue, try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                // On an exception the error is logged, an alert is shown, and false is returned.
                Logger.Error(ex);
                await Application.Current.MainPage.DisplayAlert("Alert", "Error. Cannot continue, try again.", "OK");
            }

            return retVal;
        }
        #endregion

        #region PLAYER INIT
        /// <summary>
        /// Creates new audio players for the configured features: announcement, whisper and caller
        /// players for call forwarding, and one voicemail player. Each player uses the app sound
        /// volume, doesn't loop and has centred balance.
        /// </summary>
        public void PlayerInitialization()
        {
            try
            {
                if (AppConstants.AppConfiguration.ContainsKey(AppStrings.CallForwarding))
                {
                    // The audio session is reset to the playback category before any forwarding
                    // player is created.
                    App.Instance.oAudio.Reset(AppStates.AVAudioSessionCategory.Playback);
                    oURLPlayerAnnouncement = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                    oURLPlayerAnnouncement.Volume = AppSettings.SoundsVolume;
                    oURLPlayerAnnouncement.Loop = false;
                    oURLPlayerAnnouncement.Balance = 0;

                    // On Android a player is stopped only while IsPlaying; on iOS Stop is called
                    // unconditionally. Other platforms skip this step.
                    switch (Device.RuntimePlatform)
                    {
                        case global::Xamarin.Forms.Device.Android:
                            if (oURLPlayerAnnouncement.IsPlaying)
                                oURLPlayerAnnouncement.Stop();
                            break;
                        case global::Xamarin.Forms.Device.iOS:
                            oURLPlayerAnnouncement.Stop();
                            break;
                    }
                    oURLPlayerWhisper = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                    oURLPlayerWhisper.Volume = AppSettings.SoundsVolume;
                    oURLPlayerWhisper.Loop = false;
                    oURLPlayerWhisper.Balance = 0;

                    switch (Device.RuntimePlatform)
                    {
                        case global::Xamarin.Forms.Device.Android:
                            if (oURLPlayerWhisper.IsPlaying)
                                oURLPlayerWhisper.Stop();
                            break;
                        case global::Xamarin.Forms.Device.iOS:
                            oURLPlayerWhisper.Stop();
                            break;
                    }
                    oURLPlayerCaller = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                    oURLPlayerCaller.Volume = AppSettings.SoundsVolume;
                    oURLPlayerCaller.Loop = false;
                    oURLPlayerCaller.Balance = 0;

                    switch (Device.RuntimePlatform)
                    {
                        case global::Xamarin.Forms.Device.Android:
                            if (oURLPlayerCaller.IsPlaying)
                                oURLPlayerCaller.Stop();
                            break;
                        case global::Xamarin.Forms.Device.iOS:
                            oURLPlayerCaller.Stop();
                            break;
                    }

                }
                // The voicemail player is created only when the voicemail feature is present,
                // independent of the forwarding players.
                if (AppConstants.AppConfiguration.ContainsKey(AppStrings.Voicemail))
                {
                    oURLPlayerVoiceMail = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                    oURLPlayerVoiceMail.Volume = AppSettings.SoundsVolume;
                    oURLPlayerVoiceMail.Loop = false;
                    oURLPlayerVoiceMail.Balance = 0;

                    switch (Device.RuntimePlatform)
                    {
                        case global::Xamarin.Forms.Device.Android:
                            if (oURLPlayerVoiceMail.IsPlaying)
                                oURLPlayerVoiceMail.Stop();
                            break;
                        case global::Xamarin.Forms.Device.iOS:
                            oURLPlayerVoiceMail.Stop();
                            break;
                    }
                }

                // Cancelling the shared client's pending requests means requests started before
                // this reset end as cancelled instead of completing.
                oHttpClient.CancelPendingRequests();

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }
        /// <summary>
        /// Clears cached upload responses for one page. CallForwarding clears the caller, whisper
        /// and announcement responses; "VoiceMail" clears voiceMailResponse; any other name does
        /// nothing.
        /// </summary>
        internal void ResetAudioResponse(string PageName)
        {
            try
            {
                switch (PageName)
                {
                    case AppStrings.CallForwarding:
                        {
                            if (callerAudioResponse != null)
                            {
                                callerAudioResponse = null;
                            }

                            if (whisperAudioResponse != null)
                            {
                                whisperAudioResponse = null;
                            }
                            if (announcementAudioResponse != null)
                            {
                                announcementAudioResponse = null;
                            }
                            break;
                        }
                    case "VoiceMail":
                        if (voiceMailResponse != null)
                        {
                            voiceMailResponse = null;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion

        #region UPDATE ACTIVE PUBLIC NUMBER

        /// <summary>
        /// IsTapped blocks re-entry while a tap is handled. The details fetch is started with
        /// ContinueWith and not awaited, so the popup is pushed at once with the current list, and
        /// the finally block resets IsTapped once the push finishes, possibly before the fetch
        /// does.
        /// </summary>
        async void PublicNumberPopUpTapped(object obj)
        {

            if (IsTapped)
                return;
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                IsTapped = true;
                // Continuations run off the UI thread, so every property change below is
                // marshalled back with BeginInvokeOnMainThread.
                App.Instance.BravetoAPI.GetConfigureDetails(ActiveSelectedPublicNumber).ContinueWith((ConfigureDetails) =>
                {
                    // A faulted fetch is logged but does not stop the active-number refresh below.
                    if (ConfigureDetails.IsFaulted)
                    {
                        Logger.Error(ConfigureDetails.Exception);
                    }
                    // The stored snapshot, selected number, title and nickname are replaced only
                    // when the fetch succeeded and returned a result.
                    if (ConfigureDetails.IsCompletedSuccessfully && ConfigureDetails.Result != null)
                    {
                        var oDetails = ConfigureDetails.Result;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            oAllConfigureDetails = oDetails;
                            ActiveSelectedPublicNumber = oAllConfigureDetails.format10Digit;
                            if (!string.IsNullOrEmpty(oAllConfigureDetails.formatHuman))
                            {
                                if (!string.IsNullOrEmpty(oAllConfigureDetails.alias))
                                {
                                    Title = oAllConfigureDetails.formatHuman + " - " + oAllConfigureDetails.alias;
                                }
                                else
                                {
                                    Title = oAllConfigureDetails.formatHuman;
                                }
                            }
                            NickName = oAllConfigureDetails.alias;
                        });
                    }
                    // The active-number refresh is chained after the details fetch whether or not
                    // that fetch succeeded.
                    App.Instance.oMyNumbersPage.myNumbersViewModel.RefreshActivePublicNumbers(false).ContinueWith((oConfigureDetails) =>
                    {
                        if (oConfigureDetails.IsCompletedSuccessfully)
                        {
                            try
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        // The local list is replaced, and shared with the popup's
                                        // view model, only when its count differs from the API
                                        // client's list of numbers.
                                        if (App.Instance.BravetoAPI.oVirtualNumbersWithDetail.Count() != ConfigActivePublicNumbersList.Count())
                                        {
                                            /*Update local collection*/
                                            ActivePublicNumbersPopUp.oPublicNumbersPopupViewModel.LstPublicNumbers = ConfigActivePublicNumbersList = App.Instance.oMyNumbersPage.myNumbersViewModel.LstActiveNumbers;
                                        }
                                        // If the current number is no longer in the list, the app
                                        // shows the My Numbers page as the detail page, closes the
                                        // top popup if one is open, and shows a toast.
                                        if (!ConfigActivePublicNumbersList.Any(i => i.number == oAllConfigureDetails.format10Digit))
                                        {
                                            App.Instance.oMasterDetailedPage.Detail = new NavigationPage(App.Instance.oMyNumbersPage) { };
                                            if (PopupNavigation.Instance.PopupStack.Any())
                                            {
                                                await PopupNavigation.Instance.PopAsync();
                                            }
                                            Utilities.ToastMessage("This number has been removed from your account!");

                                        }
                                        else
                                        {
                                            // When the number is still present, the popup list is
                                            // refreshed and the temporary selection is discarded.
                                            ActivePublicNumbersPopUp.oPublicNumbersPopupViewModel.RefreshActivePublicNumberList();
                                            TempActivePublicNumbersList = null;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Error(ex);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                            }
                        }
                    });
                });

                await Navigation.PushPopupAsync(new ActivePublicNumbersPopUp("Settings", ConfigActivePublicNumbersList));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                IsTapped = false;
            }
        }

        /// <summary>
        /// Sets IsChecked on the configured numbers list. A non-empty temporary list wins: the
        /// number checked there is checked here. Otherwise the current snapshot's 10-digit number
        /// is checked. If the temporary list has items but none is checked, FirstOrDefault returns
        /// null and every entry is unchecked. An empty configured list is left as is.
        /// </summary>
        public void UpdateActivePublicNumbers()
        {
            try
            {

                if (ConfigActivePublicNumbersList.Count > 0)
                {
                    if (TempActivePublicNumbersList != null && TempActivePublicNumbersList.Count > 0)
                    {
                        foreach (BravetoAPI.VirtualNumberWithDetail i in ConfigActivePublicNumbersList)
                        {
                            if (TempActivePublicNumbersList.FirstOrDefault(i => i.IsChecked == true)?.number == i.number)
                            {
                                i.IsChecked = true;
                            }
                            else
                            {
                                i.IsChecked = false;
                            }
                        }
                    }
                    else
                    {
                        foreach (BravetoAPI.VirtualNumberWithDetail i in ConfigActivePublicNumbersList)
                        {
                            if (oAllConfigureDetails.format10Digit == i.number)
                            {
                                i.IsChecked = true;
                            }
                            else
                            {
                                i.IsChecked = false;
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion

        /// <summary>
        /// Adds one PageDetail per AppConfiguration entry, using the key as the page name and the
        /// value as the images. LstPage is not cleared first, so each call appends every entry
        /// again.
        /// </summary>
        private void AddPagesToList()
        {
            try
            {
                foreach (var i in AppConstants.AppConfiguration)
                {
                    LstPage.Add(new PageDetail() { PageName = i.Key, PageImages = i.Value });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Inside the recorder view, leaving asks for confirmation if a recording exists or is in
        /// progress; answering No keeps the user on the page. Otherwise the recorder is disabled
        /// before the page is popped. Outside the recorder view the page is popped directly.
        /// </summary>
        async void BackButtonTapped(object obj)
        {
            try
            {
                if (IsRecorderView)
                {
                    if (IsRecorded)
                    {
                        if (!await App.Instance.MainPage.DisplayAlert(AppConstants.RecordingNotUploaded, AppConstants.RecordingExit, "Yes", "No"))
                        {
                            return;
                        }
                    }
                    else if (IsRecording)
                    {
                        if (!await App.Instance.MainPage.DisplayAlert(AppConstants.RecordingInProgress, AppConstants.RecordingExit, "Yes", "No"))
                        {
                            return;
                        }
                    }
                    await DisableRecorder();
                }
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Stops any active recording, clears the recorder flags and timer, and restores
        /// VoiceMailText to match the current greeting.
        /// </summary>
        public async Task DisableRecorder()
        {
            try
            {
                if (IsRecording)
                {
                    // Both flags are cleared before the platform stop is awaited. iOS stops
                    // through oAudioRecorder; other platforms call recorder.StopRecording only
                    // while recorder.IsRecording.
                    IsRecording = isTimerRunning = false;
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        await oAudioRecorder.StopRecordedAudio();
                    }
                    else
                    {
                        if (recorder.IsRecording)
                            await recorder.StopRecording();
                    }
                }
                // The flag reset and timer disposal are queued to the main thread and not awaited,
                // so they can finish after the text below is set.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsRecorded = IsRecording = IsRecorderView = isTimerRunning = false;
                        recTimer?.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
                // With no server greeting file, the uploaded name is shown only if one exists and
                // IsFromVoiceMailExist is set; otherwise the default text is shown. With a server
                // file and IsFromVoiceMailExist set, the order is the uploaded name, then the
                // server's user text, then a placeholder. With a server file but the flag clear,
                // the default text is shown.
                if (oAllConfigureDetails.inHoursVMGreetingFilename == null || string.IsNullOrEmpty(oAllConfigureDetails.inHoursVMGreetingFilename?.ToString()))
                {
                    if (!string.IsNullOrEmpty(voiceMailResponse?.name) && IsFromVoiceMailExist)
                    {
                        VoiceMailText = voiceMailResponse.name;
                    }
                    else
                    {
                        VoiceMailText = AppStrings.DefaultCallerWhisperTxt;
                    }
                }
                else
                {
                    if (IsFromVoiceMailExist)
                    {
                        if (!string.IsNullOrEmpty(voiceMailResponse?.name))
                        {
                            VoiceMailText = voiceMailResponse.name;
                        }
                        else
                        {
                            if (oAllConfigureDetails.inHoursVMGreetingUser == null || string.IsNullOrEmpty(oAllConfigureDetails.inHoursVMGreetingUser?.ToString()))
                            {
                                VoiceMailText = "Custom Text/File will be played.";
                            }
                            else
                            {
                                VoiceMailText = oAllConfigureDetails.inHoursVMGreetingUser.ToString();
                            }
                        }
                    }
                    else
                    {
                        VoiceMailText = AppStrings.DefaultCallerWhisperTxt;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Opens the page for a tapped PageDetail once a network check passes. Each name maps to a
        /// cached App.Instance page, and the two multi-line names are matched as literal strings
        /// with a newline.
        /// </summary>
        private async void PushtoPages(object pageValue)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                var oPage = pageValue as PageDetail;
                if (oPage.PageName != null)
                {
                    if (oPage.PageName == AppStrings.BlockedCallers)
                    {
                        // The blocked-caller list for the current 10-digit number is loaded while
                        // a loading dialog shows, and the dialog is hidden after the page is
                        // pushed.
                        Utilities.ShowUserDialog(AppStrings.Loading);
                        await GetBlockCallerList(oAllConfigureDetails.format10Digit);
                        await Navigation.PushAsync(App.Instance.oBlockedCallersListPage);
                        Utilities.HideUserDialog();
                    }
                    else if (oPage.PageName == AppStrings.Voicemail)
                    {
                        await Navigation.PushAsync(App.Instance.oVoiceMailPage);
                    }
                    else if (oPage.PageName == AppStrings.Settings)
                    {
                        await Navigation.PushAsync(App.Instance.oConfigureSettingsPage);
                    }
                    else if (oPage.PageName == "Business\nHours")
                    {
                        await Navigation.PushAsync(App.Instance.oBusinessHoursPage);
                    }
                    else if (oPage.PageName == AppStrings.CallForwarding)
                    {
                        await Navigation.PushAsync(App.Instance.oCallForwardingPage);
                    }
                    else if (oPage.PageName == AppStrings.TextMessaging)
                    {
                        await Navigation.PushAsync(App.Instance.oTextMessagingPage);
                    }
                    else if (oPage.PageName == "Call\nRecording")
                    {
                        await Navigation.PushAsync(App.Instance.oCallRecordingPage);
                    }
                    else if (oPage.PageName == AppStrings.CallNotification)
                    {
                        await Navigation.PushAsync(App.Instance.oCallNotificationPage);
                    }
                    else if (oPage.PageName == AppStrings.FaxReceipt)
                    {
                        // The fax page opens only when the snapshot reports the number as fax
                        // capable; otherwise an alert explains that fax receipt isn't available.
                        if (oAllConfigureDetails.faxCapable)
                        {
                            await Navigation.PushAsync(App.Instance.oFaxReceiptPage);
                        }
                        else
                        {
                            await App.Instance.MainPage.DisplayAlert("This number does not support fax receipt.", "Unfortunately this number can't currently receive faxes. Please contact customer support - support@helpdesk.example - and ask if this number can be manually enabled right away.", "OK");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Waits 7000 ms and then sends the nickname update. The returned task completes once the
        /// request has started, because the ContinueWith chain is not awaited.
        /// </summary>
        public async Task NickNameChanged(string PublicNumber, string NickName)
        {
            await Task.Delay(7000);
            App.Instance.BravetoAPI.NicknameStatus(PublicNumber, NickName).ContinueWith((NickNamestatus) =>
            {
                // A failed or cancelled call is logged when it has an exception, and no alert is
                // shown.
                if (!NickNamestatus.IsCompletedSuccessfully)
                {
                    if (NickNamestatus.Exception != null)
                        Logger.Error(NickNamestatus.Exception);
                    return;
                }
                // An alert with the server's message is shown only when the result reports success
                // == false; a null result shows nothing.
                if (NickNamestatus.Result?.success == false)
                {
                    var message = NickNamestatus.Result.message;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await Application.Current.MainPage.DisplayAlert(AppStrings.Alert, message, AppConstants.AlertOkTxt);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    });
                }
            });
        }
        /// <summary>
        /// Fetches a fresh snapshot and applies it. The parameter is the earlier snapshot, used
        /// only to detect a change of number or alias. During the fetch, the title reads "number -
        /// Loading" and the indicator is on.
        /// </summary>
        public async Task RefreshConfigureDetails(BravetoAPI.ConfigureDetails configureDetails)
        {
            await Task.Delay(50);
            Device.BeginInvokeOnMainThread(() =>
            {
                Title = MyPublicNumber + " - " + AppStrings.Loading;
                IsIndicatorActive = true;
            });
            oConfigureDetailsResponse = await App.Instance.BravetoAPI.GetConfigureDetails(ActiveSelectedPublicNumber);
            // If the fetch returns null, oAllConfigureDetails keeps the earlier snapshot, and
            // StatusUpdate applies that one again.
            if (oConfigureDetailsResponse != null)
            {
                oAllConfigureDetails = oConfigureDetailsResponse;
                // The header fields are updated only when formatHuman or alias differs from the
                // earlier snapshot and the new formatHuman is not null. MyPublicNumber is updated
                // inside this queued action.
                if (oAllConfigureDetails.formatHuman != configureDetails.formatHuman | oAllConfigureDetails.alias != configureDetails.alias)
                {
                    if (oAllConfigureDetails.formatHuman != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            PublicNumber = MyPublicNumber = oAllConfigureDetails.formatHuman;
                            if (!string.IsNullOrEmpty(oAllConfigureDetails.alias))
                            {
                                NickName = oAllConfigureDetails.alias;
                                Title = oAllConfigureDetails.formatHuman + " - " + oAllConfigureDetails.alias;
                            }
                            else
                            {
                                Title = oAllConfigureDetails.formatHuman;
                                NickName = "";
                            }
                        });
                    }
                }
            }
            // This runs whether or not the fetch returned data: the loading title is replaced with
            // MyPublicNumber plus the configure title, and the indicator is turned off.
            Device.BeginInvokeOnMainThread(() =>
            {
                Title = MyPublicNumber + " - " + AppStrings.ConfigureNumberTitle;
                IsIndicatorActive = false;
            });
            // StatusUpdate receives the stored snapshot, which is the new one or, after a null
            // fetch, the earlier one.
            await StatusUpdate(oAllConfigureDetails);
        }
    }


}
