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

        public ICommand WhisperPlayPauseResumeCommand { get; }

        public ICommand WhisperDragCompletedCommand { get; }

        public ICommand WhisperDragStartedCommand { get; }

        Command bsm;
        public Command WhisperCmdUploadTapped
        {
            get => bsm;
            set
            {
                if (Equals(bsm, value))
                {
                    return;
                }
                bsm = value;
                OnPropertyChanged(nameof(WhisperCmdUploadTapped));
            }
        }

        Command bsn;
        public Command WhisperCmdKeyboardTapped
        {
            get => bsn;
            set
            {
                if (Equals(bsn, value))
                {
                    return;
                }
                bsn = value;
                OnPropertyChanged(nameof(WhisperCmdKeyboardTapped));
            }
        }

        Command bso;
        public Command WhisperCmdDeleteTapped
        {
            get => bso;
            set
            {
                if (Equals(bso, value))
                {
                    return;
                }
                bso = value;
                OnPropertyChanged(nameof(WhisperCmdDeleteTapped));
            }
        }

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

        Command bsp;
        public Command CallerCmdUploadTapped
        {
            get => bsp;
            set
            {
                if (Equals(bsp, value))
                {
                    return;
                }
                bsp = value;
                OnPropertyChanged(nameof(CallerCmdUploadTapped));
            }
        }

        Command bsq;
        public Command CallerCmdKeyboardTapped
        {
            get => bsq;
            set
            {
                if (Equals(bsq, value))
                {
                    return;
                }
                bsq = value;
                OnPropertyChanged(nameof(CallerCmdKeyboardTapped));
            }
        }

        Command bsr;
        public Command CallerCmdDeleteTapped
        {
            get => bsr;
            set
            {
                if (Equals(bsr, value))
                {
                    return;
                }
                bsr = value;
                OnPropertyChanged(nameof(CallerCmdDeleteTapped));
            }
        }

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

        public List<Treatment> TempTreatments
        {
            get => bss;

            set
            {
                if (Equals(TempTreatments, value))
                {
                    return;
                }

                bss = value;
                OnPropertyChanged(nameof(TempTreatments));
            }
        }

        public bool FirstTimeComing
        {
            get => bst;
            set
            {
                if (bst == value)
                    return;

                bst = value;
                OnPropertyChanged();
            }
        }

        ICommand bsu;
        public ICommand OnDragEnded
        {
            get => bsu;
            private set
            {
                if (Equals(bsu, value))
                {
                    return;
                }

                bsu = value;
                OnPropertyChanged(nameof(OnDragEnded));
            }
        }

        Command bsv;
        public Command CmdDragListDeleteTapped
        {
            get => bsv;
            set
            {
                if (Equals(CmdDragListDeleteTapped, value))
                {
                    return;
                }

                bsv = value;
                OnPropertyChanged(nameof(CmdDragListDeleteTapped));
            }
        }

        Command bsw;
        public Command CmdForwardingNumberEditTapped
        {
            get => bsw;
            set
            {
                if (Equals(CmdForwardingNumberEditTapped, value))
                {
                    return;
                }

                bsw = value;
                OnPropertyChanged(nameof(CmdForwardingNumberEditTapped));
            }
        }

        Command bsx;
        public Command CmdCallForwardPopup
        {
            get => bsx;
            set
            {
                if (Equals(CmdCallForwardPopup, value))
                {
                    return;
                }

                bsx = value;
                OnPropertyChanged(nameof(CmdCallForwardPopup));
            }
        }

        Command bsy;
        public Command CmdForwardCallTo
        {
            get => bsy;
            set
            {
                if (Equals(CmdForwardCallTo, value))
                {
                    return;
                }

                bsy = value;
                OnPropertyChanged(nameof(CmdForwardCallTo));
            }
        }

        Command bsz;
        public Command CmdPublicNumberDropDown
        {
            get => bsz;
            set
            {
                if (Equals(CmdPublicNumberDropDown, value))
                {
                    return;
                }

                bsz = value;
                OnPropertyChanged(nameof(CmdPublicNumberDropDown));
            }
        }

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

        Command bta;
        public Command CmdWhenIReceive
        {
            get => bta;
            set
            {
                if (Equals(CmdWhenIReceive, value))
                {
                    return;
                }
                bta = value;
                OnPropertyChanged(nameof(CmdWhenIReceive));
            }
        }

        Command btb;
        public Command CmdSaveTxtBlockAllTxt
        {
            get => btb;
            set
            {
                if (Equals(CmdSaveTxtBlockAllTxt, value))
                {
                    return;
                }
                btb = value;
                OnPropertyChanged(nameof(CmdSaveTxtBlockAllTxt));
            }
        }

        Command btc;
        public Command CmdDeleteBlocked
        {
            get => btc;
            set
            {
                if (Equals(CmdDeleteBlocked, value))
                    return;

                btc = value;
                OnPropertyChanged(nameof(CmdDeleteBlocked));

            }
        }

        Command btd;
        public Command AddBlock
        {
            get => btd;
            set
            {
                if (Equals(AddBlock, value))
                    return;

                btd = value;
                OnPropertyChanged(nameof(AddBlock));
            }
        }

        Command bte;
        public Command CmdEditBlocked
        {
            get => bte;
            set
            {
                if (Equals(CmdEditBlocked, value))
                    return;

                bte = value;
                OnPropertyChanged(nameof(CmdEditBlocked));
            }
        }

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

        public ICommand CmdRefreshData
        {
            get
            {
                return new Command(async () =>
                {
                    if (!Utilities.NetworkConnected())
                    {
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
            set { if (EqualityComparer<GridLength>.Default.Equals(blkClrItemsColumnWidth, value)) return;

                blkClrItemsColumnWidth = value;
                OnPropertyChanged(nameof(BlkClrItemsColumnWidth));
            }
        }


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

        ConfigureDetails btf;
        public ConfigureDetails oAllConfigureDetails
        {
            get => btf;

            set
            {
                if (Equals(oAllConfigureDetails, value))
                {
                    return;
                }

                btf = value;
                OnPropertyChanged(nameof(oAllConfigureDetails));
            }
        }
    }
}
