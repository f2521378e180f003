/*
 * Holds the bindable state used by the call-interaction, text-messaging and blocked-callers
 * sections of the configure page. This covers whisper and caller player values, command holders,
 * forwarding and SMS option flags, lists, and the shared configuration details. Nearly every
 * setter compares the new value with the stored one and returns early, so PropertyChanged is
 * raised only on a real change; LstBlockedNumbers is the exception and always notifies. Position
 * setters also rebuild their mm:ss display text, AutoReplyText recomputes whether saving is
 * allowed, and CmdRefreshData reloads the blocked list using oAllConfigureDetails. The get-only
 * ICommand properties are filled by the constructor only when the Call Forwarding section is
 * configured.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.SimpleAudioPlayer;
using Sharpnado.CollectionView.RenderedViews;
using Acr.UserDialogs;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;

namespace CalbeVio.ViewModels
{
    public partial class ConfigurePageViewModel : BindableObject
    {
        /// <summary>
        /// Setting a position in seconds also rewrites the mm:ss text and then notifies both
        /// properties. This is needed because the display field is written directly, bypassing its
        /// own setter. For example, 75.4 becomes 01:15. Only minutes and seconds are shown, so 3725
        /// seconds reads 02:05.
        /// </summary>
        public double WhisperCurrentPosition
        {
            get => whispercurrentPosition;
            set
            {
                if (whispercurrentPosition == value)
                    return;

                whispercurrentPosition = value;
                whisperpositionDisplay = TimeSpan.FromSeconds(whispercurrentPosition).ToString(@"mm\:ss");
                OnPropertyChanged();
                OnPropertyChanged(nameof(WhisperPositionDisplay));
            }
        }

        /// <summary>
        /// A dragging change notifies only this property. The position and its display text are
        /// left untouched.
        /// </summary>
        public bool WhisperIsDragging
        {
            get => whisperisDragging;
            set
            {
                if (whisperisDragging == value)
                    return;

                whisperisDragging = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The comparison is ordinal, so a change in letter case alone counts as a new value and
        /// notifies.
        /// </summary>
        public string WhisperVoiceMailText
        {
            get => whispervoiceMailText;
            set
            {
                if (String.Equals(whispervoiceMailText, value, StringComparison.Ordinal))
                    return;

                whispervoiceMailText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Get-only, so only a constructor can assign it. It stays null unless the Call Forwarding
        /// section is configured.
        /// </summary>
        public ICommand WhisperPlayPauseResumeCommand { get; }

        public ICommand WhisperDragCompletedCommand { get; }

        public ICommand WhisperDragStartedCommand { get; }

        /// <summary>
        /// Unlike the get-only player commands, these command properties have public setters that
        /// notify. A handler can therefore be swapped later and bindings will pick up the new one.
        /// </summary>
        Command whisperCmdUploadTapped;
        public Command WhisperCmdUploadTapped
        {
            get => whisperCmdUploadTapped;
            set
            {
                if (Equals(whisperCmdUploadTapped, value))
                {
                    return;
                }
                whisperCmdUploadTapped = value;
                OnPropertyChanged(nameof(WhisperCmdUploadTapped));
            }
        }

        Command whisperCmdKeyboardTapped;
        public Command WhisperCmdKeyboardTapped
        {
            get => whisperCmdKeyboardTapped;
            set
            {
                if (Equals(whisperCmdKeyboardTapped, value))
                {
                    return;
                }
                whisperCmdKeyboardTapped = value;
                OnPropertyChanged(nameof(WhisperCmdKeyboardTapped));
            }
        }

        Command whisperCmdDeleteTapped;
        public Command WhisperCmdDeleteTapped
        {
            get => whisperCmdDeleteTapped;
            set
            {
                if (Equals(whisperCmdDeleteTapped, value))
                {
                    return;
                }
                whisperCmdDeleteTapped = value;
                OnPropertyChanged(nameof(WhisperCmdDeleteTapped));
            }
        }

        /// <summary>
        /// Caller player state mirrors the whisper properties. Its paused flag and display fields
        /// start as paused and 00:00 in the field initializers.
        /// </summary>
        public bool CallerIsPaused
        {
            get => callerisPaused;
            set
            {
                if (callerisPaused == value)
                    return;

                callerisPaused = value;
                OnPropertyChanged();
            }
        }

        public string CallerDurationDisplay
        {
            get => callerdurationDisplay;
            set
            {
                if (String.Equals(callerdurationDisplay, value, StringComparison.Ordinal))
                    return;

                callerdurationDisplay = value;
                OnPropertyChanged();
            }
        }

        public string CallerPositionDisplay
        {
            get => callerpositionDisplay;
            set
            {
                if (String.Equals(callerpositionDisplay, value, StringComparison.Ordinal))
                    return;

                callerpositionDisplay = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The getter never returns less than 1, so a slider maximum bound to it stays positive
        /// even before a duration is known. A stored 0 or 0.4 reads as 1, while 42.5 reads as 42.5.
        /// The setter still stores and compares the raw value.
        /// </summary>
        public double CallerDuration
        {
            
            get => Math.Max(callerduration, 1);
            set
            {
                if (callerduration == value)
                    return;

                callerduration = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Follows the same pattern as WhisperCurrentPosition: 59.9 seconds shows as 00:59, because
        /// only whole seconds are formatted.
        /// </summary>
        public double CallerCurrentPosition
        {
            get => callercurrentPosition;
            set
            {
                if (callercurrentPosition == value)
                    return;

                callercurrentPosition = value;
                callerpositionDisplay = TimeSpan.FromSeconds(callercurrentPosition).ToString(@"mm\:ss");
                OnPropertyChanged();
                OnPropertyChanged(nameof(CallerPositionDisplay));
            }
        }

        public bool CallerIsDragging
        {
            get => callerisDragging;
            set
            {
                if (callerisDragging == value)
                    return;

                callerisDragging = value;
                OnPropertyChanged();
            }
        }

        public string CallerVoiceMailText
        {
            get => callervoiceMailText;
            set
            {
                if (String.Equals(callervoiceMailText, value, StringComparison.Ordinal))
                    return;

                callervoiceMailText = value;
                OnPropertyChanged();
            }
        }

        public ICommand CallerPlayPauseResumeCommand { get; }

        public ICommand CallerDragCompletedCommand { get; }

        public ICommand CallerDragStartedCommand { get; }

        Command callerCmdUploadTapped;
        public Command CallerCmdUploadTapped
        {
            get => callerCmdUploadTapped;
            set
            {
                if (Equals(callerCmdUploadTapped, value))
                {
                    return;
                }
                callerCmdUploadTapped = value;
                OnPropertyChanged(nameof(CallerCmdUploadTapped));
            }
        }

        Command callerCmdKeyboardTapped;
        public Command CallerCmdKeyboardTapped
        {
            get => callerCmdKeyboardTapped;
            set
            {
                if (Equals(callerCmdKeyboardTapped, value))
                {
                    return;
                }
                callerCmdKeyboardTapped = value;
                OnPropertyChanged(nameof(CallerCmdKeyboardTapped));
            }
        }

        Command callerCmdDeleteTapped;
        public Command CallerCmdDeleteTapped
        {
            get => callerCmdDeleteTapped;
            set
            {
                if (Equals(callerCmdDeleteTapped, value))
                {
                    return;
                }
                callerCmdDeleteTapped = value;
                OnPropertyChanged(nameof(CallerCmdDeleteTapped));
            }
        }

        /// <summary>
        /// Defaults come from AppStrings through the field initializers. Setting the same text
        /// again raises nothing.
        /// </summary>
        public string WhisperToolText
        {
            get => whispertoolText;
            set
            {
                if (String.Equals(whispertoolText, value, StringComparison.Ordinal))
                    return;

                whispertoolText = value;
                OnPropertyChanged();
            }
        }

        public string CallerToolText
        {
            get => callerToolText;
            set
            {
                if (String.Equals(callerToolText, value, StringComparison.Ordinal))
                    return;

                callerToolText = value;
                OnPropertyChanged();
            }
        }

        public string AddNumberText
        {
            get => addNumberText;
            set
            {
                if (String.Equals(addNumberText, value, StringComparison.Ordinal))
                    return;

                addNumberText = value;
                OnPropertyChanged();
            }
        }

        public bool AnnouncementGrid
        {
            get => announcementGrid;
            set
            {
                if (announcementGrid == value)
                    return;

                announcementGrid = value;
                OnPropertyChanged();
            }
        }

        public bool IsAddNumbersDisabled
        {
            get => isAddNumbersDisabled;
            set
            {
                if (isAddNumbersDisabled == value)
                    return;

                isAddNumbersDisabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Compares against the current collection reference, so only replacing the whole
        /// collection notifies here. Additions and removals inside it are reported by
        /// ObservableCollection itself.
        /// </summary>
        public ObservableCollection<CallForwardingItems> LstItems
        {
            get => lstItems;

            set
            {
                if (Equals(LstItems, value))
                {
                    return;
                }

                lstItems = value;
                OnPropertyChanged(nameof(LstItems));
            }
        }

        public string ForwardCallTitle
        {
            get => forwardcallTitle;
            set
            {
                if (string.Equals(forwardcallTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                forwardcallTitle = value;
                OnPropertyChanged(nameof(ForwardCallTitle));
            }
        }

        public ObservableCollection<Treatment> LstTreatments
        {
            get => lsttreatments;

            set
            {
                if (Equals(LstTreatments, value))
                {
                    return;
                }

                lsttreatments = value;
                OnPropertyChanged(nameof(LstTreatments));
            }
        }

        /// <summary>
        /// The double comparison is exact, so a height that differs by any fraction raises a
        /// notification.
        /// </summary>
        public double CallForwardingListViewHeight
        {
            get => callForwardingListViewHeight;
            set
            {
                if (callForwardingListViewHeight == value)
                    return;

                callForwardingListViewHeight = value;
                OnPropertyChanged();

            }
        }

        public bool DropDownVisible
        {
            get => dropDownVisible;
            set
            {
                if (dropDownVisible == value)
                    return;

                dropDownVisible = value;
                OnPropertyChanged();
            }
        }

        public bool WhisperVoiceExist
        {
            get => whisperVoiceExist;
            set
            {
                if (whisperVoiceExist == value)
                    return;

                whisperVoiceExist = value;
                OnPropertyChanged();
            }
        }

        public bool CallerVoiceExist
        {
            get => callerVoiceExist;
            set
            {
                if (callerVoiceExist == value)
                    return;

                callerVoiceExist = value;
                OnPropertyChanged();
            }
        }

        public bool CallerDeleteDisabled
        {
            get => callerDeleteDisabled;
            set
            {
                if (callerDeleteDisabled == value)
                    return;

                callerDeleteDisabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Checked values for the caller-display and presentation options. The matching enabled
        /// properties below start true from their initializers.
        /// </summary>
        public bool CheckShowAni
        {
            get => checkShowAni;
            set
            {
                if (checkShowAni == value)
                    return;

                checkShowAni = value;
                OnPropertyChanged();
            }
        }

        public bool CheckPresentation
        {
            get => checkPresentation;
            set
            {
                if (checkPresentation == value)
                    return;

                checkPresentation = value;
                OnPropertyChanged();
            }
        }

        public bool IsPutCallStraightThrough
        {
            get => isPutCallStraightThrough;
            set
            {
                if (isPutCallStraightThrough == value)
                    return;

                isPutCallStraightThrough = value;
                OnPropertyChanged();
            }
        }

        public bool ShowAniEnabled
        {
            get => showAniEnabled;
            set
            {
                if (showAniEnabled == value)
                    return;

                showAniEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool PresentationEnabled
        {
            get => presentationEnabled;
            set
            {
                if (presentationEnabled == value)
                    return;

                presentationEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool CheckChallengeCaller
        {
            get => checkChallengeCaller;
            set
            {
                if (checkChallengeCaller == value)
                    return;

                checkChallengeCaller = value;
                OnPropertyChanged();
            }
        }

        public bool ChallengeCallerEnabled
        {
            get => challengeCallerEnabled;
            set
            {
                if (challengeCallerEnabled == value)
                    return;

                challengeCallerEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool AllowDragDrop
        {
            get => allowDragDrop;
            set
            {
                if (allowDragDrop == value)
                    return;

                allowDragDrop = value;
                OnPropertyChanged();
            }
        }

        public bool ToolTipOpened
        {
            get => toolTipOpened;
            set
            {
                if (toolTipOpened == value)
                    return;

                toolTipOpened = value;
                OnPropertyChanged();
            }
        }

        public string VoiceMailWarningText
        {
            get => voicemailWarningText;
            set
            {
                if (String.Equals(voicemailWarningText, value, StringComparison.Ordinal))
                    return;

                voicemailWarningText = value;
                OnPropertyChanged();
            }
        }

        public bool SendCallstoApp
        {
            get => sendCallstoApp;
            set
            {
                if (sendCallstoApp == value)
                    return;

                sendCallstoApp = value;
                OnPropertyChanged();
            }
        }

        public bool IsVoiceMailExist
        {
            get => isVoiceMailExist;
            set
            {
                if (isVoiceMailExist == value)
                    return;

                isVoiceMailExist = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This is a plain List, so adding or removing items raises no notification. Only assigning
        /// a different list does.
        /// </summary>
        public List<Treatment> TempTreatments
        {
            get => tempTreatments;

            set
            {
                if (Equals(TempTreatments, value))
                {
                    return;
                }

                tempTreatments = value;
                OnPropertyChanged(nameof(TempTreatments));
            }
        }

        /// <summary>
        /// The constructor sets this to true before it builds the call-forwarding drop-downs.
        /// </summary>
        public bool FirstTimeComing
        {
            get => firstTimeComing;
            set
            {
                if (firstTimeComing == value)
                    return;

                firstTimeComing = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter is private, so only this class can replace the drag-end command. The
        /// constructor sets it to DragEnded.
        /// </summary>
        ICommand onDragEnded;
        public ICommand OnDragEnded
        {
            get => onDragEnded;
            private set
            {
                if (Equals(onDragEnded, value))
                {
                    return;
                }

                onDragEnded = value;
                OnPropertyChanged(nameof(OnDragEnded));
            }
        }

        Command cmdDragListDeleteTapped;
        public Command CmdDragListDeleteTapped
        {
            get => cmdDragListDeleteTapped;
            set
            {
                if (Equals(CmdDragListDeleteTapped, value))
                {
                    return;
                }

                cmdDragListDeleteTapped = value;
                OnPropertyChanged(nameof(CmdDragListDeleteTapped));
            }
        }

        Command cmdForwardingNumberEditTapped;
        public Command CmdForwardingNumberEditTapped
        {
            get => cmdForwardingNumberEditTapped;
            set
            {
                if (Equals(CmdForwardingNumberEditTapped, value))
                {
                    return;
                }

                cmdForwardingNumberEditTapped = value;
                OnPropertyChanged(nameof(CmdForwardingNumberEditTapped));
            }
        }

        Command cmdCallForwardPopup;
        public Command CmdCallForwardPopup
        {
            get => cmdCallForwardPopup;
            set
            {
                if (Equals(CmdCallForwardPopup, value))
                {
                    return;
                }

                cmdCallForwardPopup = value;
                OnPropertyChanged(nameof(CmdCallForwardPopup));
            }
        }

        Command cmdForwardCallTo;
        public Command CmdForwardCallTo
        {
            get => cmdForwardCallTo;
            set
            {
                if (Equals(CmdForwardCallTo, value))
                {
                    return;
                }

                cmdForwardCallTo = value;
                OnPropertyChanged(nameof(CmdForwardCallTo));
            }
        }

        Command cmdPublicNumberDropDown;
        public Command CmdPublicNumberDropDown
        {
            get => cmdPublicNumberDropDown;
            set
            {
                if (Equals(CmdPublicNumberDropDown, value))
                {
                    return;
                }

                cmdPublicNumberDropDown = value;
                OnPropertyChanged(nameof(CmdPublicNumberDropDown));
            }
        }

        /// <summary>
        /// Each SMS routing flag notifies on its own and never changes any of the others.
        /// </summary>
        public bool SMSToAppDashboard
        {
            get => smsToAppDashboard;
            set
            {
                if (smsToAppDashboard == value)
                    return;

                smsToAppDashboard = value;
                OnPropertyChanged();
            }
        }

        public bool SMSToAppDashboardEmail
        {
            get => smsToAppDashboardEmail;
            set
            {
                if (smsToAppDashboardEmail == value)
                    return;

                smsToAppDashboardEmail = value;
                OnPropertyChanged();
            }
        }

        public bool SMSAutoReply
        {
            get => smsAutoReply;
            set
            {
                if (smsAutoReply == value)
                    return;

                smsAutoReply = value;
                OnPropertyChanged();
            }
        }

        public bool SMSBlockTexts
        {
            get => smsBlockTexts;
            set
            {
                if (smsBlockTexts == value)
                    return;

                smsBlockTexts = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every edit recomputes SaveTxtEnabled against storedAutoReply, so saving is offered only
        /// while the text differs from the stored reply. With a stored reply of Thanks, typing
        /// Thanks! enables saving and deleting back to Thanks disables it. SaveTxtEnabled is
        /// updated before this property's own notification is raised.
        /// </summary>
        public string AutoReplyText
        {
            get => autoReplyText;
            set
            {
                if (value == autoReplyText)
                    return;
                autoReplyText = value;
                SaveTxtEnabled = storedAutoReply != value ? true : false;
                OnPropertyChanged();
            }
        }

        public bool SaveTxtEnabled
        {
            get => saveTxtEnabled;
            set
            {
                if (saveTxtEnabled == value)
                    return;

                saveTxtEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor assigns this only when the Text Messaging section is configured.
        /// </summary>
        Command cmdWhenIReceive;
        public Command CmdWhenIReceive
        {
            get => cmdWhenIReceive;
            set
            {
                if (Equals(CmdWhenIReceive, value))
                {
                    return;
                }
                cmdWhenIReceive = value;
                OnPropertyChanged(nameof(CmdWhenIReceive));
            }
        }

        Command cmdSaveTxtBlockAllTxt;
        public Command CmdSaveTxtBlockAllTxt
        {
            get => cmdSaveTxtBlockAllTxt;
            set
            {
                if (Equals(CmdSaveTxtBlockAllTxt, value))
                {
                    return;
                }
                cmdSaveTxtBlockAllTxt = value;
                OnPropertyChanged(nameof(CmdSaveTxtBlockAllTxt));
            }
        }

        /// <summary>
        /// Blocked-caller commands are assigned by the constructor only when the Blocked Callers
        /// section is configured.
        /// </summary>
        Command cmdDeleteBlocked;
        public Command CmdDeleteBlocked
        {
            get => cmdDeleteBlocked;
            set
            {
                if (Equals(CmdDeleteBlocked, value))
                    return;

                cmdDeleteBlocked = value;
                OnPropertyChanged(nameof(CmdDeleteBlocked));

            }
        }

        Command addBlock;
        public Command AddBlock
        {
            get => addBlock;
            set
            {
                if (Equals(AddBlock, value))
                    return;

                addBlock = value;
                OnPropertyChanged(nameof(AddBlock));
            }
        }

        Command cmdEditBlocked;
        public Command CmdEditBlocked
        {
            get => cmdEditBlocked;
            set
            {
                if (Equals(CmdEditBlocked, value))
                    return;

                cmdEditBlocked = value;
                OnPropertyChanged(nameof(CmdEditBlocked));
            }
        }

        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name, or bindings will
        /// not see the change.
        /// </summary>
        public Boolean IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// Each read of this property returns a new Command instance. When offline, it clears
        /// IsRefreshing and shows a toast without calling the API. Otherwise it sets IsRefreshing,
        /// awaits GetBlockCallerList with oAllConfigureDetails.format10Digit, and then clears
        /// IsRefreshing.
        /// </summary>
        public ICommand CmdRefreshData
        {
            get
            {
                return new Command(async () =>
                {
                    if (!Utilities.NetworkConnected())
                    {
                        // Cleared even though it was not set in this pass, so any refresh
                        // indicator bound to it stops.
                        IsRefreshing = false;
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                        return;
                    }
                    IsRefreshing = true;

                    await GetBlockCallerList(oAllConfigureDetails.format10Digit);  // call method to refresh collection view


                    IsRefreshing = false;
                });
                
            }
        }

        /// <summary>
        /// Notifies on every assignment, even when the same collection is assigned again, so
        /// reassigning the current list forces bindings to re-read it.
        /// </summary>
        public ObservableCollection<BlockedNumberWithDetail> LstBlockedNumbers
        {
            get => lstBlockedNumbers;
            set
            {
                if (lstBlockedNumbers != value)
                {
                    lstBlockedNumbers = value;

                }

                OnPropertyChanged("LstBlockedNumbers");
            }
        }

        public GridLength BlkClrItemsColumnWidth
        {
            get { return blkClrItemsColumnWidth; }
            // GridLength is a struct, so the default equality comparer compares by value rather
            // than by reference.
            set { if (EqualityComparer<GridLength>.Default.Equals(blkClrItemsColumnWidth, value)) return;

                blkClrItemsColumnWidth = value;
                OnPropertyChanged(nameof(BlkClrItemsColumnWidth));
            }
        }


        /// <summary>
        /// TimerStart writes the backing field directly when its loop ends, which skips this
        /// setter's notification.
        /// </summary>
        public bool IsListVisible
        {
            get => isListVisible;
            set
            {
                if (isListVisible == value)
                    return;

                isListVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shared details object. The constructor loads it from the My Numbers view model,
        /// RefreshAllConfigureDetails replaces it from the API, and CmdRefreshData reads its
        /// format10Digit. The early return relies on ConfigureDetails' own Equals, so an object it
        /// reports as equal raises no change.
        /// </summary>
        ConfigureDetails _oAllConfigureDetails;
        public ConfigureDetails oAllConfigureDetails
        {
            get => _oAllConfigureDetails;

            set
            {
                if (Equals(oAllConfigureDetails, value))
                {
                    return;
                }

                _oAllConfigureDetails = value;
                OnPropertyChanged(nameof(oAllConfigureDetails));
            }
        }
    }
}
