/*
 * View model for a popup with one text entry that does one of two jobs: confirm removal of a
 * public number by typing "confirm", or edit the caller name stored for a phone number. The
 * constructor picks the job. The ConfigureDetails constructor binds the Yes command to removal.
 * The message-thread and activity-record constructors bind it to saving the caller name and set
 * IsCallerEditor, which swaps the title, info and placeholder texts. On success each command
 * closes the popup and then has other view models, reached through App.Instance, refresh or update
 * their data; failures show a toast and exceptions are logged.
 */
using System;
using System.Linq;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using NLog;
using Rg.Plugins.Popup.Services;

namespace CalbeVio.ViewModels.PopupViewModel
{
    public class ConfirmationEntryPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by all instances; it receives the exceptions caught in the command handlers.
        /// </summary>
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region Properties

        private bool isCallerEditor;
        /// <summary>
        /// True switches the texts to caller-name editing; false sets the removal-confirmation
        /// texts, which equal the field defaults. The ConfigureDetails constructor never sets this
        /// flag, so the removal popup shows those defaults.
        /// </summary>
        public bool IsCallerEditor
        {
            get => isCallerEditor;
            set
            {
                if (isCallerEditor == value)
                {
                    return;
                }
                isCallerEditor = value;

                if (value)
                {
                    PopupTitle = "Edit Caller Name";
                    PopupInfo = AppStrings.EditCallerInfo;
                    EntryPlaceholder = "Type Caller Name here";
                }
                else
                {
                    PopupTitle = "Are you sure?";
                    PopupInfo = "You will not be able to recover this public number! To continue type 'confirm' below";
                    EntryPlaceholder = "Type confirm to continue";
                }

                OnPropertyChanged(nameof(IsCallerEditor));
            }
        }
        /// <summary>
        /// Caller name last known to be saved. SaveCallerNameTapped compares EntryText against it
        /// to skip an unchanged save, and updates it after a successful one.
        /// </summary>
        public string TempCallerID;

        /// <summary>
        /// Defaults are the removal texts, used as they stand when the ConfigureDetails constructor
        /// is chosen.
        /// </summary>
        private string popupTitle = "Are you sure?";
        public string PopupTitle
        {
            get => popupTitle;
            set
            {
                if (popupTitle == value)
                    return;

                popupTitle = value;
                OnPropertyChanged(nameof(PopupTitle));
            }
        }
        private string popupInfo = "You will not be able to recover this public number! To continue type 'confirm' below";
        public string PopupInfo
        {
            get => popupInfo;
            set
            {
                if (popupInfo == value)
                    return;

                popupInfo = value;
                OnPropertyChanged(nameof(PopupInfo));
            }
        }
        private string entryText;
        public string EntryText
        {
            get => entryText;
            set
            {
                if (entryText == value)
                    return;

                entryText = value;
                OnPropertyChanged(nameof(EntryText));
            }
        }

        private string entryPlaceholder = "Type confirm to continue";
        public string EntryPlaceholder
        {
            get => entryPlaceholder;
            set
            {
                if (entryPlaceholder == value)
                    return;

                entryPlaceholder = value;
                OnPropertyChanged(nameof(EntryPlaceholder));
            }
        }

        private bool removeBtnEnabled = false;

        public bool RemoveBtnEnabled
        {
            get { return removeBtnEnabled; }
            set
            {
                if (removeBtnEnabled == value)
                    return;

                removeBtnEnabled = value;
                OnPropertyChanged(nameof(RemoveBtnEnabled));
            }
        }

        private INavigation navigation;

        public INavigation Navigation
        {
            get => navigation;

            set
            {
                if (Equals(navigation, value))
                {
                    return;
                }

                navigation = value;
                OnPropertyChanged(nameof(Navigation));
            }
        }

        private string destinationNumber;

        public string DestinationNumber
        {
            get { return destinationNumber; }
            set
            {
                // Ordinal comparison, so numbers that differ only by culture rules still count as
                // changed.
                if (string.Equals(destinationNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                destinationNumber = value;
                OnPropertyChanged(nameof(DestinationNumber));
            }
        }

        private Command cmdNoButton;
        public Command CmdNoButton
        {
            get { return cmdNoButton; }
            set
            {
                if (Equals(cmdNoButton, value))
                {
                    return;
                }

                cmdNoButton = value;
                OnPropertyChanged(nameof(CmdNoButton));
            }
        }

        private Command cmdYesButton;
        public Command CmdYesButton
        {
            get { return cmdYesButton; }
            set
            {
                if (Equals(cmdYesButton, value))
                {
                    return;
                }

                cmdYesButton = value;
                OnPropertyChanged(nameof(CmdYesButton));
            }
        }

        private ConfigureDetails configureDetails;

        /// <summary>
        /// Supplies format10Digit, the number RemoveTapped removes; only the ConfigureDetails
        /// constructor sets it.
        /// </summary>
        public ConfigureDetails oConfigureDetails
        {
            get { return configureDetails; }
            set
            {
                if (Equals(configureDetails, value))
                {
                    return;
                }

                configureDetails = value;
                OnPropertyChanged(nameof(oConfigureDetails));
            }
        }


        #endregion

        #region  Constructor

        /// <summary>
        /// Removal mode: Yes runs RemoveTapped against the given ConfigureDetails.
        /// </summary>
        public ConfirmationEntryPopupViewModel(INavigation navigation, ConfigureDetails configureDetails)
        {
            Navigation = navigation;
            oConfigureDetails = configureDetails;

            CmdNoButton = new Command(CancelTapped);
            CmdYesButton = new Command(RemoveTapped);
        }

        /// <summary>
        /// Caller-editor mode for a message thread; the thread's destinationNumber is the number
        /// whose caller name is saved.
        /// </summary>
        public ConfirmationEntryPopupViewModel(INavigation navigation, smsMessageThread osmsMessageThread, bool iscallerEditor)
        {
            Navigation = navigation;
            DestinationNumber = osmsMessageThread.destinationNumber;
            CmdNoButton = new Command(CancelTapped);
            CmdYesButton = new Command(SaveCallerNameTapped);
            IsCallerEditor = iscallerEditor;
            // EntryText and TempCallerID start equal, so tapping Yes without editing makes no API
            // call.
            TempCallerID = EntryText = osmsMessageThread.callerIdName;
        }

        /// <summary>
        /// Caller-editor mode for an activity record; its ani field is used as the number.
        /// </summary>
        public ConfirmationEntryPopupViewModel(INavigation navigation, activityRecord oactivityRecord, bool isCallerEditor)
        {
            Navigation = navigation;
            DestinationNumber = oactivityRecord.ani;
            CmdNoButton = new Command(CancelTapped);
            CmdYesButton = new Command(SaveCallerNameTapped);
            IsCallerEditor = isCallerEditor;
            TempCallerID = EntryText = oactivityRecord.callerIdName;
        }

        #endregion

        #region Command

        /// <summary>
        /// Requires a network connection and the exact typed word "confirm". It then removes the
        /// number through the API and updates the numbers lists. It leaves the current page and
        /// drops any ConfigurePage left in the navigation stack.
        /// </summary>
        private async void RemoveTapped(object obj)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }

                // Case-sensitive exact match: "Confirm" or "confirm " is rejected with a toast.
                if (!string.IsNullOrEmpty(EntryText) && EntryText == "confirm")
                {
                    if (await App.Instance.BravetoAPI.RemovePublicNumber(oConfigureDetails.format10Digit))
                    {
                        // Closes the confirmation popup before the loading dialog appears.
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            await PopupNavigation.Instance.PopAsync();
                        }

                        Utilities.ShowUserDialog(AppStrings.Loading);

                        // The My Numbers list is reloaded first, then the all-numbers view model
                        // is told which number was removed.
                        await App.Instance.oMyNumbersPage.myNumbersViewModel.RefreshActivePublicNumbers(false);
                        await App.Instance.oAllVumbersMasterDetailedPage.oAllVumbersViewModel.RemovedVirtualNumber(oConfigureDetails.format10Digit);
                        await Navigation.PopAsync();

                        // Iterates a ToList copy because RemovePage changes the stack while the
                        // loop runs.
                        foreach (Page f in Navigation.NavigationStack.ToList())
                        {
                            if (f is ConfigurePage)
                            {
                                Navigation.RemovePage(f);
                            }
                        }
                        // The finally block still runs after this return and pops any popup that
                        // is still open.
                        return;
                    }
                    else
                    {
                        Utilities.ToastMessage("Something went wrong. Please try again...");
                    }
                }
                else
                {
                    Utilities.ToastMessage("Type confirm to continue");
                }

            }
            catch (Exception ex)
            {
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
            finally
            {
                // Runs on every path, including wrong text, offline and API failure, so the popup
                // closes whatever the outcome and the user must reopen it to retry.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
        }
        /// <summary>
        /// Saves the edited caller name for DestinationNumber when it differs from TempCallerID. On
        /// success it updates both the calls and messages view models.
        /// </summary>
        private async void SaveCallerNameTapped(object obj)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }

                // Compared before trimming: with TempCallerID "Bob" and EntryText "Bob ", the
                // texts differ and "Bob" is sent. A null EntryText that differs from TempCallerID
                // throws at Trim, and the catch logs it.
                if (EntryText != TempCallerID)
                {
                    string CallerIDName = EntryText.Trim();
                    Utilities.ShowUserDialog("Updating...");

                    if (await App.Instance.BravetoAPI?.CallerIDUpdate(DestinationNumber, CallerIDName))
                    {
                        // Both fields take the trimmed value, so a second tap without further
                        // edits makes no call.
                        EntryText = TempCallerID = CallerIDName;

                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            await PopupNavigation.Instance.PopAsync();
                        }

                        // When the dashboard's current tab is titled "Calls", the calls view model
                        // is updated first; otherwise the messages one goes first. Both are
                        // updated either way.
                        if (App.Instance?.oHomeDashBoard?.CurrentPage?.Title == "Calls")
                        {
                            await App.Instance.oCallsPage.oCallsPageViewModel.ActivityStatusChanged(DestinationNumber, CallerIDName);
                            await App.Instance.oMessagePage.oMessagePageViewModel.ActivityStatusChanged(DestinationNumber, CallerIDName);
                        }
                        else
                        {
                            await App.Instance.oMessagePage.oMessagePageViewModel.ActivityStatusChanged(DestinationNumber, CallerIDName);
                            await App.Instance.oCallsPage.oCallsPageViewModel.ActivityStatusChanged(DestinationNumber, CallerIDName);
                        }
                    }
                    else
                    {
                        Utilities.ToastMessage("Something went wrong. Please try again...");
                    }
                }
            }
            catch (Exception e)
            {
                Utilities.HideUserDialog();
                Logger.Error(e);
            }
            finally
            {
                // Hides the "Updating..." dialog on every path, including the offline and
                // unchanged-text returns.
                Utilities.HideUserDialog();
            }
        }

        /// <summary>
        /// Closes the topmost popup if one is open. Any exception is logged rather than thrown from
        /// this async void handler.
        /// </summary>
        private async void CancelTapped(object obj)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion
    }
}
