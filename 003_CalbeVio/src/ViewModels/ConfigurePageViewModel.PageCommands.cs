/*
 * Backs the configure pages with commands and their helpers: greeting playback, the voicemail
 * greeting and recorder, notification and fax e-mail lists, call recording, business hours, call
 * forwarding, nickname, text handling and blocked callers. Each greeting's state is kept in
 * separate properties that small switch helpers pick by voice name. FetchVM downloads a greeting
 * to a file and loads it, DoPlayPauseResume plays it, and a thread-pool timer posts the position
 * to the main thread. Server calls follow one pattern: check the network, show a dialog, call
 * BravetoAPI, hide it, and only on success update oAllConfigureDetails and the bound properties.
 * FileSizeFormatter turns a byte count into a short text.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using MimeKit;
using NLog;
using Plugin.AudioRecorder;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Extensions;
using Plugin.SimpleAudioPlayer.Abstractions;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;
using CalbeVio.Views;
using CalbeVio.Views.Configuration;
using CalbeVio.Views.Popup;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CalbeVio.Helper.AppStates;
using FileResult = Xamarin.Essentials.FileResult;

namespace CalbeVio.ViewModels
{
    public partial class ConfigurePageViewModel : BindableObject
    {
        /// <summary>
        /// Opens the tapped fax address for editing. The command parameter must be an Entry whose
        /// BindingContext is the row.
        /// </summary>
        async void OnAddFaxBtnTapped(object obj)
        {
            try
            {
                // Only one row can be open at a time, so a tap while another row is being edited
                // does nothing.
                if (FaxLstEmails.Any(i => i.EditEntry))
                {
                    return;
                }

                var myEntry = obj as Entry;
                var myEmail = myEntry.BindingContext as FaxNotificationEmail;

                // The tapped row is opened before the loop below, so the loop finds it still
                // marked as editing and keeps it.
                myEmail.EditEntry = true;
                myEmail.EnableEditOption = true;
                // This page-wide flag stops FaxStatusUpdate from rebuilding the rows while an edit
                // is open.
                FaxEntryEditable = true;

                // The loop closes every row except the tapped one and hides their edit and delete
                // icons until this edit ends.
                var indexof = FaxLstEmails.IndexOf(myEmail);
                for (int i = 0; i < FaxLstEmails.Count; i++)
                {
                    if (FaxLstEmails[i].EditEntry && indexof == i)
                    {
                        FaxLstEmails[i].EditEntry = true;
                    }
                    else
                    {
                        FaxLstEmails[i].EditEntry = false;
                        FaxLstEmails[i].EnableEditOption = false;
                    }
                }

                // Focus brings up the keyboard on the row's Entry.
                myEntry.Focus();
                if (Device.RuntimePlatform == "Android")
                {
                    myEntry.CursorPosition = myEmail.Email.Length;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the user sees no message.
                Logger.Error(ex);
            }
        }

        #region Greeting players
        // The four greeting players of the configure pages (voicemail greeting, announcement, whisper and the caller
        // challenge prompt), each named by its voice name: "VoiceMail", "Announcement", "Whisper" or "Caller".
        // A greeting is fetched into VoiceDragDrop/{voice}_Voice.wav in the app's data folder and played from there.

        ISimpleAudioPlayer PlayerOf(string VoiceName)
        {
            // Every name other than the three listed, "VoiceMail" included, gets the voicemail
            // player. The other by-name helpers below fall back the same way.
            switch (VoiceName)
            {
                case "Announcement": return oURLPlayerAnnouncement;
                case "Whisper": return oURLPlayerWhisper;
                case "Caller": return oURLPlayerCaller;
                default: return oURLPlayerVoiceMail;
            }
        }

        /// <summary>
        /// For "Whisper" this gives AppDataDirectory/VoiceDragDrop/Whisper_Voice.wav, so each voice
        /// has exactly one file that the next fetch overwrites.
        /// </summary>
        static string VoiceFilePath(string VoiceName)
        {
            return Path.Combine(FileSystem.AppDataDirectory, "VoiceDragDrop", $"{VoiceName}_Voice.wav");
        }

        /// <summary>
        /// True means the play button shows play. It is true after a fetch, a stop, a pause, a
        /// reload and the end of playback.
        /// </summary>
        bool IsPausedOf(string VoiceName)
        {
            switch (VoiceName)
            {
                case "Announcement": return AnnouncementIsPaused;
                case "Whisper": return WhisperIsPaused;
                case "Caller": return CallerIsPaused;
                default: return IsPaused;
            }
        }

        /// <summary>
        /// These setters write bound properties, so callers run them on the main thread or marshal
        /// to it.
        /// </summary>
        void SetPaused(string VoiceName, bool paused)
        {
            switch (VoiceName)
            {
                case "Announcement": AnnouncementIsPaused = paused; break;
                case "Whisper": WhisperIsPaused = paused; break;
                case "Caller": CallerIsPaused = paused; break;
                default: IsPaused = paused; break;
            }
        }

        /// <summary>
        /// The position is in seconds, as the player's CurrentPosition and Seek use it. While a
        /// greeting plays, the position timer keeps it current.
        /// </summary>
        double PositionOf(string VoiceName)
        {
            switch (VoiceName)
            {
                case "Announcement": return AnnouncementCurrentPosition;
                case "Whisper": return WhisperCurrentPosition;
                case "Caller": return CallerCurrentPosition;
                default: return CurrentPosition;
            }
        }

        /// <summary>
        /// Writes the voice's position property. The timer, pause, stop and reload use it to move
        /// the slider.
        /// </summary>
        void SetPosition(string VoiceName, double position)
        {
            switch (VoiceName)
            {
                case "Announcement": AnnouncementCurrentPosition = position; break;
                case "Whisper": WhisperCurrentPosition = position; break;
                case "Caller": CallerCurrentPosition = position; break;
                default: CurrentPosition = position; break;
            }
        }

        /// <summary>
        /// Keeps both the raw seconds and a text for display.
        /// </summary>
        void SetDuration(string VoiceName, double seconds)
        {
            // For example, 75.4 seconds becomes TimeSpan 00:01:15.4, shown as "01:15". A duration
            // of 0 shows "00:00".
            string display = TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss");
            switch (VoiceName)
            {
                case "Announcement": AnnouncementDuration = seconds; AnnouncementDurationDisplay = display; break;
                case "Whisper": WhisperDuration = seconds; WhisperDurationDisplay = display; break;
                case "Caller": CallerDuration = seconds; CallerDurationDisplay = display; break;
                default: Duration = seconds; DurationDisplay = display; break;
            }
        }

        /// <summary>
        /// True while the user drags the voice's slider. During a drag the timer does not overwrite
        /// the position, and the end-of-playback check does not fire.
        /// </summary>
        bool IsDraggingOf(string VoiceName)
        {
            switch (VoiceName)
            {
                case "Announcement": return AnnouncementIsDragging;
                case "Whisper": return WhisperIsDragging;
                case "Caller": return CallerIsDragging;
                default: return IsDragging;
            }
        }

        /// <summary>
        /// Set true by DoDragStartedCommand and cleared by DoDragCompletedCommand after the seek.
        /// </summary>
        void SetDragging(string VoiceName, bool dragging)
        {
            switch (VoiceName)
            {
                case "Announcement": AnnouncementIsDragging = dragging; break;
                case "Whisper": WhisperIsDragging = dragging; break;
                case "Caller": CallerIsDragging = dragging; break;
                default: IsDragging = dragging; break;
            }
        }

        /// <summary>Whether playing was interrupted by a drag of the slider, to resume when the drag ends.</summary>
        bool TempPausedOf(string VoiceName)
        {
            switch (VoiceName)
            {
                case "Announcement": return tempAnnouncementIsPaused;
                case "Whisper": return tempWhisperIsPaused;
                case "Caller": return tempCallerIsPaused;
                default: return tempIsPaused;
            }
        }

        /// <summary>
        /// Set only by DoDragStartedCommand when it paused a playing greeting. Cleared when the
        /// drag ends.
        /// </summary>
        void SetTempPaused(string VoiceName, bool paused)
        {
            switch (VoiceName)
            {
                case "Announcement": tempAnnouncementIsPaused = paused; break;
                case "Whisper": tempWhisperIsPaused = paused; break;
                case "Caller": tempCallerIsPaused = paused; break;
                default: tempIsPaused = paused; break;
            }
        }

        /// <summary>Stops and drops the timer that follows the player's position.</summary>
        void StopPositionTimer(string VoiceName)
        {
            // Dispose stops further ticks. Setting the field to null makes a second stop, or the
            // stop at the start of StartPositionTimer, a no-op through the ?. call.
            switch (VoiceName)
            {
                case "Announcement": announcementtmrAudioPositionTimer?.Dispose(); announcementtmrAudioPositionTimer = null; break;
                case "Whisper": whispertmrAudioPositionTimer?.Dispose(); whispertmrAudioPositionTimer = null; break;
                case "Caller": callertmrAudioPositionTimer?.Dispose(); callertmrAudioPositionTimer = null; break;
                default: voiceMailtmrAudioPositionTimer?.Dispose(); voiceMailtmrAudioPositionTimer = null; break;
            }
        }

        /// <summary>Follows the playing greeting every AudioPosInterval ms; when it has played to its end, it stands
        /// ready at its start again.</summary>
        void StartPositionTimer(string VoiceName)
        {
            // Any earlier timer of the same voice is stopped first, so each voice has at most one
            // timer running.
            StopPositionTimer(VoiceName);
            // The callback runs on a thread-pool thread. It reads the player there and posts the
            // property changes to the main thread, where bound properties must be set.
            var timer = new System.Threading.Timer(_ =>
            {
                var player = PlayerOf(VoiceName);
                // A null player counts as not playing with position 0.
                bool playing = player != null && player.IsPlaying;
                double position = player?.CurrentPosition ?? 0;
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // While the greeting plays, the slider follows the player, except while
                        // the user holds the slider.
                        if (playing)
                        {
                            if (!IsDraggingOf(VoiceName))
                            {
                                SetPosition(VoiceName, position);
                            }
                        }
                        else if (!IsPausedOf(VoiceName) && !IsDraggingOf(VoiceName))
                        {
                            StopPositionTimer(VoiceName);
                            SetPaused(VoiceName, true);
                            // Stop makes the player ready to play from the start again.
                            player?.Stop();
                            SetPosition(VoiceName, 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }, null, AudioPosInterval, AudioPosInterval);
            // The timer is stored in the voice's own field so StopPositionTimer can dispose it
            // later.
            switch (VoiceName)
            {
                case "Announcement": announcementtmrAudioPositionTimer = timer; break;
                case "Whisper": whispertmrAudioPositionTimer = timer; break;
                case "Caller": callertmrAudioPositionTimer = timer; break;
                default: voiceMailtmrAudioPositionTimer = timer; break;
            }
        }

        /// <summary>
        /// Fetches the greeting at url into the player of VoiceName, ready to play from its start.
        /// </summary>
        public async Task FetchVM(string url, string VoiceName)
        {
            try
            {
                // An empty or null URL leaves the player and its state as they are.
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }
                Logger.Trace(url);
                // With no player, nothing is downloaded.
                var player = PlayerOf(VoiceName);
                if (player == null)
                {
                    return;
                }
                // The whole greeting is read into memory before it is written to disk.
                byte[] audio = await oHttpClient.GetByteArrayAsync(url);
                string path = VoiceFilePath(VoiceName);
                // CreateDirectory does nothing when the folder already exists, so this is safe on
                // every fetch.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // This overwrites the voice's earlier file, if any.
                File.WriteAllBytes(path, audio);
                // The URL is recorded even before Load succeeds. DoPlayPauseResume can then fetch
                // the greeting again after StopVM has deleted the file, and GreetingFileChanged
                // can skip a URL it already has.
                tempaudioURL[VoiceName] = url;
                // Load returns false when the player cannot open the file; the else branch then
                // shows a toast.
                if (player.Load(path))
                {
                    // Each fetch applies the app's sound volume setting to the player.
                    player.Volume = AppSettings.SoundsVolume;
                    // Posted to the main thread and not awaited, so the state change may happen
                    // after FetchVM has returned.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetPaused(VoiceName, true);
                        SetPosition(VoiceName, 0);
                        // Duration is read after a successful Load, from the player itself.
                        SetDuration(VoiceName, player.Duration);
                    });
                }
                else
                {
                    Utilities.ToastMessage(AppStrings.UnablePlayVoice);
                }
            }
            catch (Exception ex)
            {
                // A download or file write failure lands here and shows a different toast from a
                // load failure.
                Logger.Error(ex);
                Utilities.ToastMessage(AppStrings.UnableFetchVM);
            }
        }

        /// <summary>
        /// Stops the greeting of VoiceName and drops its fetched file, so the next FetchVM loads it anew.
        /// </summary>
        public async Task StopVM(string VoiceName)
        {
            try
            {
                // The timer is stopped first, so no tick can move the slider after the reset
                // below.
                StopPositionTimer(VoiceName);
                PlayerOf(VoiceName)?.Stop();
                // Awaited, so the state is reset before the file is deleted and before any FetchVM
                // a caller runs next.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    SetPaused(VoiceName, true);
                    SetPosition(VoiceName, 0);
                    // Duration 0 makes the display "00:00" until a new fetch sets the real length.
                    SetDuration(VoiceName, 0);
                });
                string path = VoiceFilePath(VoiceName);
                // Deleting the file makes the next play fetch again from tempaudioURL; File.Exists
                // avoids touching a file that was never fetched.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Pauses the greeting of VoiceName where it is.
        /// </summary>
        public async Task PauseVM(string VoiceName)
        {
            try
            {
                // The timer stops whether or not the greeting was playing.
                StopPositionTimer(VoiceName);
                var player = PlayerOf(VoiceName);
                // Only a playing greeting is paused; one that is not playing is just marked
                // paused.
                if (player != null && player.IsPlaying)
                {
                    player.Pause();
                }
                // Awaited on the main thread. Other greetings' pauses in DoPlayPauseResume thus
                // finish before the new one starts.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    SetPaused(VoiceName, true);
                    if (player != null)
                    {
                        // The player's own position is kept so the next play seeks back to it. For
                        // example, paused at 12.3 s, play resumes at 12.3 s.
                        SetPosition(VoiceName, player.CurrentPosition);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Puts the greeting of VoiceName back at its start, paused (the page that played it has gone).
        /// </summary>
        public void ReloadVM(string VoiceName)
        {
            try
            {
                // The timer stops first so no tick moves the slider after the reset.
                StopPositionTimer(VoiceName);
                var player = PlayerOf(VoiceName);
                // Unlike StopVM, the file is kept, so the next play needs no download.
                player?.Stop();
                // Seek(0) after Stop puts the player at the start even if Stop left it elsewhere.
                player?.Seek(0);
                // These setters run on the caller's thread, with no marshalling to the main
                // thread.
                SetPaused(VoiceName, true);
                SetPosition(VoiceName, 0);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The play/pause button of a greeting: plays it from where it stands (any other greeting playing is paused),
        /// or pauses it.
        /// </summary>
        public async Task DoPlayPauseResume(string VoiceName)
        {
            try
            {
                var player = PlayerOf(VoiceName);
                if (player == null)
                {
                    return;
                }
                // A paused greeting is played; a playing one goes to PauseVM in the else branch.
                if (IsPausedOf(VoiceName))
                {
                    // The file is missing after StopVM deleted it, or before any fetch. It is
                    // fetched again from the remembered URL; with no URL there is nothing to play.
                    if (!File.Exists(VoiceFilePath(VoiceName)))
                    {
                        if (string.IsNullOrEmpty(tempaudioURL[VoiceName]))
                        {
                            return;
                        }
                        // FetchVM resets position and paused state and posts that change to the
                        // main thread.
                        await FetchVM(tempaudioURL[VoiceName], VoiceName);
                    }
                    // Every other greeting that is playing is paused and awaited, so this button
                    // never leaves two greetings playing at once.
                    foreach (var other in AppConstants.VoiceType)
                    {
                        if (other != VoiceName && !IsPausedOf(other))
                        {
                            await PauseVM(other);
                        }
                    }
                    // The shared audio object is reset to the Playback category before each play.
                    App.Instance.oAudio.Reset(AppStates.AVAudioSessionCategory.Playback);
                    // The greeting resumes where its position stands. That is 0 after a fetch,
                    // stop, reload or end, or the pause point otherwise.
                    player.Seek(PositionOf(VoiceName));
                    player.Play();
                    // Paused is cleared before the timer starts. The timer resets only a greeting
                    // that is neither playing nor paused, so it acts only once the player stops by
                    // itself.
                    SetPaused(VoiceName, false);
                    StartPositionTimer(VoiceName);
                }
                else
                {
                    await PauseVM(VoiceName);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The slider of a greeting is being dragged: a playing greeting waits until the drag ends.
        /// </summary>
        public async Task DoDragStartedCommand(string VoiceName)
        {
            try
            {
                // Dragging is set first, so the position timer stops writing the position while
                // the user moves the slider.
                SetDragging(VoiceName, true);
                var player = PlayerOf(VoiceName);
                // Only a playing greeting is paused and marked to resume. A paused one stays
                // paused after the drag.
                if (player != null && player.IsPlaying)
                {
                    SetTempPaused(VoiceName, true);
                    // The timer keeps ticking during the drag. The dragging flag keeps it from
                    // treating this pause as the end of playback.
                    player.Pause();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // All the work is synchronous; awaiting a completed task returns at once.
            await Task.CompletedTask;
        }

        /// <summary>
        /// The drag of a greeting's slider ended: the greeting goes to the chosen place and plays on if it was playing.
        /// </summary>
        public async Task DoDragCompletedCommand(string VoiceName)
        {
            try
            {
                var player = PlayerOf(VoiceName);
                // The player jumps to the voice's stored position. For example, a slider left at
                // 30 s makes the greeting continue from 30 s.
                player?.Seek(PositionOf(VoiceName));
                // Dragging is cleared only after the seek, so the timer's next tick reads the new
                // place and not the old one.
                SetDragging(VoiceName, false);
                // Playback resumes only if the drag start paused it, and that mark is cleared so a
                // later drag starts fresh.
                if (TempPausedOf(VoiceName))
                {
                    SetTempPaused(VoiceName, false);
                    player?.Play();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            await Task.CompletedTask;
        }

        #endregion

        #region Voicemail page
        // The voicemail page (greeting by recording, upload or text, PIN, rings, transcription) and the greeting
        // uploads and info popups the other configure pages share.

        /// <summary>The knowledge-base article of each configure page's info icon.</summary>
        static readonly System.Collections.Generic.Dictionary<string, int> InfoArticles = new System.Collections.Generic.Dictionary<string, int>
        {
            { "VoiceMail", 88 }, { "BusinessHours", 89 }, { "FaxReceipt", 90 }, { "CallRecording", 91 }, { "CallForwarding", 92 }, { "CallNotification", 93 },
        };

        /// <summary>
        /// The info icon of a configure page (CommandParameter: the page): shows its article in a popup.
        /// </summary>
        async void InfoButtonTapped(object obj)
        {
            // IsTapped blocks a second tap while the article is loading. It is reset in the
            // finally block.
            if (IsTapped)
                return;
            try
            {
                // The network check runs before IsTapped is set. An early return here needs no
                // reset.
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                IsTapped = true;
                // A null parameter counts as "VoiceMail". A page name missing from InfoArticles
                // also falls back to the voicemail article.
                if (!InfoArticles.TryGetValue(obj?.ToString() ?? "VoiceMail", out int articleId))
                {
                    articleId = InfoArticles["VoiceMail"];
                }
                // The loading dialog covers the request and is hidden before either result is
                // shown.
                Utilities.ShowUserDialog(AppStrings.Loading);
                var oConfigurationInfo = await App.Instance.BravetoAPI.ConfigurationInfoDetails(articleId);
                Utilities.HideUserDialog();
                // A null result means the article could not be loaded, and the user is asked to
                // try again.
                if (oConfigurationInfo != null)
                {
                    await Navigation.PushPopupAsync(new ConfigurationInfoPopup(oConfigurationInfo));
                }
                else
                {
                    Utilities.ToastMessage(AppStrings.TryAgainMessage);
                }
            }
            catch (Exception ex)
            {
                // The dialog is hidden here too, because the request can throw while it is
                // showing.
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
            finally
            {
                IsTapped = false;
            }
        }

        /// <summary>
        /// Uploads a greeting file for VoiceName (FileType as AppStates.FileType): the voicemail greeting just
        /// recorded, else a file the user picks.
        /// </summary>
        public async Task UploadButtonTapped(string VoiceName, int FileType)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // Nothing is uploaded while the recorder is running.
                if (IsRecording)
                {
                    Utilities.ToastMessage(AppStrings.RecordingProgress);
                    return;
                }
                string filePath;
                // For the voicemail greeting, a finished recording still on disk is uploaded with
                // no picker. Every other case asks the user for a file.
                if (VoiceName == "VoiceMail" && IsRecorded && File.Exists(recorderPath))
                {
                    filePath = recorderPath;
                }
                else
                {
                    // The pick result is kept in a field; a cancelled pick returns null and ends
                    // the upload quietly.
                    pickResult = await PickGreetingFile();
                    if (pickResult == null)
                    {
                        return;
                    }
                    filePath = pickResult.FullPath;
                }
                // The file's name, such as "greeting.wav", is sent as the name of the multipart
                // "file" field.
                uploadingFileName = Path.GetFileName(filePath);

                Utilities.ShowUserDialog(AppStrings.GreetUpload);
                VoiceMailResponse oResponse = null;
                // The stream stays in the fileStream field during the upload. The using block
                // disposes it, and the field is cleared right after.
                using (fileStream = File.OpenRead(filePath))
                {
                    var content = new MultipartFormDataContent();
                    content.Add(new StreamContent(fileStream), "file", uploadingFileName);
                    // The upload goes to the number's 10-digit form, with FileType telling which
                    // greeting it is.
                    var oUpload = await App.Instance.BravetoAPI.UploadMMS(oAllConfigureDetails.format10Digit, content, FileType);
                    if (oUpload != null)
                    {
                        // The upload result is copied into a VoiceMailResponse so GreetingUploaded
                        // handles every voice the same way.
                        oResponse = new VoiceMailResponse { id = oUpload.id, fileName = oUpload.fileName, name = oUpload.name };
                    }
                }
                fileStream = null;
                Utilities.HideUserDialog();
                // A null upload result shows an alert, and the page keeps its current greeting.
                if (oResponse == null)
                {
                    await App.Instance.MainPage.DisplayAlert(AppStrings.UploadFailed, AppStrings.GreetUploadFailed, AppConstants.AlertOkTxt);
                    return;
                }

                // Shows the new greeting and loads it into the voice's player before the page
                // details are refreshed.
                await GreetingUploaded(VoiceName, oResponse);
                // After a voicemail upload the recorder view closes.
                if (VoiceName == "VoiceMail" && IsRecorderView)
                {
                    await DisableRecorder();
                }
                // The number's details are fetched again; if that fails, the old details stay.
                var oConfigureDetails = await App.Instance.BravetoAPI.GetConfigureDetails(oAllConfigureDetails.format10Digit);
                if (oConfigureDetails != null)
                {
                    oAllConfigureDetails = oConfigureDetails;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Utilities.HideUserDialog();
                Utilities.ToastMessage(AppStrings.GreetUploadFailed);
            }
        }

        /// <summary>
        /// The file to upload as a greeting, or null when none is picked.
        /// </summary>
        Task<FileResult> PickGreetingFile()
        {
            // No file types are passed, so any file can be picked. Xamarin.Essentials returns null
            // when the user cancels.
            return FilePicker.PickAsync();
        }

        /// <summary>
        /// A new greeting of VoiceName is on the server: shows it and loads it into its player.
        /// </summary>
        async Task GreetingUploaded(string VoiceName, VoiceMailResponse oResponse)
        {
            // An empty file name means the server has no greeting for this voice.
            bool exists = !string.IsNullOrEmpty(oResponse.fileName);
            // A bare name becomes a full URL. For example, "greet.wav" for account "123" becomes
            // URL_API_File_Root + "123/greet.wav". A name that already contains "://" is left as
            // it is.
            if (exists && !oResponse.fileName.Contains("://"))
            {
                // An upload answers with the file's name; the file is served under the account on the file root.
                oResponse.fileName = URL_API_File_Root + App.Instance.BravetoAPI.oUser?.accountNo + "/" + oResponse.fileName;
            }
            switch (VoiceName)
            {
                // The announcement case sets IsVoiceMailExist, the same flag CheckVoiceMails uses
                // for the announcement.
                case "Announcement":
                    announcementAudioResponse = oResponse;
                    IsVoiceMailExist = exists;
                    if (exists) AnnouncementVoiceMailText = oResponse.name;
                    break;
                case "Whisper":
                    whisperAudioResponse = oResponse;
                    WhisperVoiceExist = exists;
                    if (exists) WhisperVoiceMailText = oResponse.name;
                    break;
                case "Caller":
                    callerAudioResponse = oResponse;
                    CallerVoiceExist = exists;
                    if (exists)
                    {
                        CallerVoiceMailText = oResponse.name;
                        // A newly uploaded caller prompt can be deleted at once.
                        CallerDeleteDisabled = false;
                    }
                    break;
                default:
                    voiceMailResponse = oResponse;
                    IsFromVoiceMailExist = exists;
                    if (exists) VoiceMailText = oResponse.name;
                    break;
            }
            // StopVM deletes the old file first, so FetchVM downloads the new greeting even when
            // its URL has not changed.
            await StopVM(VoiceName);
            await FetchVM(oResponse.fileName, VoiceName);
        }

        /// <summary>
        /// The keyboard icon of a greeting: the popup where its text is typed for text-to-speech.
        /// </summary>
        public async Task KeyboardButtonTapped(string VoiceName)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // The popup is told which greeting its text is for.
                await Navigation.PushPopupAsync(new GreetingPopup(VoiceName));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The delete icon of the voicemail greeting.
        /// </summary>
        async void DeleteTapped(object obj)
        {
            // The voicemail delete icon does nothing when there is no voicemail greeting.
            if (IsFromVoiceMailExist)
            {
                await DeleteTapped("VoiceMail");
            }
        }

        /// <summary>
        /// The delete icon of a greeting: asks in a popup, which deletes it on the server.
        /// </summary>
        public async Task DeleteTapped(string VoiceName)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                VoiceMailResponse oResponse;
                // Picks the server record of the chosen greeting. Any name other than the three
                // gets the voicemail record.
                switch (VoiceName)
                {
                    case "Announcement": oResponse = announcementAudioResponse; break;
                    case "Whisper": oResponse = whisperAudioResponse; break;
                    case "Caller": oResponse = callerAudioResponse; break;
                    default: oResponse = voiceMailResponse; break;
                }
                // The popup receives the number's details, the greeting's record and its voice
                // name, and does the deletion itself.
                await Navigation.PushPopupAsync(new DeleteBlockCallerPage(oAllConfigureDetails, oResponse, VoiceName));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The choices of rings before voicemail.
        /// </summary>
        public void RingCountInit()
        {
            try
            {
                // Nine choices, 1 to 9 rings, none marked; RingCountStatus marks the stored one
                // afterwards.
                LstVoiceMailRing = new ObservableCollection<VoiceMailRing>(Enumerable.Range(1, 9).Select(i => new VoiceMailRing { RingCount = i, BoolImage = false }));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Marks the number's rings before voicemail.
        /// </summary>
        public void RingCountStatus(int ringsBeforeVoicemail)
        {
            try
            {
                foreach (var oRing in LstVoiceMailRing)
                {
                    // Exactly the matching ring count is marked. A value outside 1 to 9 leaves all
                    // nine unmarked.
                    oRing.BoolImage = oRing.RingCount == ringsBeforeVoicemail;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// A ring count was tapped. BravetoAPI has no call that stores rings before voicemail yet, so the choice
        /// stays on this page.
        /// </summary>
        void RingCountTapped(object obj)
        {
            try
            {
                // Tapping the count that is already marked changes nothing.
                if (obj is VoiceMailRing oRing && !oRing.BoolImage)
                {
                    // The count is written into the number's details and then marked on the page.
                    oAllConfigureDetails.ringsBeforeVoicemail = oRing.RingCount;
                    RingCountStatus(oRing.RingCount);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The Save/Clear button of the voicemail PIN. BravetoAPI has no call that stores the PIN yet, so it is kept
        /// on this page.
        /// </summary>
        void SavePinTapped(object obj)
        {
            try
            {
                // The button text decides the action. "Clear" saves an empty PIN; otherwise the
                // typed PIN is saved, and null counts as empty.
                string pin = StrSaveDelete == "Clear" ? "" : (VoiceMailPin ?? "");
                // An empty PIN is accepted. Otherwise it must be exactly four digits, so "123" and
                // "12a4" are rejected with a toast.
                if (pin.Length != 0 && (pin.Length != 4 || !pin.All(char.IsDigit)))
                {
                    Utilities.ToastMessage(AppStrings.ValidPIN);
                    return;
                }
                // The page, the stored copy and the number's details all get the same PIN.
                VoiceMailPin = storedPin = oAllConfigureDetails.pin = pin;
                // After a four-digit save the button offers "Clear"; after clearing it offers
                // "Save".
                StrSaveDelete = pin.Length == 4 ? "Clear" : "Save";
                SaveEnabled = pin.Length == 4;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Opens the recorder of the voicemail greeting.
        /// </summary>
        void RecordTapped(object obj)
        {
            try
            {
                // The recorder opens only when voicemail is enabled and it is not already open.
                if (!IsVoiceMailEnabled || IsRecorderView)
                {
                    return;
                }
                // A fresh recorder shows neither a recording in progress nor a finished one.
                IsRecorded = IsRecording = false;
                RecDurationDisplay = "00 : 00";
                IsRecorderView = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Starts recording the voicemail greeting, or stops the recording (which can then be uploaded).
        /// </summary>
        async void StartStopRecordingTapped(object obj)
        {
            try
            {
                if (!IsRecording)
                {
                    // iOS records through oAudioRecorder; other platforms use recorder.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        oAudioRecorder.RecordAudio();
                    }
                    else
                    {
                        await recorder.StartRecording();
                    }
                    // The clock restarts at 00 : 00 for every new recording, and any earlier
                    // recording no longer counts as finished.
                    seconds = minutes = 0;
                    RecDurationDisplay = "00 : 00";
                    IsRecorded = false;
                    // isTimerRunning lets the tick callback stop counting as soon as recording
                    // stops, even if a tick is already queued.
                    IsRecording = isTimerRunning = true;
                    // Any earlier clock timer is disposed so only one counts.
                    recTimer?.Dispose();
                    // Ticks once a second on a thread-pool thread, starting one second after
                    // recording begins.
                    recTimer = new System.Threading.Timer(_ =>
                    {
                        if (!isTimerRunning)
                        {
                            return;
                        }
                        seconds++;
                        // Seconds roll over into minutes. After 59 comes 0 with one more minute,
                        // so the clock shows "01 : 00".
                        if (seconds == 60)
                        {
                            minutes++;
                            seconds = 0;
                        }
                        tempSeconds = seconds.ToString("00");
                        tempMinutes = minutes.ToString("00");
                        // The display text is bound, so it is set on the main thread.
                        Device.BeginInvokeOnMainThread(() => RecDurationDisplay = tempMinutes + " : " + tempSeconds);
                    }, null, 1000, 1000);
                }
                else
                {
                    // Clearing isTimerRunning first makes any tick still queued return without
                    // counting.
                    IsRecording = isTimerRunning = false;
                    recTimer?.Dispose();
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        await oAudioRecorder.StopRecordedAudio();
                        // The recorded file's path is read only after the recording has stopped.
                        recorderPath = oAudioRecorder.RecordedFilePath();
                    }
                    else
                    {
                        await recorder.StopRecording();
                        recorderPath = recorder.GetAudioFilePath();
                    }
                    // A recording counts as finished only if its file exists. UploadButtonTapped
                    // then uploads it without the picker.
                    IsRecorded = File.Exists(recorderPath);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Leaves the recorder (asking first when a recording would be lost).
        /// </summary>
        async void RecordingBackTapped(object obj)
        {
            try
            {
                // A finished recording that was not uploaded, or a recording still running, needs
                // a "Yes" before the recorder closes. "No" keeps it open.
                if (IsRecorded && !await App.Instance.MainPage.DisplayAlert(AppConstants.RecordingNotUploaded, AppConstants.RecordingExit, "Yes", "No"))
                {
                    return;
                }
                if (IsRecording && !await App.Instance.MainPage.DisplayAlert(AppConstants.RecordingInProgress, AppConstants.RecordingExit, "Yes", "No"))
                {
                    return;
                }
                await DisableRecorder();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Switches the transcription of voicemails on or off.
        /// </summary>
        public async void TransriptionStatus(bool Active)
        {
            try
            {
                // With no network the request is not sent. Raising the change for the unchanged
                // CheckVoiceTranscribe makes bound controls read the stored value again.
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    OnPropertyChanged(nameof(CheckVoiceTranscribe));
                    return;
                }
                // The dialog text is built from two strings, such as the enabling text followed by
                // the transcription text.
                Utilities.ShowUserDialog((Active ? AppStrings.Enabling : AppStrings.Disabling) + AppStrings.Transcription);
                if (await App.Instance.BravetoAPI.VoiceTranscribe(oAllConfigureDetails.format10Digit, Active))
                {
                    // Only a successful request changes the page value and the number's details.
                    CheckVoiceTranscribe = oAllConfigureDetails.transcribeVoicemail = Active;
                }
                else
                {
                    Utilities.ToastMessage(AppStrings.TryAgainMessage);
                }
                // Raised on both outcomes, so a refused request puts the switch back to the stored
                // value.
                OnPropertyChanged(nameof(CheckVoiceTranscribe));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // The dialog is hidden on every path, including the early network return where
                // none was shown.
                Utilities.HideUserDialog();
            }
        }

        /// <summary>
        /// Colours of the warning frame of a page ("VoiceMail" or "CallForwarding"): "High" for calls that never reach
        /// it, "Medium" for a setting elsewhere that changes it.
        /// </summary>
        public void FrameStyle(string Level, string PageName)
        {
            try
            {
                // Any level other than "High" gets the medium colours.
                Color border = Level == "High" ? Color.FromHex("#D0021B") : Color.FromHex("#BF9500");
                Color background = Level == "High" ? Color.FromHex("#FDECEA") : Color.FromHex("#FFF8E1");
                // Any page name other than "VoiceMail" colours the call forwarding frame.
                if (PageName == "VoiceMail")
                {
                    FrameBorderColor = border;
                    FrameBackgroundColor = background;
                    // The warning text uses the border colour.
                    WarningTextColor = border;
                }
                else
                {
                    CallForwardingFrameBorderColor = border;
                    CallForwardingFrameBackgroundColor = background;
                    CallForwardingWarningTextColor = border;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// A section of the voicemail page opened ("Greeting" or "Other Settings"): the other one closes.
        /// </summary>
        public void VoiceMailAccordionStateChange(string Title)
        {
            try
            {
                // Any title other than "Greeting" closes the greeting section.
                if (Title == "Greeting")
                {
                    IsOtherSettingsViewOpen = false;
                }
                else
                {
                    IsRecordViewOpen = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Call notification, fax receipt and call recording pages
        // The call notification page (e-mails for voicemails and calls), the fax receipt page and the call recording page.
        // The e-mail lists of both pages work alike: one address is edited at a time, in its row.

        const string NotificationPage = "Call Notification";
        /// <summary>
        /// These two names select the list in every shared e-mail helper. Any other name counts as
        /// the notification page.
        /// </summary>
        const string FaxPage = "Fax Receipt";

        static List<string> SplitEmails(string emails)
        {
            return (emails ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim()).Where(e => e.Length > 0).ToList();
        }

        /// <summary>
        /// Each row starts closed, with its edit and delete icons shown.
        /// </summary>
        static ObservableCollection<FaxNotificationEmail> EmailRows(List<string> emails)
        {
            return new ObservableCollection<FaxNotificationEmail>(emails.Select(e => new FaxNotificationEmail { Email = e, EditEntry = false, EnableEditOption = true }));
        }

        /// <summary>The row of an e-mail: the commands pass its Entry (edit, save, cancel) or the row itself (delete).</summary>
        static FaxNotificationEmail EmailRowOf(object obj)
        {
            // An Entry's BindingContext is tried first, then the object itself. Anything else
            // gives null, and the callers then do nothing.
            return (obj as Entry)?.BindingContext as FaxNotificationEmail ?? obj as FaxNotificationEmail;
        }

        /// <summary>
        /// Height of the e-mail list of a page ("Call Notification" or "Fax Receipt"): a row for each address, up to
        /// as many as the screen shows (the list scrolls beyond).
        /// </summary>
        public void GetListHeight(string PageName)
        {
            try
            {
                // Each page multiplies its visible row count by its own row height and converts it
                // with App.PercentageWithScreen.
                if (PageName == FaxPage)
                {
                    // For example, five addresses with faxLstCount 3 give 3 × faxTempHeight. An
                    // empty list gives height 0.
                    faxHeight = Math.Min(FaxLstEmails.Count, faxLstCount) * faxTempHeight;
                    FaxEmailListHeight = new GridLength(App.PercentageWithScreen(faxHeight));
                }
                else
                {
                    // Same as the fax list, with displayMaxItemCount and notificationTempHeight.
                    height = Math.Min(LstEmails.Count, displayMaxItemCount) * notificationTempHeight;
                    EmailListHeight = new GridLength(App.PercentageWithScreen(height));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #region Call notification

        /// <summary>
        /// Shows the number's notification settings and addresses (an address being edited is left as it is).
        /// </summary>
        public void CallNotificationStatusUpdate(BravetoAPI.ConfigureDetails configureDetails)
        {
            try
            {
                EmailVM = configureDetails.emailVM;
                MissedCallEmail = configureDetails.missedCallNotification;
                AllCallEmail = configureDetails.allCallNotification;
                // The switches are always updated. While an address is being edited, the rows are
                // left alone so the open edit is not lost.
                if (!EntryEditable)
                {
                    // The saved list and the rows are rebuilt together. Row i then matches
                    // Emails[i], which CancelEmail and SaveEmail rely on.
                    Emails = SplitEmails(configureDetails.forwardingEmail);
                    LstEmails = EmailRows(Emails);
                    GetListHeight(NotificationPage);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// A notification switch (CommandParameter "EmailVM", "MissedCall" or "AllCall"). BravetoAPI has no call
        /// that stores these switches yet, so they are kept on this page.
        /// </summary>
        void SendEmailNotificaition(object obj)
        {
            try
            {
                // An unknown or null parameter changes nothing.
                switch (obj?.ToString())
                {
                    case "EmailVM":
                        // The switch flips, and the number's details get the same value.
                        EmailVM = oAllConfigureDetails.emailVM = !EmailVM;
                        break;
                    case "MissedCall":
                        MissedCallEmail = oAllConfigureDetails.missedCallNotification = !MissedCallEmail;
                        break;
                    case "AllCall":
                        AllCallEmail = oAllConfigureDetails.allCallNotification = !AllCallEmail;
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The notification page's row commands pass its list and page name to the shared helpers
        /// below; the fax commands do the same with FaxPage.
        /// </summary>
        void EditEmailTapped(object obj)
        {
            EditEmail(obj, LstEmails, NotificationPage);
        }

        async void SaveEmailTapped(object obj)
        {
            await SaveEmail(obj, NotificationPage);
        }

        void CancelEmailTapped(object obj)
        {
            CancelEmail(obj, NotificationPage);
        }

        void AddEmailTapped(object obj)
        {
            AddEmail(NotificationPage);
        }

        async void DeleteEmailTapped(object obj)
        {
            await DeleteEmail(obj, NotificationPage);
        }

        /// <summary>
        /// After an address was deleted (the popup has removed its row): the saved list follows the rows.
        /// </summary>
        public async Task RefreshEmailList(string NotificationEmails, string Action)
        {
            try
            {
                // The saved list is rebuilt from the rows left, so indexes match the rows again
                // for later edits.
                Emails = LstEmails.Select(e => e.Email).ToList();
                oAllConfigureDetails.forwardingEmail = string.Join(",", Emails);
                foreach (var oEmail in LstEmails)
                {
                    // With no row open, every row shows its icons again.
                    oEmail.EnableEditOption = true;
                }
                // Ends editing so CallNotificationStatusUpdate may rebuild the rows again.
                EntryEditable = false;
                GetListHeight(NotificationPage);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            await Task.CompletedTask;
        }

        #endregion

        #region Fax receipt

        /// <summary>
        /// Shows the number's fax settings and addresses (an address being edited is left as it is).
        /// </summary>
        public void FaxStatusUpdate(BravetoAPI.ConfigureDetails configureDetails)
        {
            try
            {
                // Only faxStatus 1 counts as enabled; any other value shows fax receipt as off.
                IsFaxEnabled = configureDetails.faxStatus == 1;
                EnableFaxSwitchFrame = !IsFaxEnabled;
                CheckFaxEmail = configureDetails.faxNotify;
                // As with the notification page, rows are rebuilt only while no fax address is
                // being edited.
                if (!FaxEntryEditable)
                {
                    FaxEmails = SplitEmails(configureDetails.faxEmailAddress);
                    FaxLstEmails = EmailRows(FaxEmails);
                    GetListHeight(FaxPage);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The fax receipt switch. BravetoAPI has no call that switches fax receipt yet, so it is kept on this page.
        /// </summary>
        void FaxCheckboxTapped(object obj)
        {
            try
            {
                // The page flag, the frame flag and the stored faxStatus (1 or 0) change together.
                IsFaxEnabled = !IsFaxEnabled;
                EnableFaxSwitchFrame = !IsFaxEnabled;
                oAllConfigureDetails.faxStatus = IsFaxEnabled ? 1 : 0;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Whether received faxes are e-mailed (CommandParameter "True" or "False"). BravetoAPI has no call that
        /// stores it yet, so it is kept on this page.
        /// </summary>
        void FaxNotifyStatus(object obj)
        {
            try
            {
                // A parameter that is not "True" or "False" is ignored, and case does not matter.
                if (bool.TryParse(obj?.ToString(), out bool notify))
                {
                    CheckFaxEmail = oAllConfigureDetails.faxNotify = notify;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The fax page's row commands call the shared helpers with FaxPage.
        /// </summary>
        void FaxAddEmailTapped(object obj)
        {
            AddEmail(FaxPage);
        }

        void FaxCancelEmailTapped(object obj)
        {
            CancelEmail(obj, FaxPage);
        }

        async void FaxDeleteEmailTapped(object obj)
        {
            await DeleteEmail(obj, FaxPage);
        }

        async void FaxSaveEmailTapped(object obj)
        {
            await SaveEmail(obj, FaxPage);
        }

        /// <summary>
        /// After a fax address was deleted (the popup has removed its row): the saved list follows the rows.
        /// </summary>
        public async Task RefreshFaxEmailList(string NotificationEmails, string Action)
        {
            try
            {
                // The saved fax list is rebuilt from the rows left, as RefreshEmailList does for
                // notifications.
                FaxEmails = FaxLstEmails.Select(e => e.Email).ToList();
                oAllConfigureDetails.faxEmailAddress = string.Join(",", FaxEmails);
                foreach (var oEmail in FaxLstEmails)
                {
                    oEmail.EnableEditOption = true;
                }
                // Ends editing so FaxStatusUpdate may rebuild the rows again.
                FaxEntryEditable = false;
                GetListHeight(FaxPage);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            await Task.CompletedTask;
        }

        #endregion

        #region The e-mail lists

        /// <summary>
        /// Picks the rows, saved list or editing flag of a page. Any name other than FaxPage
        /// selects the notification page.
        /// </summary>
        ObservableCollection<FaxNotificationEmail> EmailRowsOf(string PageName) => PageName == FaxPage ? FaxLstEmails : LstEmails;

        List<string> SavedEmailsOf(string PageName) => PageName == FaxPage ? FaxEmails : Emails;

        bool IsEmailEditing(string PageName) => PageName == FaxPage ? FaxEntryEditable : EntryEditable;

        void SetEmailEditing(string PageName, bool editing)
        {
            if (PageName == FaxPage)
                FaxEntryEditable = editing;
            else
                EntryEditable = editing;
        }

        /// <summary>Opens one row for editing; the others lose their edit and delete icons meanwhile.</summary>
        void EditEmail(object obj, ObservableCollection<FaxNotificationEmail> lstEmails, string PageName)
        {
            try
            {
                // Nothing opens while a row is already being edited.
                if (lstEmails.Any(i => i.EditEntry))
                {
                    return;
                }
                var myEmail = EmailRowOf(obj);
                if (myEmail == null)
                {
                    return;
                }
                // The chosen row opens; every other row closes and hides its icons until the edit
                // ends.
                foreach (var oEmail in lstEmails)
                {
                    oEmail.EditEntry = oEmail == myEmail;
                    oEmail.EnableEditOption = oEmail == myEmail;
                }
                // Setting the page's editing flag blocks Add and Delete and keeps status updates
                // from rebuilding the rows.
                SetEmailEditing(PageName, true);
                // Only an Entry can take focus; a row passed directly is just opened.
                if (obj is Entry myEntry)
                {
                    myEntry.Focus();
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // On Android the cursor moves to the end of the address; a null address
                        // puts it at 0.
                        myEntry.CursorPosition = myEmail.Email?.Length ?? 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>A new, empty row at the end, open for editing.</summary>
        void AddEmail(string PageName)
        {
            try
            {
                // Only one new or edited row can be open per page.
                if (IsEmailEditing(PageName))
                {
                    return;
                }
                var lstEmails = EmailRowsOf(PageName);
                // Every existing row hides its icons while the new row is open.
                foreach (var oEmail in lstEmails)
                {
                    oEmail.EnableEditOption = false;
                }
                // The new row's index equals the saved list's count. CancelEmail and SaveEmail use
                // that to tell a new row from an existing one.
                lstEmails.Add(new FaxNotificationEmail { Email = "", EditEntry = true, EnableEditOption = true });
                SetEmailEditing(PageName, true);
                // The list height is recomputed, so the new row shows if there is room.
                GetListHeight(PageName);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>Closes the row being edited: a new row goes, an edited one gets its saved address back.</summary>
        void CancelEmail(object obj, string PageName)
        {
            try
            {
                var lstEmails = EmailRowsOf(PageName);
                var saved = SavedEmailsOf(PageName);
                var myEmail = EmailRowOf(obj);
                // A row that is not in the list gives -1, and neither branch below runs.
                int index = myEmail == null ? -1 : lstEmails.IndexOf(myEmail);
                // An index past the saved addresses means a new row, which is removed. For
                // example, with two saved addresses, the row at index 2 goes.
                if (index >= saved.Count)
                {
                    lstEmails.RemoveAt(index);
                }
                else if (index >= 0)
                {
                    // An existing row gets its saved address back and closes.
                    myEmail.Email = saved[index];
                    myEmail.EditEntry = false;
                }
                // All rows show their icons again, and the page leaves editing mode.
                foreach (var oEmail in lstEmails)
                {
                    oEmail.EnableEditOption = true;
                }
                SetEmailEditing(PageName, false);
                GetListHeight(PageName);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>Saves the address of the row being edited (a new one is added) with the others on the server.</summary>
        async Task SaveEmail(object obj, string PageName)
        {
            try
            {
                // With no network the row stays open with what was typed.
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                var lstEmails = EmailRowsOf(PageName);
                var saved = SavedEmailsOf(PageName);
                var myEmail = EmailRowOf(obj);
                int index = myEmail == null ? -1 : lstEmails.IndexOf(myEmail);
                if (index < 0)
                {
                    return;
                }
                // The address is trimmed before it is checked and saved.
                string email = myEmail.Email?.Trim() ?? "";
                if (email.Length == 0)
                {
                    Utilities.ToastMessage(AppStrings.EmailEmpty);
                    return;
                }
                if (!Utilities.isValidEmail(email))
                {
                    Utilities.ToastMessage(AppStrings.ValidEmail);
                    return;
                }
                if (saved.Where((e, i) => i != index).Any(e => string.Equals(e, email, StringComparison.OrdinalIgnoreCase)))
                {
                    Utilities.ToastMessage(AppStrings.EmailAlreadyExists);
                    return;
                }
                // A copy is changed, so the saved list stays as it was until the server accepts.
                var newEmails = new List<string>(saved);
                // An existing row replaces its own entry; a new row, whose index equals the count,
                // is appended.
                if (index < newEmails.Count)
                {
                    newEmails[index] = email;
                }
                else
                {
                    newEmails.Add(email);
                }
                // The whole list is sent comma-joined, not just the changed address.
                string joined = string.Join(",", newEmails);

                // The dialog says updating for an existing address and uses the new-address text
                // for a new one.
                Utilities.ShowUserDialog(index < saved.Count ? AppStrings.Updating : AppStrings.NewEmailAddress);
                bool saveOk = PageName == FaxPage
                    ? await App.Instance.BravetoAPI.EditDeleteFaxEmail(oAllConfigureDetails.format10Digit, joined)
                    : await App.Instance.BravetoAPI.EditDeleteNotificationEmail(oAllConfigureDetails.format10Digit, joined);
                Utilities.HideUserDialog();
                // On failure the row stays open with the typed text, so the user can retry or
                // cancel.
                if (!saveOk)
                {
                    Utilities.ToastMessage(AppStrings.TryAgainMessage);
                    return;
                }
                // The saved list and the number's details take the new list only after the server
                // accepted it.
                if (PageName == FaxPage)
                {
                    FaxEmails = newEmails;
                    oAllConfigureDetails.faxEmailAddress = joined;
                }
                else
                {
                    Emails = newEmails;
                    oAllConfigureDetails.forwardingEmail = joined;
                }
                // The row shows the trimmed address and closes.
                myEmail.Email = email;
                myEmail.EditEntry = false;
                foreach (var oEmail in lstEmails)
                {
                    oEmail.EnableEditOption = true;
                }
                SetEmailEditing(PageName, false);
                GetListHeight(PageName);
            }
            catch (Exception ex)
            {
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Asks in a popup before deleting an address; the popup saves the remaining addresses and removes the row.
        /// </summary>
        async Task DeleteEmail(object obj, string PageName)
        {
            try
            {
                // No deletion while a row is being edited.
                if (IsEmailEditing(PageName))
                {
                    return;
                }
                var lstEmails = EmailRowsOf(PageName);
                var myEmail = EmailRowOf(obj);
                // A row that is not in the list gives -1, and nothing happens.
                int index = myEmail == null ? -1 : lstEmails.IndexOf(myEmail);
                if (index < 0)
                {
                    return;
                }
                // The popup saves these as the remaining addresses, or none when the last one goes.
                string remaining = lstEmails.Count > 1
                    ? string.Join(",", lstEmails.Where((e, i) => i != index).Select(e => e.Email))
                    : myEmail.Email;
                // The popup receives the rows, the remaining addresses, the row's index and the
                // page. For example, deleting index 1 of a, b, c passes "a,c".
                await Navigation.PushPopupAsync(new DeleteBlockCallerPage(oAllConfigureDetails, lstEmails, remaining, index, PageName));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Call recording

        /// <summary>
        /// The call recording switch: off at once; on at once when its terms were accepted before, else its terms
        /// show first (Accept or Decline).
        /// </summary>
        async void CallRecordingCheckboxTapped(object obj)
        {
            try
            {
                // A tap on an enabled switch turns recording off at once.
                if (IsCallRecordingEnabled)
                {
                    await SetCallRecording(false);
                }
                else if (oAllConfigureDetails.callRecordingTCSAccepted)
                {
                    await SetCallRecording(true);
                }
                else
                {
                    // Hides the switch frame and shows the terms, which AcceptTapped or
                    // DeclineTapped answer.
                    EnableSwitchFrame = false;
                    DescriptionEnabled = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        async void AcceptTapped(object obj)
        {
            try
            {
                // The terms count as accepted only if the server turned recording on.
                if (await SetCallRecording(true))
                {
                    TcsAccepted = oAllConfigureDetails.callRecordingTCSAccepted = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Declining sends nothing to the server; the terms close and the switch shows off.
        /// </summary>
        void DeclineTapped(object obj)
        {
            try
            {
                DescriptionEnabled = false;
                EnableSwitchFrame = true;
                IsCallRecordingEnabled = false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        async Task<bool> SetCallRecording(bool Enable)
        {
            // Returns true only when the server accepted. No network, a refusal or an exception
            // all give false.
            bool ret = false;
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return ret;
                }
                Utilities.ShowUserDialog(Enable ? AppStrings.CallRecordingActivate : AppStrings.CallRecordingDeActivate);
                // The request sends "1" to enable and "0" to disable.
                ret = await App.Instance.BravetoAPI.CallRecordingStatus(oAllConfigureDetails.format10Digit, Enable ? "1" : "0");
                Utilities.HideUserDialog();
                if (ret)
                {
                    // On success the stored status (1 or 0), the switch and the terms frame follow
                    // the request.
                    oAllConfigureDetails.callRecordingStatus = Enable ? 1 : 0;
                    IsCallRecordingEnabled = Enable;
                    EnableSwitchFrame = !Enable;
                    DescriptionEnabled = false;
                }
                else
                {
                    Utilities.ToastMessage(AppStrings.TryAgainMessage);
                }
            }
            catch (Exception ex)
            {
                // The dialog is hidden here too, since the request can throw while it is showing.
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Whether the system message about recording is played. BravetoAPI has no call that stores it yet, so it is
        /// kept on this page.
        /// </summary>
        public void PlayedSystemStatus(bool Status)
        {
            // The page value and the number's details change together.
            CheckPlayerSystem = oAllConfigureDetails.suppressCallRecordingWarning = Status;
        }

        /// <summary>
        /// Whether recordings are e-mailed. BravetoAPI has no call that stores it yet, so it is kept on this page.
        /// </summary>
        public void SendEmailStatus(bool Status)
        {
            // The page value and the number's details change together.
            CheckSendEmail = oAllConfigureDetails.emailCallRecording = Status;
        }

        #endregion

        #endregion

        #region Business hours page
        // The business hours page: the schedule's switch, its days and its opening and closing times. A change of days
        // or times is saved two seconds after the last one (stoppableTimer), so holding a time button saves once.

        static readonly string[] WeekDayInits = { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };
        /// <summary>
        /// Lower-case, to match the lower-cased DayInit values compared against it.
        /// </summary>
        static readonly string[] WeekEndDays = { "sat", "sun" };

        /// <summary>
        /// The seven days, Monday to Friday chosen (the schedule a number starts with).
        /// </summary>
        public void BusinessDaysInit()
        {
            try
            {
                // A day starts marked when its lower-cased name, such as "mon", is in
                // AppStrings.Weekdays.
                LstBusinessDays = new ObservableCollection<BusinessDays>(WeekDayInits.Select(d => new BusinessDays
                {
                    DayInit = d,
                    BoolImage = AppStrings.Weekdays.Contains(d.ToLower())
                }));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Marks which of all days, week days or the weekend the chosen days are.
        /// </summary>
        public void DayTypeIndicator()
        {
            try
            {
                // The marked days in lower case, such as ["mon","tue"].
                var chosen = LstBusinessDays.Where(d => d.BoolImage).Select(d => d.DayInit.ToLower()).ToList();
                // All days needs all seven marked.
                AllDaysEnabled = chosen.Count == WeekDayInits.Length;
                // Week days needs exactly the Weekdays set. Monday to Friday sets this, while
                // adding Saturday clears it.
                WeekDaysEnabled = chosen.Count == AppStrings.Weekdays.Length && chosen.All(AppStrings.Weekdays.Contains);
                // Weekend needs exactly "sat" and "sun". At most one of the three indicators can
                // be true at a time.
                WeekEndEnabled = chosen.Count == WeekEndDays.Length && chosen.All(WeekEndDays.Contains);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The schedule's switch.
        /// </summary>
        async void BusinessHoursStatusTapped(object obj)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // The switch asks the server for the opposite of its current state.
                bool enable = !IsBusinessHoursEnabled;
                Utilities.ShowUserDialog(enable ? AppStrings.ActivateSchedule : AppStrings.DeactivateSchedule);
                bool statusOk = await App.Instance.BravetoAPI.BusinessHoursStatus(oAllConfigureDetails.format10Digit, enable ? "1" : "0");
                Utilities.HideUserDialog();
                // Only an accepted request changes the page and the number's useSchedule.
                if (statusOk)
                {
                    IsBusinessHoursEnabled = oAllConfigureDetails.useSchedule = enable;
                    // The schedule row sizes to its content when the schedule is on and fills the
                    // rest when it is off.
                    BusinessHoursDynamicRow = IsBusinessHoursEnabled ? GridLength.Auto : GridLength.Star;
                    // Marks the number's settings as changed.
                    ConfigureSettingChanged = true;
                }
                else
                {
                    Utilities.ToastMessage(AppStrings.TryAgainMessage);
                }
            }
            catch (Exception ex)
            {
                // The dialog is hidden here too, since the request can throw while it is showing.
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// A day was tapped: chosen or not (one day at least stays chosen).
        /// </summary>
        void DaysCommandTapped(object obj)
        {
            try
            {
                if (!(obj is BusinessDays oDay))
                {
                    return;
                }
                // The last marked day cannot be unmarked; a toast explains this and nothing
                // changes.
                if (oDay.BoolImage && LstBusinessDays.Count(d => d.BoolImage) == 1)
                {
                    Utilities.ToastMessage(AppStrings.BusineesHourPrompt);
                    return;
                }
                oDay.BoolImage = !oDay.BoolImage;
                // The day-type indicators are recomputed, and the debounced save is restarted.
                DayTypeIndicator();
                BusinessHoursChanged();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// All days, week days or the weekend (CommandParameter "All", "WeekDays" or "WeekEnd").
        /// </summary>
        void MultipleDaysTapped(object obj)
        {
            try
            {
                foreach (var oDay in LstBusinessDays)
                {
                    string day = oDay.DayInit.ToLower();
                    // "WeekDays" and "WeekEnd" mark exactly their days. "All", null and any other
                    // value mark all seven.
                    switch (obj?.ToString())
                    {
                        case "WeekDays": oDay.BoolImage = AppStrings.Weekdays.Contains(day); break;
                        case "WeekEnd": oDay.BoolImage = WeekEndDays.Contains(day); break;
                        default: oDay.BoolImage = true; break;
                    }
                }
                DayTypeIndicator();
                BusinessHoursChanged();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// AM or PM of the opening ("Start") or closing ("End") time.
        /// </summary>
        void SessionChangeTapped(object obj)
        {
            try
            {
                // Any parameter other than "End" switches the opening time.
                if (obj?.ToString() == "End")
                {
                    // AM becomes PM. Anything else, PM included, becomes AM.
                    ETSession = ETSession == AppStrings.AMString ? AppStrings.PMString : AppStrings.AMString;
                }
                else
                {
                    STSession = STSession == AppStrings.AMString ? AppStrings.PMString : AppStrings.AMString;
                }
                // Switching AM or PM also restarts the debounced save.
                BusinessHoursChanged();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// A time button is held down (CommandParameter "StartHourUp", "StartHourDown", "StartMinuteUp",
        /// "StartMinuteDown", or the same with "End"): one step now, then one every 200 ms until it is released.
        /// </summary>
        public void BusinessHoursScheduledTimer(string Parameter)
        {
            try
            {
                // Any earlier hold timer is disposed, so a new press never steps twice per tick.
                // The step counter restarts at 0.
                busineesHoursTimer?.Dispose();
                busineesHoursChanged = 0;
                // The first step happens at once, without waiting for the timer.
                BusinessHoursStep(Parameter);
                // Repeats start 500 ms later, then come every 200 ms, each posted to the main
                // thread. Holding for 1.1 s gives steps at 0, 500, 700, 900 and 1100 ms.
                busineesHoursTimer = new System.Threading.Timer(_ => Device.BeginInvokeOnMainThread(() => BusinessHoursStep(Parameter)), null, 500, 200);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void BusinessHoursStep(string Parameter)
        {
            try
            {
                // The parameter's start ("Start" or not) picks the time, and its end ("Up" or not)
                // picks the direction. Any parameter not ending in "Up" steps down.
                bool start = Parameter.StartsWith("Start");
                int step = Parameter.EndsWith("Up") ? 1 : -1;
                // A parameter containing "Hour" steps the hour; any other steps the minutes.
                if (Parameter.Contains("Hour"))
                {
                    // The hour text must parse as a number; "09" gives 9.
                    int hour = int.Parse(start ? STHours : ETHours);
                    // Hours wrap within 1 to 12. From 12 up, (12+1+11)%12+1 gives 1; from 1 down,
                    // (1-1+11)%12+1 gives 12.
                    hour = (hour + step + 11) % 12 + 1;
                    if (start) STHours = hour.ToString("00"); else ETHours = hour.ToString("00");
                }
                else
                {
                    int minute = int.Parse(start ? STMinutes : ETMinutes);
                    // Minutes wrap within 0 to 59: 59 up gives 0, and 0 down gives (0-1+60)%60 =
                    // 59.
                    minute = (minute + step + 60) % 60;
                    if (start) STMinutes = minute.ToString("00"); else ETMinutes = minute.ToString("00");
                }
                // Counts the steps of this press; BusinessHoursScheduledTimer resets it.
                busineesHoursChanged++;
                // Display texts such as "09 : 30".
                StartTime = STHours + " : " + STMinutes;
                EndTime = ETHours + " : " + ETMinutes;
                BusinessHoursChanged();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>The schedule changed on the page: it is saved when no change follows for two seconds.</summary>
        void BusinessHoursChanged()
        {
            // Marks unsaved changes on the page until the save runs.
            BusinessHoursSettingChanged = true;
            // Stopping and starting again restarts the countdown, so a burst of changes leads to
            // one save after the last.
            stoppableTimer.Stop();
            stoppableTimer.Start();
        }

        /// <summary>
        /// Saves the days and times on the page; if the server refuses them, the page shows the saved ones again.
        /// </summary>
        async void BusinessHourTimerElapsed()
        {
            try
            {
                // With no network nothing is sent, and BusinessHoursSettingChanged stays true.
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // The marked days in lower case, such as ["mon","tue","wed","thu","fri"].
                selectedDaysList = LstBusinessDays.Where(d => d.BoolImage).Select(d => d.DayInit.ToLower()).ToArray();
                // A time such as "09:30 AM", built from the hour, minutes and session.
                string startTime = STHours + ":" + STMinutes + " " + STSession;
                string endTime = ETHours + ":" + ETMinutes + " " + ETSession;
                bool saveOk = await App.Instance.BravetoAPI.BusinessHours(oAllConfigureDetails.format10Digit, selectedDaysList, startTime, endTime);
                // Cleared whether or not the server accepted the schedule.
                BusinessHoursSettingChanged = false;
                if (saveOk)
                {
                    // Stored as comma-joined days, e.g. "mon,tue".
                    oAllConfigureDetails.inHoursScheduleDays = string.Join(",", selectedDaysList);
                    oAllConfigureDetails.inHoursScheduleHourStart = startTime;
                    oAllConfigureDetails.inHoursScheduleHourStop = endTime;
                }
                else
                {
                    Utilities.ToastMessage(AppStrings.TryAgainMessage);
                    // oAllConfigureDetails still holds the last saved schedule, so StatusUpdate
                    // redraws the page with it.
                    await StatusUpdate(oAllConfigureDetails);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Call forwarding page
        // The call forwarding page: where calls go (routeCallSubTreatment), the forwarding numbers, the announcement,
        // the caller ID shown, the press-1 check, the whisper and the caller challenge.

        /// <summary>
        /// The choices of where calls go, by routeCallSubTreatment.
        /// </summary>
        void CallFowardingDropDownDetails()
        {
            try
            {
                // The list is built once; later calls keep the existing one.
                if (!FirstTimeComing)
                {
                    return;
                }
                FirstTimeComing = false;
                // Each Status is the routeCallSubTreatment value of its choice;
                // LoadForwardCallDetails uses the same values.
                LstItems = new ObservableCollection<CallForwardingItems>
                {
                    new CallForwardingItems { Title = "Forward to a single number", Status = 1 },
                    new CallForwardingItems { Title = "Ring several numbers simultaneously", Status = 2 },
                    new CallForwardingItems { Title = "Ring several numbers in sequence", Status = 3 },
                    new CallForwardingItems { Title = "Send all calls straight to voicemail", Status = 0 },
                    new CallForwardingItems { Title = "Play an announcement", Status = 16 },
                    new CallForwardingItems { Title = "Block all calls", Status = 4 },
                };
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Shows the forwarding numbers and what the chosen way of routing calls means for the page.
        /// </summary>
        public void LoadForwardCallDetails(List<Treatment> treatments, int routeCallSubTreatment)
        {
            try
            {
                // A null list counts as empty, and the numbers are ordered by seqNo.
                var ordered = (treatments ?? new List<Treatment>()).OrderBy(t => t.seqNo).ToList();
                oTreatment = ordered;
                // TempTreatments is the snapshot DragEnded compares against to tell whether the
                // first number changed.
                TempTreatments = new List<Treatment>(ordered);
                LstTreatments = new ObservableCollection<Treatment>(ordered);
                AllowDragDrop = ordered.Count <= 1;
                // Each number takes 15 percent of the screen, so three numbers take 3 ×
                // PercentageWithScreen(15).
                CallForwardingListViewHeight = ordered.Count * App.PercentageWithScreen(15);
                IsPutCallStraightThrough = CheckPresentation;

                // 0 (straight to voicemail), 4 (block) and 16 (announcement) show a high warning
                // and disable adding numbers. Every other value, such as 1 to 3, shows the medium
                // warning.
                switch (routeCallSubTreatment)
                {
                    case 0:
                        FrameStyle("High", "CallForwarding");
                        CallForwardingWarningText = AppStrings.VoiceMailWarningText;
                        IsForwardWarning = true;
                        // The announcement section shows only for routing value 16.
                        AnnouncementGrid = false;
                        IsAddNumbersDisabled = true;
                        break;
                    case 4:
                        FrameStyle("High", "CallForwarding");
                        CallForwardingWarningText = AppStrings.BlockWarningTxt;
                        IsForwardWarning = true;
                        AnnouncementGrid = false;
                        IsAddNumbersDisabled = true;
                        break;
                    case 16:
                        FrameStyle("High", "CallForwarding");
                        CallForwardingWarningText = AppStrings.AnnouncementWarningText;
                        IsForwardWarning = false;
                        AnnouncementGrid = true;
                        IsAddNumbersDisabled = true;
                        break;
                    default:
                        FrameStyle("Medium", "CallForwarding");
                        CallForwardingWarningText = AppStrings.PutCallStraightWarningText;
                        IsForwardWarning = false;
                        AnnouncementGrid = false;
                        IsAddNumbersDisabled = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Another way of routing calls was chosen (in the popup, which has stored it): the page follows.
        /// </summary>
        public async Task RefreshForwardCallDetails(List<Treatment> treatments, CallForwardingItems selectedItem)
        {
            try
            {
                // The number's details take the new routing and numbers before the whole page is
                // redrawn from them.
                oAllConfigureDetails.treatments = treatments;
                oAllConfigureDetails.routeCallSubTreatment = selectedItem.Status;
                ConfigureSettingChanged = true;
                await StatusUpdate(oAllConfigureDetails);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The announcement, whisper and caller challenge greetings of the number: their texts, and their files
        /// fetched when they changed.
        /// </summary>
        public async Task CheckVoiceMails(ConfigureDetails configureDetails)
        {
            try
            {
                // The file name is an object in the details, so it is turned into a string; null
                // means no announcement.
                string announcementFile = configureDetails.announcementFilename?.ToString();
                IsVoiceMailExist = !string.IsNullOrEmpty(announcementFile);
                // With no file the default text shows. A file with no user text shows
                // CustomTextFile; otherwise the user text shows.
                AnnouncementVoiceMailText = !IsVoiceMailExist ? AppStrings.DefaultAnnouncementTxt
                    : string.IsNullOrEmpty(configureDetails.announcementUser?.ToString()) ? AppStrings.CustomTextFile : configureDetails.announcementUser.ToString();
                // The file is downloaded only when its URL differs from the one loaded.
                await GreetingFileChanged("Announcement", announcementFile);

                string whisperFile = configureDetails.inboundWhisperFilename?.ToString();
                WhisperVoiceExist = !string.IsNullOrEmpty(whisperFile);
                // The whisper text is chosen the same way as the announcement text.
                WhisperVoiceMailText = !WhisperVoiceExist ? AppStrings.DefaultCallerWhisperTxt
                    : string.IsNullOrEmpty(configureDetails.inboundWhisperText?.ToString()) ? AppStrings.CustomTextFile : configureDetails.inboundWhisperText.ToString();
                await GreetingFileChanged("Whisper", whisperFile);

                // The caller prompt is handled by ChallengeVoiceStatus, which other callers also
                // use alone.
                await ChallengeVoiceStatus(configureDetails);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The caller challenge prompt of the number: the default one, or a custom one that can be deleted.
        /// </summary>
        public async Task ChallengeVoiceStatus(ConfigureDetails configureDetails)
        {
            try
            {
                string callerFile = configureDetails.screenCallsPromptFile;
                CallerVoiceExist = !string.IsNullOrEmpty(callerFile);
                // Delete stays disabled when there is no prompt file or no prompt id to delete.
                CallerDeleteDisabled = !CallerVoiceExist || string.IsNullOrEmpty(configureDetails.screenCallsPromptId);
                // The prompt text is chosen as for the announcement: default, CustomTextFile, or
                // the stored text.
                CallerVoiceMailText = !CallerVoiceExist ? AppStrings.ChallengeCustomerText
                    : string.IsNullOrEmpty(configureDetails.screenCallsPromptText) ? AppStrings.CustomTextFile : configureDetails.screenCallsPromptText;
                await GreetingFileChanged("Caller", callerFile);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>Loads the greeting file of VoiceName when it is not the one loaded; drops it when there is none.</summary>
        async Task GreetingFileChanged(string VoiceName, string url)
        {
            // With no URL, a greeting that was loaded is forgotten and stopped, and its file is
            // deleted.
            if (string.IsNullOrEmpty(url))
            {
                if (!string.IsNullOrEmpty(tempaudioURL[VoiceName]))
                {
                    tempaudioURL[VoiceName] = "";
                    await StopVM(VoiceName);
                }
            }
            else if (tempaudioURL[VoiceName] != url)
            {
                tempaudioURL[VoiceName] = url;
                await StopVM(VoiceName);
                await FetchVM(url, VoiceName);
            }
        }

        /// <summary>
        /// The popup of the ways of routing calls.
        /// </summary>
        async void CallForwardPopupTapped(object obj)
        {
            // IsTapped stops a second tap from opening the popup twice; finally releases it.
            if (IsTapped)
                return;
            try
            {
                IsTapped = true;
                // The popup gets the routing choices and the number's details.
                await Navigation.PushPopupAsync(new CallForwardingPopupPage(LstItems, oAllConfigureDetails));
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
        /// Challenge callers to press 1 or not (CommandParameter "True" or "False"). BravetoAPI has no call that
        /// stores it yet, so it is kept on this page.
        /// </summary>
        void ChallengeCallerORNot(object obj)
        {
            // A parameter that is not "True" or "False" is ignored.
            if (bool.TryParse(obj?.ToString(), out bool challenge))
            {
                CheckChallengeCaller = oAllConfigureDetails.screenCalls = challenge;
            }
        }

        /// <summary>
        /// Put the call straight through, or ask the answerer to press 1 (CommandParameter "True" or "False").
        /// BravetoAPI has no call that stores it yet, so it is kept on this page.
        /// </summary>
        void CallStraightORNot(object obj)
        {
            if (bool.TryParse(obj?.ToString(), out bool straight))
            {
                CheckPresentation = IsPutCallStraightThrough = straight;
                // Putting calls straight through stores presentation 2; asking the answerer to
                // press 1 stores 0.
                oAllConfigureDetails.presentation = straight ? 2 : 0;
            }
        }

        /// <summary>
        /// The caller ID shown: the caller's number or the Braveto number (CommandParameter "True" or "False").
        /// BravetoAPI has no call that stores it yet, so it is kept on this page.
        /// </summary>
        void CallerORBravetoChecked(object obj)
        {
            if (bool.TryParse(obj?.ToString(), out bool showAni))
            {
                // A parameter that is not "True" or "False" is ignored.
                CheckShowAni = oAllConfigureDetails.showANI = showAni;
            }
        }

        /// <summary>
        /// The delete icon of a forwarding number: asks in a popup, which removes it on the server.
        /// </summary>
        async void DrageListDeleteTapped(object obj)
        {
            try
            {
                // Only numbers with deleteEnabled can be deleted; the popup is told this is a
                // treatment-list deletion.
                if (obj is Treatment oTreatmentItem && oTreatmentItem.deleteEnabled)
                {
                    await Navigation.PushPopupAsync(new DeleteBlockCallerPage(oAllConfigureDetails, oTreatmentItem, "TreatmentList"));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The edit icon of a forwarding number.
        /// </summary>
        async void EditNumberTapped(object obj)
        {
            try
            {
                if (obj is Treatment oTreatmentItem)
                {
                    // A web phone entry opens as WebPhone; any other entry opens as a plain
                    // number.
                    await Navigation.PushPopupAsync(new EditNumberPopupPage(oTreatmentItem, oAllConfigureDetails, oTreatmentItem.isWebPhone ? ForwardType.WebPhone : ForwardType.ToNumber));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Add a forwarding number ("1"), send calls to this app ("2") or to the web phone ("3").
        /// </summary>
        async void ForwardCallTo(object obj)
        {
            try
            {
                ForwardType oForwardType;
                // "2" and "3" choose this app or the web phone; any other value adds a plain
                // forwarding number.
                switch (obj?.ToString())
                {
                    case "2": oForwardType = ForwardType.CalbeVio; break;
                    case "3": oForwardType = ForwardType.WebPhone; break;
                    default: oForwardType = ForwardType.ToNumber; break;
                }
                await Navigation.PushPopupAsync(new EditNumberPopupPage(oAllConfigureDetails, oForwardType));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// A forwarding number was dragged to another place: the numbers take their new order, and the first one is
        /// stored as the number that rings first (BravetoAPI has no call that stores the whole order).
        /// </summary>
        async void DragEnded(object obj)
        {
            try
            {
                // The first number before the drag, taken from the snapshot of the last load or
                // drag.
                string firstBefore = TempTreatments?.FirstOrDefault()?.detail;
                // Numbers are renumbered 1 to n in their new order. Dragging the third of a, b, c
                // to the top gives c 1, a 2, b 3.
                for (int i = 0; i < LstTreatments.Count; i++)
                {
                    LstTreatments[i].seqNo = i + 1;
                }
                // The new order becomes both the snapshot for the next drag and the number's
                // treatments.
                TempTreatments = LstTreatments.ToList();
                oTreatment = oAllConfigureDetails.treatments = TempTreatments;
                string firstNow = LstTreatments.FirstOrDefault()?.detail;
                // The server is called only when the first number changed. In the example above,
                // c's detail is sent.
                if (!string.IsNullOrEmpty(firstNow) && firstNow != firstBefore)
                {
                    Utilities.ShowUserDialog(AppStrings.UpdatingForwardingNo);
                    bool setOk = await App.Instance.BravetoAPI.SetForwardingNumber(oAllConfigureDetails.format10Digit, firstNow);
                    Utilities.HideUserDialog();
                    if (setOk)
                    {
                        // Marks the number's settings as changed.
                        ConfigureSettingChanged = true;
                    }
                    else
                    {
                        Utilities.ToastMessage(AppStrings.TryAgainMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // The dialog is hidden here too, since the request can throw while it is showing.
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// A section of the call forwarding page opened: the others close.
        /// </summary>
        public void ForwardingAccordionStateChange(string Title)
        {
            try
            {
                // Exactly the section whose title matches opens. An unknown title closes all five.
                IsAddNumberOpened = Title == "Forwarding number";
                IsCallerOptionOpened = Title == "Your caller ID will show";
                IsEnsureCallOpened = Title == "Ensure call is answered by a person";
                IsWhisperMessageOpened = Title == "Whisper Message";
                IsChallengeCallerOpened = Title == "Challenge Callers";
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Settings, text messaging and blocked callers pages
        // The settings page (nickname, removing the number), the text messaging page, the blocked callers page and the
        // switch to another number.

        #region Settings

        void EditTapped(object obj)
        {
            try
            {
                // The typed nickname starts from the current one, and the Save button shows.
                NewNickName = NickName;
                SaveVisible = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Saves the nickname typed; the server's answer says why it was refused.
        /// </summary>
        async void SaveTapped(object obj)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // The typed nickname is trimmed; null counts as empty.
                string nickName = (NickName ?? "").Trim();
                // A nickname equal to the stored alias is not sent. The edit just closes with the
                // trimmed text.
                if (nickName == (oAllConfigureDetails.alias ?? ""))
                {
                    NickName = nickName;
                    SaveVisible = false;
                    return;
                }
                Utilities.ShowUserDialog(AppStrings.Updating);
                var oStatus = await App.Instance.BravetoAPI.NicknameStatus(oAllConfigureDetails.format10Digit, nickName);
                Utilities.HideUserDialog();
                // A null status counts as a failure.
                if (oStatus?.success == true)
                {
                    SaveVisible = false;
                    ConfigureSettingChanged = true;
                    // The details are fetched again; if that fails, only the alias is updated
                    // locally.
                    var oConfigureDetails = await App.Instance.BravetoAPI.GetConfigureDetails(oAllConfigureDetails.format10Digit);
                    if (oConfigureDetails != null)
                    {
                        oAllConfigureDetails = oConfigureDetails;
                    }
                    else
                    {
                        oAllConfigureDetails.alias = nickName;
                    }
                    // The page is redrawn from the updated details.
                    await StatusUpdate(oAllConfigureDetails);
                }
                else
                {
                    // The server's message is shown when it gives one, else a generic try-again
                    // text.
                    await App.Instance.MainPage.DisplayAlert(AppStrings.Alert, string.IsNullOrEmpty(oStatus?.message) ? AppStrings.TryAgainMessage : oStatus.message, AppConstants.AlertOkTxt);
                }
            }
            catch (Exception ex)
            {
                // The dialog is hidden here too, since the request can throw while it is showing.
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
        }

        void CancelTapped(object obj)
        {
            try
            {
                // The typed text is dropped, and the stored alias shows again.
                NickName = oAllConfigureDetails.alias ?? "";
                SaveVisible = false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Removing the number: confirmed by typing "confirm" in a popup, which removes it.
        /// </summary>
        async void RemoveNumberTapped(object obj)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // The popup gets the navigation and the number's details.
                await Navigation.PushPopupAsync(new ConfirmationEntryPopup(Navigation, oAllConfigureDetails));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The account's numbers, with their details.
        /// </summary>
        public ObservableCollection<VirtualNumberWithDetail> PublicNumberList { get; } = new ObservableCollection<VirtualNumberWithDetail>();

        public async Task GetPublicNumbers()
        {
            try
            {
                var numbers = await App.Instance.BravetoAPI.GetVirtualNumbersWithDetails();
                // A null answer leaves the list as it was.
                if (numbers != null)
                {
                    // The same collection is cleared and refilled, so bindings to this get-only
                    // property keep working.
                    PublicNumberList.Clear();
                    foreach (var number in numbers)
                    {
                        PublicNumberList.Add(number);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region Text messaging

        /// <summary>
        /// Marks how inbound texts are handled (smsTreatmentId): 0 dashboard and app, 2 also e-mail, 20 auto reply,
        /// 99 blocked.
        /// </summary>
        public void SelectOptionToReceiveText(int smsTreatmentId)
        {
            // Exactly one option is marked for 0, 2, 20 or 99; any other id marks none.
            SMSToAppDashboard = smsTreatmentId == 0;
            SMSToAppDashboardEmail = smsTreatmentId == 2;
            SMSAutoReply = smsTreatmentId == 20;
            SMSBlockTexts = smsTreatmentId == 99;
        }

        /// <summary>
        /// How inbound texts are handled (CommandParameter: the smsTreatmentId).
        /// </summary>
        async void WhenIReceive(object obj)
        {
            try
            {
                // An unparsable or unchanged choice is not sent. The stored option is marked
                // again, undoing what the tap showed.
                if (!int.TryParse(obj?.ToString(), out int treatmentId) || treatmentId == oAllConfigureDetails.smsTreatmentId)
                {
                    SelectOptionToReceiveText(oAllConfigureDetails.smsTreatmentId);
                    return;
                }
                // With no network the stored option is marked again.
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    SelectOptionToReceiveText(oAllConfigureDetails.smsTreatmentId);
                    return;
                }
                Utilities.ShowUserDialog(AppStrings.Updating);
                bool treatmentOk = await App.Instance.BravetoAPI.TextMessagingTreatment(oAllConfigureDetails.format10Digit, treatmentId);
                Utilities.HideUserDialog();
                if (treatmentOk)
                {
                    // Only an accepted change is stored.
                    oAllConfigureDetails.smsTreatmentId = treatmentId;
                }
                else
                {
                    Utilities.ToastMessage(AppStrings.TryAgainMessage);
                }
                // After either outcome the marks follow the stored id, so a refused change is
                // undone on the page.
                SelectOptionToReceiveText(oAllConfigureDetails.smsTreatmentId);
            }
            catch (Exception ex)
            {
                // The dialog is hidden here too, since the request can throw while it is showing.
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Saves the auto reply text.
        /// </summary>
        async void SaveTxtBlockAllTxt(object obj)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // A null text is sent as an empty reply.
                string autoReplyText = AutoReplyText ?? "";
                Utilities.ShowUserDialog(AppStrings.Updating);
                bool replyOk = await App.Instance.BravetoAPI.AutoReplyToTexts(oAllConfigureDetails.format10Digit, autoReplyText);
                Utilities.HideUserDialog();
                if (replyOk)
                {
                    // The page's stored copy and the number's details take the saved text; the
                    // save button turns off until the next edit.
                    storedAutoReply = oAllConfigureDetails.smsAutoReplyText = autoReplyText;
                    SaveTxtEnabled = false;
                }
                else
                {
                    Utilities.ToastMessage(AppStrings.AutoReplyTextUploadFailed);
                }
            }
            catch (Exception ex)
            {
                // The dialog is hidden here too, since the request can throw while it is showing.
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
        }

        #endregion

        #region Blocked callers

        /// <summary>
        /// The blocked callers of the account.
        /// </summary>
        public async Task GetBlockCallerList(string PublicNumber)
        {
            try
            {
                // The blocked list is fetched for the given number.
                var blocked = await App.Instance.BravetoAPI.GetBlockCaller(PublicNumber);
                if (blocked != null)
                {
                    // A null answer keeps the previous list. An empty array hides the list.
                    LstBlockedNumbers = new ObservableCollection<BlockedNumberWithDetail>(blocked);
                    IsListVisible = blocked.Length > 0;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        async void DeleteBlocked(object obj)
        {
            try
            {
                if (obj is BlockedNumberWithDetail oBlocked)
                {
                    // The popup shows the formatted number when there is one, else the raw number,
                    // and gets the number and the entry's id for the deletion.
                    await Navigation.PushPopupAsync(new DeleteBlockCallerPage(oBlocked.formattedNumber ?? oBlocked.number, oAllConfigureDetails.format10Digit, oBlocked.id));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        async void EditBlocked(object obj)
        {
            try
            {
                if (obj is BlockedNumberWithDetail oBlocked)
                {
                    // The popup opens in "Update" mode with the entry and the number.
                    await Navigation.PushPopupAsync(new CalbeVio.Views.Popup.BlockCallerPage(oBlocked, oAllConfigureDetails.format10Digit, "Update"));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        async void AddBlocked(object obj)
        {
            try
            {
                // The popup opens in "Addbyani" mode for the number.
                await Navigation.PushPopupAsync(new CalbeVio.Views.Popup.BlockCallerPage(oAllConfigureDetails.format10Digit, "Addbyani"));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #endregion
    }
    /// <summary>
    /// Formats a byte count with the largest unit from the suffix list.
    /// </summary>
    public static class FileSizeFormatter
    {
        /// <summary>
        /// One suffix for each division by 1024: Bytes, then KB, up to PB.
        /// </summary>
        private static readonly string[] suffixes =
            {"Bytes", "KB", "MB", "GB", "TB", "PB"};

        /// <summary>
        /// Divides by 1024 while the rounded quotient is at least 1. For 1536, 1536/1024 = 1.5
        /// rounds to 2, so the number becomes 1.5 and the next quotient rounds to 0, giving
        /// "1.5KB".
        /// </summary>
        public static string FormatSize(Int64 bytes)
        {
            int counter = 0;
            decimal number = bytes;
            // Decimal Math.Round rounds halves to even. 512 bytes gives 0.5, which rounds to 0 and
            // stays "512.0Bytes", while 600 bytes gives 0.586, which rounds to 1 and becomes
            // "0.6KB".
            while (Math.Round(number / 1024) >= 1)
            {
                number = number / 1024;
                counter++;
            }
            // One decimal with group separators, formatted with the current culture and joined to
            // the suffix with no space, e.g. "1.5KB".
            return string.Format("{0:n1}{1}", number, suffixes[counter]);
        }
    }

}
