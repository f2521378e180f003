/*
 * Holds the bindable state behind the configure page's setup sections: call recording, fax
 * receipt, business hours, call forwarding, announcement playback and whisper playback. Almost
 * every property follows one shape: the setter returns early when the new value equals the stored
 * one, stores it, then calls BindableObject.OnPropertyChanged, which picks up the property's own
 * name through its caller-member-name parameter. A few setters also keep derived values in step.
 * Each enable flag rewrites its status text, each AM/PM session string sets a matching boolean,
 * and the announcement position rewrites its mm:ss text. The two duration getters clamp what they
 * return, so readers never see a value below 1.
 */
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
				/// <summary>
				/// The early return on equal values keeps bindings quiet. Re-sending the value a
				/// control already shows raises no PropertyChanged, so a two-way binding cannot
				/// echo a write back into a loop.
				/// </summary>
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

				/// <summary>
				/// Compares through the getter, which returns the same field, so this is
				/// object.Equals on two collections. Because ObservableCollection does not override
				/// Equals, the check is by reference. A new collection with identical items still
				/// notifies. Adding or removing items in place never reaches this setter; the
				/// collection raises its own CollectionChanged for that.
				/// </summary>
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

				/// <summary>
				/// GridLength is a struct, so object.Equals boxes both values and compares their
				/// contents rather than identity. Setting an equal length (same value and unit)
				/// raises nothing.
				/// </summary>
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

				/// <summary>
				/// Plain double equality is exact. Values that differ only by rounding still
				/// notify, and NaN never equals itself, so assigning NaN notifies every time.
				/// </summary>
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

				/// <summary>
				/// Reference comparison, as for LstEmails. Mutating the existing list through Add
				/// or Remove changes its contents without any notification, so a binding keeps
				/// showing the old contents until a different list instance is assigned.
				/// </summary>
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

				/// <summary>
				/// The backing field sits beside its property here. OnPropertyChanged reports the
				/// name exactly as cased, "height", so anything listening must use that lowercase
				/// spelling.
				/// </summary>
				double _height;
				public double height
				{
						get => _height;
						set
						{
								if (_height == value)
										return;

								_height = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Reported as "notificationTempHeight", with its lowercase first letter, through
				/// the caller-member-name parameter. The field it stores is separate from height,
				/// and neither setter touches the other.
				/// </summary>
				public double notificationTempHeight
				{
						get => _notificationTempHeight;
						set
						{
								if (_notificationTempHeight == value)
										return;

								_notificationTempHeight = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Integer comparison, so every distinct count notifies, including zero or negative
				/// values; no range is enforced here.
				/// </summary>
				public int displayMaxItemCount
				{
						get => _displayMaxItemCount;
						set
						{
								if (_displayMaxItemCount == value)
										return;

								_displayMaxItemCount = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Command setters follow the same pattern so a bound control picks up a replaced
				/// command. Assigning the same instance again is a no-op, because object.Equals
				/// falls back to identity unless the type overrides it.
				/// </summary>
				Command cmdEmailDeleteTapped;
				public Command CmdEmailDeleteTapped
				{
						get => cmdEmailDeleteTapped;
						set
						{
								if (Equals(cmdEmailDeleteTapped, value))
										return;

								cmdEmailDeleteTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdCancelTapped;
				public Command CmdCancelTapped
				{
						get => cmdCancelTapped;
						set
						{
								if (Equals(cmdCancelTapped, value))
										return;

								cmdCancelTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdEditTapped;
				public Command CmdEditTapped
				{
						get => cmdEditTapped;
						set
						{
								if (Equals(cmdEditTapped, value))
										return;

								cmdEditTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdAddEmailTapped;
				public Command CmdAddEmailTapped
				{
						get => cmdAddEmailTapped;
						set
						{
								if (Equals(cmdAddEmailTapped, value))
										return;

								cmdAddEmailTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdSaveTapped;
				public Command CmdSaveTapped
				{
						get => cmdSaveTapped;
						set
						{
								if (Equals(cmdSaveTapped, value))
										return;

								cmdSaveTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdSendEmailNotificaition;
				public Command CmdSendEmailNotificaition
				{
						get => cmdSendEmailNotificaition;
						set
						{
								if (Equals(cmdSendEmailNotificaition, value))
										return;

								cmdSendEmailNotificaition = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Ordinal comparison means case or culture differences count as changes. Two nulls
				/// compare equal, so clearing an already-null text raises nothing.
				/// </summary>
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

				/// <summary>
				/// Turning the flag on or off also rewrites StrCallRecordingStatus. That dependent
				/// notification fires first, then this property's own. Only a change made through
				/// this setter refreshes the text. Writing the backing field directly, or assigning
				/// the value it already holds, leaves the status text as it was.
				/// </summary>
				public bool IsCallRecordingEnabled
				{
						get => isCallRecordingEnabled;

						set
						{
								if (isCallRecordingEnabled == value)
										return;

								isCallRecordingEnabled = value;
								// Example: false to true stores true and sets the status to
								// "Enabled (Call Recording switched on)". True to false sets
								// "Enable (Call Recording switched off)".
								StrCallRecordingStatus = isCallRecordingEnabled ? "Enabled (Call Recording switched on)" : "Enable (Call Recording switched off)";
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Independent of IsCallRecordingEnabled; neither setter changes the other.
				/// </summary>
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

				/// <summary>
				/// A plain flag; nothing in this class part derives another value from it.
				/// </summary>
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

				/// <summary>
				/// Like the other checkbox flags here, it only stores and notifies. Any reaction to
				/// the tick belongs to whoever listens or to the bound command.
				/// </summary>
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

				/// <summary>
				/// The blank line before the notification has no effect; this behaves like the
				/// other boolean setters.
				/// </summary>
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

				/// <summary>
				/// A plain flag; it does not change IsCallRecordingEnabled or the status text.
				/// </summary>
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

				/// <summary>
				/// Replacing the command notifies bound checkboxes so they rebind to the new
				/// instance.
				/// </summary>
				Command cmdCallRecordingCheckboxTapped;
				public Command CmdCallRecordingCheckboxTapped
				{
						get => cmdCallRecordingCheckboxTapped;
						set
						{
								if (Equals(cmdCallRecordingCheckboxTapped, value))
										return;

								cmdCallRecordingCheckboxTapped = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Same replace-and-notify shape as the other command properties.
				/// </summary>
				Command cmdAcceptTapped;
				public Command CmdAcceptTapped
				{
						get => cmdAcceptTapped;
						set
						{
								if (Equals(cmdAcceptTapped, value))
										return;

								cmdAcceptTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdDeclineTapped;
				public Command CmdDeclineTapped
				{
						get => cmdDeclineTapped;
						set
						{
								if (Equals(cmdDeclineTapped, value))
										return;

								cmdDeclineTapped = value;
								OnPropertyChanged();
						}
				}
				#endregion CallRecodingSetup
				#region FaxSetup
				/// <summary>
				/// The fax section keeps its own state, separate from the call recording section:
				/// its own email collection, list, editability flag, heights and commands. Editing
				/// one section's emails never touches the other's. This collection is also compared
				/// by reference, so only assigning a new instance notifies.
				/// </summary>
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

				/// <summary>
				/// A reference comparison again, so in-place edits to this list stay silent.
				/// </summary>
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

				/// <summary>
				/// Independent of EntryEditable; each section toggles its own edit mode.
				/// </summary>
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

				/// <summary>
				/// Exact double comparison, as for EmailGridHeight.
				/// </summary>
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

				/// <summary>
				/// A value comparison of the boxed GridLength struct.
				/// </summary>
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

				/// <summary>
				/// Reported under the lowercase name "faxHeight".
				/// </summary>
				double _faxHeight;
				public double faxHeight
				{
						get => _faxHeight;
						set
						{
								if (_faxHeight == value)
										return;

								_faxHeight = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Reported as "faxTempHeight"; unrelated to faxHeight except by purpose.
				/// </summary>
				public double faxTempHeight
				{
						get => _faxTempHeight;
						set
						{
								if (_faxTempHeight == value)
										return;

								_faxTempHeight = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Holds a count only. Nothing here keeps it equal to FaxLstEmails.Count, so the
				/// two stay in step only if callers set both.
				/// </summary>
				public int faxLstCount
				{
						get => _faxLstCount;
						set
						{
								if (_faxLstCount == value)
										return;

								_faxLstCount = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Mirrors IsCallRecordingEnabled. A real change writes StrFaxStatus first, so its
				/// notification precedes this one. Example: true sets "Enabled (Fax Receipt
				/// switched on)" and false sets "Enable (Fax Receipt switched off)".
				/// </summary>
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

				/// <summary>
				/// A plain checkbox flag, separate from CheckSendEmail in the call recording
				/// section.
				/// </summary>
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

				/// <summary>
				/// Independent of IsFaxEnabled; setting one does not change the other.
				/// </summary>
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

				/// <summary>
				/// Normally driven by IsFaxEnabled but still publicly settable. A direct assignment
				/// can leave the text out of step with the flag until the flag next changes.
				/// </summary>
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

				/// <summary>
				/// Same command pattern as the call recording section, kept as separate instances
				/// for the fax section.
				/// </summary>
				Command cmdSendFaxInEmail;
				public Command CmdSendFaxInEmail
				{
						get => cmdSendFaxInEmail;
						set
						{
								if (Equals(cmdSendFaxInEmail, value))
										return;

								cmdSendFaxInEmail = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Distinct from CmdCallRecordingCheckboxTapped and CmdCheckboxTapped; each
				/// checkbox group has its own command.
				/// </summary>
				Command cmdFaxCheckboxTapped;
				public Command CmdFaxCheckboxTapped
				{
						get => cmdFaxCheckboxTapped;
						set
						{
								if (Equals(cmdFaxCheckboxTapped, value))
										return;

								cmdFaxCheckboxTapped = value;
								OnPropertyChanged();
						}
				}

				/// <summary>
				/// Replacing it notifies the fax add-email control.
				/// </summary>
				Command cmdFaxAddEmailTapped;
				public Command CmdFaxAddEmailTapped
				{
						get => cmdFaxAddEmailTapped;
						set
						{
								if (Equals(cmdFaxAddEmailTapped, value))
										return;

								cmdFaxAddEmailTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdFaxDeleteTapped;
				public Command CmdFaxDeleteTapped
				{
						get => cmdFaxDeleteTapped;
						set
						{
								if (Equals(cmdFaxDeleteTapped, value))
										return;

								cmdFaxDeleteTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdFaxCancelTapped;
				public Command CmdFaxCancelTapped
				{
						get => cmdFaxCancelTapped;
						set
						{
								if (Equals(cmdFaxCancelTapped, value))
										return;

								cmdFaxCancelTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdFaxEditTapped;
				public Command CmdFaxEditTapped
				{
						get => cmdFaxEditTapped;
						set
						{
								if (Equals(cmdFaxEditTapped, value))
										return;

								cmdFaxEditTapped = value;
								OnPropertyChanged();
						}
				}

				Command cmdFaxSaveTapped;
				public Command CmdFaxSaveTapped
				{
						get => cmdFaxSaveTapped;
						set
						{
								if (Equals(cmdFaxSaveTapped, value))
										return;

								cmdFaxSaveTapped = value;
								OnPropertyChanged();
						}
				}
				#endregion FaxSetup
				#region BusinessHours
				/// <summary>
				/// Uses ReferenceEquals explicitly. The effect matches the object.Equals checks on
				/// the other collections, since ObservableCollection does not override Equals.
				/// </summary>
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

				/// <summary>
				/// Ordinal string comparison. The text is stored as given; nothing here parses it
				/// or checks it against STHours, STMinutes or STSession.
				/// </summary>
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

				/// <summary>
				/// Same rules as StartTime, and no ordering between start and end is enforced here.
				/// </summary>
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

        /// <summary>
        /// A boxed GridLength value comparison, as for the other layout lengths.
        /// </summary>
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

        /// <summary>
        /// After storing and notifying, the setter also derives STSessionBool, so listeners see
        /// STSession change before the boolean. The link runs one way: setting STSessionBool never
        /// rewrites STSession.
        /// </summary>
        public string STSession
        {
            get => sTSession;
            set
            {
                if (string.Equals(sTSession, value, StringComparison.Ordinal))
                    return;

                sTSession = value;
                OnPropertyChanged();
                // The == check is ordinal and case-sensitive. Only the exact text "AM" gives
                // false. "PM", "am", an empty string or null all give true. Example: "AM" to "PM"
                // sets STSessionBool to true.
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

        /// <summary>
        /// Stored as text; the setter validates no range such as 1 to 12.
        /// </summary>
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

        /// <summary>
        /// Stored as text with no range check.
        /// </summary>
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

        /// <summary>
        /// Same derivation as STSession, applied to the end time: only exact "AM" sets
        /// ETSessionBool to false.
        /// </summary>
        public string ETSession
        {
            get => eTSession;
            set
            {
                if (string.Equals(eTSession, value, StringComparison.Ordinal))
                    return;

                eTSession = value;
                OnPropertyChanged();
                // Ordinal, case-sensitive check. Any other value, null included, sets
                // ETSessionBool to true.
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

        /// <summary>
        /// Stored as text with no range check.
        /// </summary>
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

        /// <summary>
        /// Stored as text with no range check.
        /// </summary>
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

        /// <summary>
        /// Normally written by IsBusinessHoursEnabled, though it can also be assigned directly.
        /// </summary>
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

        /// <summary>
        /// Same pattern as the other enable flags. A real change writes StrBusinessHoursStatus
        /// first, so its notification precedes this one. Example: true sets "Enabled (Business
        /// Hours switched on)".
        /// </summary>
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

        /// <summary>
        /// True means the start session text was anything other than exact "AM". Setting it
        /// directly does not update STSession.
        /// </summary>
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

        /// <summary>
        /// The end-time counterpart of STSessionBool. It is false only after ETSession was set to
        /// exact "AM".
        /// </summary>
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

        /// <summary>
        /// AllDaysEnabled, WeekDaysEnabled and WeekEndEnabled are independent flags. No setter here
        /// clears the others, so any mix of them can be true at once.
        /// </summary>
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

        /// <summary>
        /// Has no link to LstBusinessDays; it stores and notifies only.
        /// </summary>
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

        /// <summary>
        /// Independent of the other day-range flags.
        /// </summary>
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

        /// <summary>
        /// A plain flag grouped with business hours.
        /// </summary>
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

        /// <summary>
        /// A row height the view can bind to, compared by GridLength value.
        /// </summary>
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

				/// <summary>
				/// Its indentation differs, but its behaviour matches the other command properties.
				/// </summary>
				Command daysCommand;
				public Command DaysCommand
				{
						get => daysCommand;
						set
						{
								if (Equals(daysCommand, value))
										return;

								daysCommand = value;
								OnPropertyChanged();
						}
				}

        /// <summary>
        /// AllDaysEnabled, WeekDaysEnabled and WeekEndEnabled each have a matching tap command.
        /// Only the command's handler can decide how the flags change.
        /// </summary>
        Command cmdAllDaysTapped;
        public Command CmdAllDaysTapped
        {
            get => cmdAllDaysTapped;
            set
            {
                if (Equals(cmdAllDaysTapped, value))
                    return;

                cmdAllDaysTapped = value;
                OnPropertyChanged();
            }
        }

        Command cmdWeekDaysTapped;
        public Command CmdWeekDaysTapped
        {
            get => cmdWeekDaysTapped;
            set
            {
                if (Equals(cmdWeekDaysTapped, value))
                    return;

                cmdWeekDaysTapped = value;
                OnPropertyChanged();
            }
        }

        Command cmdWeekEndTapped;
        public Command CmdWeekEndTapped
        {
            get => cmdWeekEndTapped;
            set
            {
                if (Equals(cmdWeekEndTapped, value))
                    return;

                cmdWeekEndTapped = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Paired with the session strings. This property only stores and notifies the command.
        /// </summary>
        Command cmdSessionChangeTapped;
        public Command CmdSessionChangeTapped
        {
            get => cmdSessionChangeTapped;
            set
            {
                if (Equals(cmdSessionChangeTapped, value))
                    return;

                cmdSessionChangeTapped = value;
                OnPropertyChanged();
            }
        }

        Command cmdCheckboxTapped;
        public Command CmdCheckboxTapped
        {
            get => cmdCheckboxTapped;
            set
            {
                if (Equals(cmdCheckboxTapped, value))
                    return;

                cmdCheckboxTapped = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The backing field sits beside it. The check goes through the getter, so it is a
        /// reference comparison of the lists, and in-place edits do not notify.
        /// </summary>
        List<Treatment> _oTreatment;
        public List<Treatment> oTreatment
        {
            get => _oTreatment;
            set
            {
                if (Equals(oTreatment, value))
                    return;

                _oTreatment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The three commands that follow belong to the business-hours group but only store and
        /// notify like the rest.
        /// </summary>
        Command cmdChallengeCallerORNot;
        public Command CmdChallengeCallerORNot
        {
            get => cmdChallengeCallerORNot;
            set
            {
                if (Equals(cmdChallengeCallerORNot, value))
                    return;

                cmdChallengeCallerORNot = value;
                OnPropertyChanged();
            }
        }

        Command cmdCallStraightORNot;
        public Command CmdCallStraightORNot
        {
            get => cmdCallStraightORNot;
            set
            {
                if (Equals(cmdCallStraightORNot, value))
                    return;

                cmdCallStraightORNot = value;
                OnPropertyChanged();
            }
        }

        Command cmdCallerORBravetoChecked;
        public Command CmdCallerORBravetoChecked
        {
            get => cmdCallerORBravetoChecked;
            set
            {
                if (Equals(cmdCallerORBravetoChecked, value))
                    return;

                cmdCallerORBravetoChecked = value;
                OnPropertyChanged();
            }
        }
        #endregion BusinessHours
        #region CallForwardingRule

        /// <summary>
        /// Together with the three colour properties below, this text styles the call forwarding
        /// frame. Each property is set separately, so callers update all of them for a consistent
        /// look.
        /// </summary>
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

        /// <summary>
        /// Uses the Color struct's equality operator, so assigning an equal colour raises nothing.
        /// </summary>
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

        /// <summary>
        /// Same Color equality check as the border colour.
        /// </summary>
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

        /// <summary>
        /// Same Color equality check.
        /// </summary>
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

        /// <summary>
        /// Independent of the warning text and colours; setting it does not change them.
        /// </summary>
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

        /// <summary>
        /// The Is...Opened flags are independent booleans. Nothing here makes them mutually
        /// exclusive, so several panels can be marked open together.
        /// </summary>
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

        /// <summary>
        /// The blank line after the opening brace has no effect.
        /// </summary>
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
        /// <summary>
        /// A plain flag for the announcement player. It is separate from WhisperIsPaused, so the
        /// two players keep separate state.
        /// </summary>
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

        /// <summary>
        /// Set from outside; nothing here derives it from AnnouncementDuration.
        /// </summary>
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

        /// <summary>
        /// Usually refreshed by AnnouncementCurrentPosition, which writes the backing field
        /// directly. Setting this property itself goes through the ordinal check like the other
        /// text properties.
        /// </summary>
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

        /// <summary>
        /// The getter clamps to at least 1, but the setter compares and stores the raw field.
        /// Example: assigning 0 stores 0, yet readers get 1. Assigning 1 afterwards still notifies,
        /// though the value read back stays 1. Math.Max returns NaN when given NaN, so NaN passes
        /// through unclamped.
        /// </summary>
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

        /// <summary>
        /// Each real change also rebuilds the position text and raises notifications for both
        /// properties.
        /// </summary>
        public double AnnouncementCurrentPosition
        {
            get => announcementcurrentPosition;
            set
            {
                if (announcementcurrentPosition == value)
                    return;

                announcementcurrentPosition = value;
                // The format shows only the TimeSpan's minute and second components, so hours are
                // dropped. Example: 3725 seconds is 1:02:05 and displays as "02:05". Fractions are
                // cut off, so 65.9 shows "01:05". A negative value prints without a sign.
                // TimeSpan.FromSeconds throws for NaN or huge values, and the field has already
                // been assigned by then, leaving the old text and no notification.
                announcementpositionDisplay = TimeSpan.FromSeconds(announcementcurrentPosition).ToString(@"mm\:ss");
                // Writing the field directly skips the display property's equality check. Its
                // notification is therefore raised explicitly on every position change, even when
                // the text stays the same, such as 10.2 to 10.7.
                OnPropertyChanged();
                OnPropertyChanged(nameof(AnnouncementPositionDisplay));
            }
        }

        /// <summary>
        /// A separate flag, so the position can be tracked apart from a drag in progress. Nothing
        /// here reads it inside the position setter.
        /// </summary>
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

        /// <summary>
        /// Compared ordinally, like the other text properties.
        /// </summary>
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

        /// <summary>
        /// Get-only, so these can be assigned only during construction. They raise no change
        /// notification and cannot be swapped later.
        /// </summary>
        public System.Windows.Input.ICommand AnnouncementPlayPauseResumeCommand { get; }

        public System.Windows.Input.ICommand AnnouncementDragCompletedCommand { get; }

        public System.Windows.Input.ICommand AnnouncementDragStartedCommand { get; }

        /// <summary>
        /// Unlike the three ICommand properties above, these tap commands have setters and can be
        /// replaced at any time with notification.
        /// </summary>
        Command announcementCmdUploadTapped;
        public Command AnnouncementCmdUploadTapped
        {
            get => announcementCmdUploadTapped;
            set
            {
                if (Equals(announcementCmdUploadTapped, value))
                    return;

                announcementCmdUploadTapped = value;
                OnPropertyChanged();
            }
        }

        Command announcementCmdKeyboardTapped;
        public Command AnnouncementCmdKeyboardTapped
        {
            get => announcementCmdKeyboardTapped;
            set
            {
                if (Equals(announcementCmdKeyboardTapped, value))
                    return;

                announcementCmdKeyboardTapped = value;
                OnPropertyChanged();
            }
        }

        Command announcementCmdDeleteTapped;
        public Command AnnouncementCmdDeleteTapped
        {
            get => announcementCmdDeleteTapped;
            set
            {
                if (Equals(announcementCmdDeleteTapped, value))
                    return;

                announcementCmdDeleteTapped = value;
                OnPropertyChanged();
            }
        }
        #endregion AnnouncementSetup
        #region WhisperSetup

        /// <summary>
        /// The whisper section repeats the announcement section's properties with its own backing
        /// fields, so the two players never share pause state or durations.
        /// </summary>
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


        /// <summary>
        /// Set from outside, like the announcement duration text.
        /// </summary>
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

        /// <summary>
        /// Has only the plain setter. Nothing in this class part updates it from a position value,
        /// so it changes only when assigned.
        /// </summary>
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

        /// <summary>
        /// Same clamp as AnnouncementDuration: the getter returns at least 1 while the setter
        /// compares the raw field. Example: after assigning 0.4, readers get 1. NaN passes through
        /// Math.Max unchanged.
        /// </summary>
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
