using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    public partial class ConfigurePageViewModel : BindableObject
    {
        #region CallRecodingSetup
				public bool EntryEditable
				{
						get => entryEditable;
						set
						{
								if (entryEditable == value)
										return;

								entryEditable = value;
								OnPropertyChanged();
						}
				}

				public ObservableCollection<FaxNotificationEmail> LstEmails
				{
						get => lstEmails;
						set
						{
								if (Equals(LstEmails, value))
										return;

								lstEmails = value;
								OnPropertyChanged();
						}
				}

				public GridLength EmailListHeight
				{
						get => emailListHeight;
						set
						{
								if (Equals(emailListHeight, value))
										return;

								emailListHeight = value;
								OnPropertyChanged();
						}
				}

				public double EmailGridHeight
				{
						get => emailGridHeight;
						set
						{
								if (emailGridHeight == value)
										return;

								emailGridHeight = value;
								OnPropertyChanged();
						}
				}

				public List<string> Emails
				{
						get => emails;
						set
						{
								if (Equals(Emails, value))
										return;

								emails = value;
								OnPropertyChanged();
						}
				}

				double brd;
				public double height
				{
						get => brd;
						set
						{
								if (brd == value)
										return;

								brd = value;
								OnPropertyChanged();
						}
				}

				public double notificationTempHeight
				{
						get => bre;
						set
						{
								if (bre == value)
										return;

								bre = value;
								OnPropertyChanged();
						}
				}

				public int displayMaxItemCount
				{
						get => brf;
						set
						{
								if (brf == value)
										return;

								brf = value;
								OnPropertyChanged();
						}
				}

				Command brg;
				public Command CmdEmailDeleteTapped
				{
						get => brg;
						set
						{
								if (Equals(brg, value))
										return;

								brg = value;
								OnPropertyChanged();
						}
				}

				Command brh;
				public Command CmdCancelTapped
				{
						get => brh;
						set
						{
								if (Equals(brh, value))
										return;

								brh = value;
								OnPropertyChanged();
						}
				}

				Command bri;
				public Command CmdEditTapped
				{
						get => bri;
						set
						{
								if (Equals(bri, value))
										return;

								bri = value;
								OnPropertyChanged();
						}
				}

				Command brj;
				public Command CmdAddEmailTapped
				{
						get => brj;
						set
						{
								if (Equals(brj, value))
										return;

								brj = value;
								OnPropertyChanged();
						}
				}

				Command brk;
				public Command CmdSaveTapped
				{
						get => brk;
						set
						{
								if (Equals(brk, value))
										return;

								brk = value;
								OnPropertyChanged();
						}
				}

				Command brl;
				public Command CmdSendEmailNotificaition
				{
						get => brl;
						set
						{
								if (Equals(brl, value))
										return;

								brl = value;
								OnPropertyChanged();
						}
				}

				public string StrCallRecordingStatus
				{
						get => strCallRecordingStatus;

						set
						{
								if (string.Equals(strCallRecordingStatus, value, StringComparison.Ordinal))
										return;

								strCallRecordingStatus = value;
								OnPropertyChanged();
						}
				}

				public bool IsCallRecordingEnabled
				{
						get => isCallRecordingEnabled;

						set
						{
								if (isCallRecordingEnabled == value)
										return;

								isCallRecordingEnabled = value;
								StrCallRecordingStatus = isCallRecordingEnabled ? "Enabled (Call Recording switched on)" : "Enable (Call Recording switched off)";
								OnPropertyChanged();
						}
				}

				public bool EnableSwitchFrame
				{
						get => enableSwitchFrame;
						set
						{
								if (enableSwitchFrame == value)
										return;

								enableSwitchFrame = value;
								OnPropertyChanged();
						}
				}

				public bool TcsAccepted
				{
						get => tcsAccepted;
						set
						{
								if (tcsAccepted == value)
										return;

								tcsAccepted = value;
								OnPropertyChanged();
						}
				}

				public bool CheckSendEmail
				{
						get => checkSendEmail;
						set
						{
								if (checkSendEmail == value)
										return;

								checkSendEmail = value;
								OnPropertyChanged();
						}
				}

				public bool CheckPlayerSystem
				{
						get => checkPlayerSystem;
						set
						{
								if (checkPlayerSystem == value)
										return;

								checkPlayerSystem = value;

								OnPropertyChanged();
						}
				}

				public bool DescriptionEnabled
				{
						get => descriptionEnabled;
						set
						{
								if (descriptionEnabled == value)
										return;

								descriptionEnabled = value;
								OnPropertyChanged();
						}
				}

				Command brm;
				public Command CmdCallRecordingCheckboxTapped
				{
						get => brm;
						set
						{
								if (Equals(brm, value))
										return;

								brm = value;
								OnPropertyChanged();
						}
				}

				Command brn;
				public Command CmdAcceptTapped
				{
						get => brn;
						set
						{
								if (Equals(brn, value))
										return;

								brn = value;
								OnPropertyChanged();
						}
				}

				Command bro;
				public Command CmdDeclineTapped
				{
						get => bro;
						set
						{
								if (Equals(bro, value))
										return;

								bro = value;
								OnPropertyChanged();
						}
				}
				#endregion CallRecodingSetup
				#region FaxSetup
				public ObservableCollection<FaxNotificationEmail> FaxLstEmails
				{
						get => faxLstEmails;
						set
						{
								if (Equals(FaxLstEmails, value))
										return;

								faxLstEmails = value;
								OnPropertyChanged();
						}
				}

				public List<string> FaxEmails
				{
						get => faxEmails;
						set
						{
								if (Equals(FaxEmails, value))
										return;

								faxEmails = value;
								OnPropertyChanged();
						}
				}

				public bool FaxEntryEditable
				{
						get => faxEntryEditable;
						set
						{
								if (faxEntryEditable == value)
										return;

								faxEntryEditable = value;
								OnPropertyChanged();
						}
				}

				public double FaxEmailGridHeight
				{
						get => faxEmailGridHeight;
						set
						{
								if (faxEmailGridHeight == value)
										return;

								faxEmailGridHeight = value;
								OnPropertyChanged();
						}
				}

				public GridLength FaxEmailListHeight
				{
						get => faxEmailListHeight;
						set
						{
								if (Equals(faxEmailListHeight, value))
										return;

								faxEmailListHeight = value;
								OnPropertyChanged();
						}
				}

				double brp;
				public double faxHeight
				{
						get => brp;
						set
						{
								if (brp == value)
										return;

								brp = value;
								OnPropertyChanged();
						}
				}

				public double faxTempHeight
				{
						get => brq;
						set
						{
								if (brq == value)
										return;

								brq = value;
								OnPropertyChanged();
						}
				}

				public int faxLstCount
				{
						get => brr;
						set
						{
								if (brr == value)
										return;

								brr = value;
								OnPropertyChanged();
						}
				}

				public bool IsFaxEnabled
				{
						get => isFaxEnabled;
						set
						{
								if (isFaxEnabled == value)
										return;

								isFaxEnabled = value;
								StrFaxStatus = value ? "Enabled (Fax Receipt switched on)" : "Enable (Fax Receipt switched off)";
								OnPropertyChanged();
						}
				}

				public bool CheckFaxEmail
				{
						get => checkFaxEmail;
						set
						{
								if (checkFaxEmail == value)
										return;

								checkFaxEmail = value;
								OnPropertyChanged();
						}
				}

				public bool EnableFaxSwitchFrame
				{
						get => enableFaxSwitchFrame;
						set
						{
								if (enableFaxSwitchFrame == value)
										return;

								enableFaxSwitchFrame = value;
								OnPropertyChanged();
						}
				}

				public string StrFaxStatus
				{
						get => strFaxStatus;

						set
						{
								if (string.Equals(strFaxStatus, value, StringComparison.Ordinal))
										return;

								strFaxStatus = value;
								OnPropertyChanged();
						}
				}

				Command brs;
				public Command CmdSendFaxInEmail
				{
						get => brs;
						set
						{
								if (Equals(brs, value))
										return;

								brs = value;
								OnPropertyChanged();
						}
				}

				Command brt;
				public Command CmdFaxCheckboxTapped
				{
						get => brt;
						set
						{
								if (Equals(brt, value))
										return;

								brt = value;
								OnPropertyChanged();
						}
				}

				Command bru;
				public Command CmdFaxAddEmailTapped
				{
						get => bru;
						set
						{
								if (Equals(bru, value))
										return;

								bru = value;
								OnPropertyChanged();
						}
				}

				Command brv;
				public Command CmdFaxDeleteTapped
				{
						get => brv;
						set
						{
								if (Equals(brv, value))
										return;

								brv = value;
								OnPropertyChanged();
						}
				}

				Command brw;
				public Command CmdFaxCancelTapped
				{
						get => brw;
						set
						{
								if (Equals(brw, value))
										return;

								brw = value;
								OnPropertyChanged();
						}
				}

				Command brx;
				public Command CmdFaxEditTapped
				{
						get => brx;
						set
						{
								if (Equals(brx, value))
										return;

								brx = value;
								OnPropertyChanged();
						}
				}

				Command bry;
				public Command CmdFaxSaveTapped
				{
						get => bry;
						set
						{
								if (Equals(bry, value))
										return;

								bry = value;
								OnPropertyChanged();
						}
				}
				#endregion FaxSetup
				#region BusinessHours
				public ObservableCollection<BusinessDays> LstBusinessDays
				{
						get => lstBusinessDays;
						set
						{
								if (ReferenceEquals(lstBusinessDays, value))
										return;

								lstBusinessDays = value;
								OnPropertyChanged();
						}
				}

				public string StartTime
				{
						get => startTime;
						set
						{
								if (string.Equals(startTime, value, StringComparison.Ordinal))
										return;

								startTime = value;
								OnPropertyChanged();
						}
				}

				public string EndTime
				{
						get => endTime;
						set
						{
								if (string.Equals(endTime, value, StringComparison.Ordinal))
										return;

								endTime = value;
                OnPropertyChanged();
            }
        }

        public GridLength SessionColumnSpacing
        {
            get => sessionColumnSpacing;
            set
            {
                if (Equals(sessionColumnSpacing, value))
                    return;

                sessionColumnSpacing = value;
                OnPropertyChanged();
            }
        }

        public string STSession
        {
            get => sTSession;
            set
            {
                if (string.Equals(sTSession, value, StringComparison.Ordinal))
                    return;

                sTSession = value;
                OnPropertyChanged();
                if (STSession == "AM")
                {
                    STSessionBool = false;
                }
                else
                {
                    STSessionBool = true;
                }
            }
        }

        public string STHours
        {
            get => sTHours;
            set
            {
                if (string.Equals(sTHours, value, StringComparison.Ordinal))
                    return;

                sTHours = value;
                OnPropertyChanged();
            }
        }

        public string STMinutes
        {
            get => sTMinutes;
            set
            {
                if (string.Equals(sTMinutes, value, StringComparison.Ordinal))
                    return;

                sTMinutes = value;
                OnPropertyChanged();
            }
        }

        public string ETSession
        {
            get => eTSession;
            set
            {
                if (string.Equals(eTSession, value, StringComparison.Ordinal))
                    return;

                eTSession = value;
                OnPropertyChanged();
                if (ETSession == "AM")
                {
                    ETSessionBool = false;
                }
                else
                {
                    ETSessionBool = true;
                }
            }
        }

        public string ETHours
        {
            get => eTHours;
            set
            {
                if (string.Equals(eTHours, value, StringComparison.Ordinal))
                    return;

                eTHours = value;
                OnPropertyChanged();
            }
        }

        public string ETMinutes
        {
            get => eTMinutes;
            set
            {
                if (string.Equals(eTMinutes, value, StringComparison.Ordinal))
                    return;

                eTMinutes = value;
                OnPropertyChanged();
            }
        }

        public string StrBusinessHoursStatus
        {
            get => strBusinessHoursStatus;

            set
            {
                if (string.Equals(strBusinessHoursStatus, value, StringComparison.Ordinal))
                    return;

                strBusinessHoursStatus = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusinessHoursEnabled
        {
            get => isBusinessHoursEnabled;
            set
            {
                if (isBusinessHoursEnabled == value)
                    return;

                isBusinessHoursEnabled = value;
                StrBusinessHoursStatus = value ? "Enabled (Business Hours switched on)" : "Enable (Business Hours switched off)";
                OnPropertyChanged();
            }
        }

        public bool STSessionBool
        {
            get => sTSessionBool;
            set
            {
                if (sTSessionBool == value)
                    return;

                sTSessionBool = value;
                OnPropertyChanged();
            }
        }

        public bool ETSessionBool
        {
            get => eTSessionBool;
            set
            {
                if (eTSessionBool == value)
                    return;

                eTSessionBool = value;
                OnPropertyChanged();
            }
        }

        public bool AllDaysEnabled
        {
            get => allDaysEnabled;
            set
            {
                if (allDaysEnabled == value)
                    return;

                allDaysEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool WeekDaysEnabled
        {
            get => weekDaysEnabled;
            set
            {
                if (weekDaysEnabled == value)
                    return;

                weekDaysEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool WeekEndEnabled
        {
            get => weekEndEnabled;
            set
            {
                if (weekEndEnabled == value)
                    return;

                weekEndEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool AnnouncementWarning
        {
            get => announcementWarning;
            set
            {
                if (announcementWarning == value)
                    return;

                announcementWarning = value;
                OnPropertyChanged();
            }
        }

        public GridLength BusinessHoursDynamicRow
        {
            get => businessHoursDynamicRow;
            set
            {
                if (Equals(businessHoursDynamicRow, value))
                    return;

                businessHoursDynamicRow = value;
                OnPropertyChanged();
            }
        }

				Command brz;
				public Command DaysCommand
				{
						get => brz;
						set
						{
								if (Equals(brz, value))
										return;

								brz = value;
								OnPropertyChanged();
						}
				}

        Command bsa;
        public Command CmdAllDaysTapped
        {
            get => bsa;
            set
            {
                if (Equals(bsa, value))
                    return;

                bsa = value;
                OnPropertyChanged();
            }
        }

        Command bsb;
        public Command CmdWeekDaysTapped
        {
            get => bsb;
            set
            {
                if (Equals(bsb, value))
                    return;

                bsb = value;
                OnPropertyChanged();
            }
        }

        Command bsc;
        public Command CmdWeekEndTapped
        {
            get => bsc;
            set
            {
                if (Equals(bsc, value))
                    return;

                bsc = value;
                OnPropertyChanged();
            }
        }

        Command bsd;
        public Command CmdSessionChangeTapped
        {
            get => bsd;
            set
            {
                if (Equals(bsd, value))
                    return;

                bsd = value;
                OnPropertyChanged();
            }
        }

        Command bse;
        public Command CmdCheckboxTapped
        {
            get => bse;
            set
            {
                if (Equals(bse, value))
                    return;

                bse = value;
                OnPropertyChanged();
            }
        }

        List<Treatment> bsf;
        public List<Treatment> oTreatment
        {
            get => bsf;
            set
            {
                if (Equals(oTreatment, value))
                    return;

                bsf = value;
                OnPropertyChanged();
            }
        }

        Command bsg;
        public Command CmdChallengeCallerORNot
        {
            get => bsg;
            set
            {
                if (Equals(bsg, value))
                    return;

                bsg = value;
                OnPropertyChanged();
            }
        }

        Command bsh;
        public Command CmdCallStraightORNot
        {
            get => bsh;
            set
            {
                if (Equals(bsh, value))
                    return;

                bsh = value;
                OnPropertyChanged();
            }
        }

        Command bsi;
        public Command CmdCallerORBravetoChecked
        {
            get => bsi;
            set
            {
                if (Equals(bsi, value))
                    return;

                bsi = value;
                OnPropertyChanged();
            }
        }
        #endregion BusinessHours
        #region CallForwardingRule

        public string CallForwardingWarningText
        {
            get => callForwardingWarningText;
            set
            {
                if (string.Equals(callForwardingWarningText, value, StringComparison.Ordinal))
                    return;

                callForwardingWarningText = value;
                OnPropertyChanged();
            }
        }

        public Color CallForwardingFrameBorderColor
        {
            get => callForwardingFrameBorderColor;
            set
            {
                if (callForwardingFrameBorderColor == value)
                    return;

                callForwardingFrameBorderColor = value;
                OnPropertyChanged();
            }
        }

        public Color CallForwardingFrameBackgroundColor
        {
            get => callForwardingFrameBackgroundColor;
            set
            {
                if (callForwardingFrameBackgroundColor == value)
                    return;

                callForwardingFrameBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public Color CallForwardingWarningTextColor
        {
            get => callForwardingWarningTextColor;
            set
            {
                if (callForwardingWarningTextColor == value)
                    return;

                callForwardingWarningTextColor = value;
                OnPropertyChanged();
            }
        }

        public bool IsForwardWarning
        {
            get => isForwardWarning;
            set
            {
                if (isForwardWarning == value)
                    return;

                isForwardWarning = value;
                OnPropertyChanged();
            }
        }

        public bool IsAddNumberOpened
        {
            get => isAddNumberOpened;
            set
            {
                if (isAddNumberOpened == value)
                    return;

                isAddNumberOpened = value;
                OnPropertyChanged();
            }
        }

        public bool IsCallerOptionOpened
        {
            get => isCallerOptionOpened;
            set
            {
                if (isCallerOptionOpened == value)
                    return;

                isCallerOptionOpened = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnsureCallOpened
        {
            get => isEnsureCallOpened;
            set
            {
                if (isEnsureCallOpened == value)
                    return;

                isEnsureCallOpened = value;
                OnPropertyChanged();
            }
        }

        public bool IsWhisperMessageOpened
        {

            get => isWhisperMessageOpened;
            set
            {
                if (isWhisperMessageOpened == value)
                    return;

                isWhisperMessageOpened = value;
                OnPropertyChanged();
            }
        }

        public bool IsChallengeCallerOpened
        {

            get => isChallengeCallerOpened;
            set
            {
                if (isChallengeCallerOpened == value)
                    return;

                isChallengeCallerOpened = value;
                OnPropertyChanged();
            }
        }


        #endregion CallForwardingRule
        #region AnnouncementSetup
        public bool AnnouncementIsPaused
        {
            get => announcementIsPaused;
            set
            {
                if (announcementIsPaused == value)
                    return;

                announcementIsPaused = value;
                OnPropertyChanged();
            }
        }

        public string AnnouncementDurationDisplay
        {
            get => announcementdurationDisplay;
            set
            {
                if (string.Equals(announcementdurationDisplay, value, StringComparison.Ordinal))
                    return;

                announcementdurationDisplay = value;
                OnPropertyChanged();
            }
        }

        public string AnnouncementPositionDisplay
        {
            get => announcementpositionDisplay;
            set
            {
                if (string.Equals(announcementpositionDisplay, value, StringComparison.Ordinal))
                    return;

                announcementpositionDisplay = value;
                OnPropertyChanged();
            }
        }

        public double AnnouncementDuration
        {
            get => Math.Max(announcementduration, 1);
            set
            {
                if (announcementduration == value)
                    return;

                announcementduration = value;
                OnPropertyChanged();
            }
        }

        public double AnnouncementCurrentPosition
        {
            get => announcementcurrentPosition;
            set
            {
                if (announcementcurrentPosition == value)
                    return;

                announcementcurrentPosition = value;
                announcementpositionDisplay = TimeSpan.FromSeconds(announcementcurrentPosition).ToString(@"mm\:ss");
                OnPropertyChanged();
                OnPropertyChanged(nameof(AnnouncementPositionDisplay));
            }
        }

        public bool AnnouncementIsDragging
        {
            get => announcementIsDragging;
            set
            {
                if (announcementIsDragging == value)
                    return;

                announcementIsDragging = value;
                OnPropertyChanged();
            }
        }

        public string AnnouncementVoiceMailText
        {
            get => announcementvoiceMailText;
            set
            {
                if (string.Equals(announcementvoiceMailText, value, StringComparison.Ordinal))
                    return;

                announcementvoiceMailText = value;
                OnPropertyChanged();
            }
        }

        public System.Windows.Input.ICommand AnnouncementPlayPauseResumeCommand { get; }

        public System.Windows.Input.ICommand AnnouncementDragCompletedCommand { get; }

        public System.Windows.Input.ICommand AnnouncementDragStartedCommand { get; }

        Command bsj;
        public Command AnnouncementCmdUploadTapped
        {
            get => bsj;
            set
            {
                if (Equals(bsj, value))
                    return;

                bsj = value;
                OnPropertyChanged();
            }
        }

        Command bsk;
        public Command AnnouncementCmdKeyboardTapped
        {
            get => bsk;
            set
            {
                if (Equals(bsk, value))
                    return;

                bsk = value;
                OnPropertyChanged();
            }
        }

        Command bsl;
        public Command AnnouncementCmdDeleteTapped
        {
            get => bsl;
            set
            {
                if (Equals(bsl, value))
                    return;

                bsl = value;
                OnPropertyChanged();
            }
        }
        #endregion AnnouncementSetup
        #region WhisperSetup

        public bool WhisperIsPaused
        {
            get => whisperisPaused;
            set
            {
                if (whisperisPaused == value)
                    return;

                whisperisPaused = value;
                OnPropertyChanged();
            }
        }


        public string WhisperDurationDisplay
        {
            get => whisperdurationDisplay;
            set
            {
                if (string.Equals(whisperdurationDisplay, value, StringComparison.Ordinal))
                    return;

                whisperdurationDisplay = value;
                OnPropertyChanged();
            }
        }

        public string WhisperPositionDisplay
        {
            get => whisperpositionDisplay;
            set
            {
                if (string.Equals(whisperpositionDisplay, value, StringComparison.Ordinal))
                    return;

                whisperpositionDisplay = value;
                OnPropertyChanged();
            }
        }

        public double WhisperDuration
        {
            get => Math.Max(whisperduration, 1);
            set
            {
                if (whisperduration == value)
                    return;

                whisperduration = value;
                OnPropertyChanged();
            }
        }

        #endregion WhisperSetup
    }
}
