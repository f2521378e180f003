/*
 * Backs the contacts list page: it copies grouped device contacts into ItemsGrouped for binding,
 * reacts to app-wide MessagingCenter signals by refreshing or clearing that list, and turns taps
 * on a contact into navigation to a detail page, a text-message thread or an outbound call. A
 * refresh first waits for DeviceContacts to finish retrieving, then rebuilds the collection on the
 * main thread and replays any active search text through the page's search handler. The call and
 * text flows both reduce the contact's number to dialable characters and pick the public number to
 * use, asking the user to choose one when the active selection is "All Vumbers". The constructor
 * subscribes to the messages through Listen(true), and they stay subscribed until Listen(false) is
 * called on the same instance.
 */
using MvvmHelpers;
using Plugin.ContactService.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views;
using CalbeVio.Views.TextMessage;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    /// <summary>
    /// Bindable state for the contacts page; the commands and icon sizes are set once in the
    /// constructor and never replaced afterwards in this class.
    /// </summary>
    public class ContactsPageViewModel : ViewModelBase
    {
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Backing field for oContact; write through the property so bindings are notified and
        /// command CanExecute is re-queried.
        /// </summary>
        private Contact ocontact;
        public ContactsPageViewModel oContactsPageViewModel;

        /// <summary>
        /// Page abstraction used by Clear to empty the view and cast to ContentPage when a call is
        /// placed; changes raise PropertyChanged.
        /// </summary>
        private IView View
        {
            get { return _view; }
            set
            {
                if (Equals(_view, value)) return;
                _view = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Volatile because RefreshData sets it on the calling thread and clears it again inside a
        /// callback posted to the main thread.
        /// </summary>
        private volatile bool busy;

        /// <summary>
        /// Built as a Command&lt;int&gt; whose int argument is ignored; each execution just awaits
        /// RefreshData.
        /// </summary>
        public System.Windows.Input.ICommand RefreshDataCommand { get; }
        /// <summary>
        /// Does not reload anything directly; it runs ReloadData, which only broadcasts a
        /// RefreshContacts message.
        /// </summary>
        public System.Windows.Input.ICommand ReloadDataCommand { get; }

        public INavigation Navigation
        {
            get { return _navigation; }
            set
            {
                if (Equals(_navigation, value)) return;
                _navigation = value;
                OnPropertyChanged();
            }
        }

        public Command CmdText
        {
            get { return _cmdText; }
            private set
            {
                if (Equals(_cmdText, value)) return;
                _cmdText = value;
                OnPropertyChanged();
            }
        }

        public Command CmdCall
        {
            get { return _cmdCall; }
            private set
            {
                if (Equals(_cmdCall, value)) return;
                _cmdCall = value;
                OnPropertyChanged();
            }
        }

        public Command CmdContacts
        {
            get { return _cmdContacts; }
            private set
            {
                if (Equals(_cmdContacts, value)) return;
                _cmdContacts = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays true from just before RefreshData posts its rebuild until the main-thread
        /// callback's finally block runs; every change also re-queries both commands' CanExecute.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return busy;
            }
            set
            {
                if (busy == value)
                {
                    return;
                }

                busy = value;

                OnPropertyChanged(nameof(IsBusy));

                RefreshCanExecutes();
            }
        }

        /// <summary>
        /// The six icon sizes are filled once in the constructor from App.PercentageWithScreen; the
        /// setters skip exactly equal values so no redundant change events fire.
        /// </summary>
        public double ContactsIconWidthHeight
        {
            get { return contactsIconWidthHeight; }
            set
            {
                if (contactsIconWidthHeight == value)
                    return;

                contactsIconWidthHeight = value;
                OnPropertyChanged(nameof(ContactsIconWidthHeight));
            }
        }
        public double CancelIconWidthHeight
        {
            get { return cancelIconWidthHeight; }
            set
            {
                if (cancelIconWidthHeight == value)
                    return;

                cancelIconWidthHeight = value;
                OnPropertyChanged(nameof(CancelIconWidthHeight));
            }
        }

        public double SearchIconWidthHeight
        {
            get { return searchIconWidthHeight; }
            set
            {
                if (searchIconWidthHeight == value)
                    return;

                searchIconWidthHeight = value;
                OnPropertyChanged(nameof(SearchIconWidthHeight));
            }
        }

        public double RefreshIconWidthHeight
        {
            get { return refreshIconWidthHeight; }
            set
            {
                if (refreshIconWidthHeight == value)
                    return;

                refreshIconWidthHeight = value;
                OnPropertyChanged(nameof(RefreshIconWidthHeight));
            }
        }

        public double ProfileIconWidthHeight
        {
            get { return profileIconWidthHeight; }
            set
            {
                if (profileIconWidthHeight == value)
                    return;

                profileIconWidthHeight = value;
                OnPropertyChanged(nameof(ProfileIconWidthHeight));
            }
        }

        public double CallMessageIconWidthHeight
        {
            get { return callMessageIconWidthHeight; }
            set
            {
                if (callMessageIconWidthHeight == value)
                    return;

                callMessageIconWidthHeight = value;
                OnPropertyChanged(nameof(CallMessageIconWidthHeight));
            }
        }

        /// <summary>
        /// Holds an embedded-resource URI for the image shown when the list is empty, set in the
        /// constructor.
        /// </summary>
        public string EmptyListView
        {
            get { return emptyListView; }
            set
            {
                if (string.Equals(emptyListView, value, StringComparison.Ordinal))
                    return;

                emptyListView = value;
                OnPropertyChanged(nameof(EmptyListView));
            }
        }

        /// <summary>
        /// Current search text; after RefreshData rebuilds ItemsGrouped, a non-empty value is fed
        /// back through the page's SearchBar_OnTextChanged handler so the filter survives the
        /// rebuild.
        /// </summary>
        public string StrSearch
        {
            get { return strSearch; }
            set
            {
                if (string.Equals(strSearch, value, StringComparison.Ordinal))
                    return;

                strSearch = value;
                OnPropertyChanged(nameof(StrSearch));
            }
        }

        /// <summary>
        /// True when ItemsGrouped holds no groups, so it marks the empty state rather than the
        /// presence of records; every refresh recomputes it with the same expression.
        /// </summary>
        public bool IsRecordsVisible
        {
            get { return isRecordsVisible; }
            set
            {
                if (isRecordsVisible == value)
                    return;

                isRecordsVisible = value;
                OnPropertyChanged(nameof(IsRecordsVisible));
            }
        }

        /// <summary>
        /// Starts enabled; this class does not change it after construction.
        /// </summary>
        private bool _isSwipeEnabled = true;
        public bool IsSwipeEnabled
        {
            get { return _isSwipeEnabled; }
            set
            {
                if (_isSwipeEnabled == value)
                    return;

                _isSwipeEnabled = value;
                OnPropertyChanged(nameof(IsSwipeEnabled));
            }
        }

        /// <summary>
        /// Last contact chosen in TextTapped; it is handed to NewMessagePage when no existing
        /// message thread matches.
        /// </summary>
        public Contact oContact
        {
            get { return ocontact; }
            set
            {
                if (ocontact == value)
                {
                    return;
                }

                ocontact = value;

                OnPropertyChanged(nameof(oContact));

                RefreshCanExecutes();
            }
        }

        /// <summary>
        /// Backing fields for the properties above; because they are public, assigning them
        /// directly raises no PropertyChanged and the UI will not update.
        /// </summary>
        public double contactsIconWidthHeight;
        public double cancelIconWidthHeight;
        public double searchIconWidthHeight;
        public double refreshIconWidthHeight;
        public double profileIconWidthHeight;
        public double callMessageIconWidthHeight;
        public string emptyListView;
        public string strSearch;
        public bool isRecordsVisible;
        /// <summary>
        /// Get-only and never replaced, only cleared and refilled, so the list control stays bound
        /// to the same collection instance.
        /// </summary>
        public ObservableCollection<Grouping<string, Contact>> ItemsGrouped { get; } = new ObservableCollection<Grouping<string, Contact>>();

        private IView _view;
        private INavigation _navigation;
        private Command _cmdText;
        private Command _cmdCall;
        private Command _cmdContacts;

        /// <summary>
        /// Anything thrown inside the try is logged and construction continues to set icon sizes
        /// and the tap commands, so the object is still built after a failure there.
        /// </summary>
        public ContactsPageViewModel(INavigation navigation, IView View)
        {
            try
            {
                this.View = View;

                Navigation = navigation;

                // Resource URI of the empty-list image used by the view.
                EmptyListView = $"resource://CalbeVio.Resource.ic_contact_empty.svg";

                RefreshDataCommand = new Command<int>(async (int x) =>
                {
                    await RefreshData();
                });

                ReloadDataCommand = new Command(async () =>
                {
                    await ReloadData();
                });

                // Subscribes with this instance as subscriber; the same instance must later call
                // Listen(false) to remove those handlers.
                Listen(true);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            // Sizes come from App.PercentageWithScreen with a fixed argument per icon, e.g. 6 for
            // the contacts icon and 30 for the call/message icon.
            ContactsIconWidthHeight = App.PercentageWithScreen(6);
            CancelIconWidthHeight = App.PercentageWithScreen(20);
            SearchIconWidthHeight = App.PercentageWithScreen(7);
            RefreshIconWidthHeight = App.PercentageWithScreen(20);
            ProfileIconWidthHeight = App.PercentageWithScreen(7);
            CallMessageIconWidthHeight = App.PercentageWithScreen(30);

            CmdCall = new Command(CallTapped);
            CmdText = new Command(TextTapped);
            CmdContacts = new Command(ContactsTapped);

            // ItemsGrouped is still empty here, so the empty-state flag starts out true.
            IsRecordsVisible = (!(ItemsGrouped != null && ItemsGrouped.Count > 0));
        }

        /// <summary>
        /// Both casts hold because Command&lt;int&gt; derives from Command; ChangeCanExecute raises
        /// CanExecuteChanged so bound controls re-query whether they may execute.
        /// </summary>
        private void RefreshCanExecutes()
        {
            ((Command)RefreshDataCommand).ChangeCanExecute();
            ((Command)ReloadDataCommand).ChangeCanExecute();
        }

        /// <summary>
        /// Messages are keyed by the enum member names; Initialized and RefreshContactsDisplay both
        /// trigger RefreshData with the caller name "Listen", while UnAuthenticated clears the
        /// list. Unsubscribing uses the same sender type and keys, so it removes exactly these
        /// three handlers.
        /// </summary>
        public void Listen(bool Enable)
        {
            try
            {
                Logger.Trace("Enable: " + Enable);

                if (Enable)
                {
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.Initialized.ToString(), async (x) =>
                    {
                        await RefreshData("Listen");
                    });

                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.RefreshContactsDisplay.ToString(), async (x) =>
                    {
                        await RefreshData("Listen");
                    });

                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async (x) =>
                    {
                        await Clear();
                    });
                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.Initialized.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.RefreshContactsDisplay.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString());
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Opens messaging for a tapped contact: an existing thread for the public/contact number
        /// pair opens the shared chat page, otherwise a fresh NewMessagePage is pushed. Errors are
        /// logged, and the finally always hides the loading dialog.
        /// </summary>
        private async void TextTapped(object obj)
        {
            Contact oContactSelect = obj as Contact;
            string rawPhoneNumber = oContactSelect?.Number;
            Call oCall = new Call(CallType.VoIP, Direction.Outbound);

            try
            {
                if (oContactSelect != null)
                {
                    _ = string.IsNullOrEmpty(oContactSelect.Name)
                        ? oContactSelect.Number
                        : oContactSelect.Name;

                    oContact = oContactSelect;
                }

                // A contact without a number becomes "" so the character filter below runs on an
                // empty string instead of null.
                oCall.OtherPartyNumber_Raw = rawPhoneNumber ?? "";
                // Keeps only digits, '+', '#' and ','; e.g. "(555) 123-4567" becomes "5551234567"
                // and "+1 555,22#" becomes "+1555,22#".
                oCall.OtherPartyNumber =
                    new string(oCall.OtherPartyNumber_Raw.Where(c =>
                        char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());

                // "All Vumbers" means no single public number is active, so the user must pick
                // one; a blank choice abandons the tap, and the finally still hides the dialog.
                if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                {
                    string mChosenBravetoNickname =
                        await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);

                    if (!string.IsNullOrWhiteSpace(mChosenBravetoNickname))
                    {
                        oCall.PublicNumber =
                            App.Instance.BravetoAPI.GetPublicNumber(mChosenBravetoNickname);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    oCall.PublicNumber = App.Instance.AppStates.ActivePublicNumber;
                }

                //This ensure "Recents" page are only regenerated when something in TextMessage has changed.
                MessagingCenter.Send<AppStates>(App.Instance.AppStates,
                    AppStates.Commands.RefreshRecentMessageActivity.ToString());

                // Looks up an existing thread through the message navigation page's root, matched
                // on the chosen public number and the stripped contact number.
                BravetoAPI.smsMessageThread oThread =
                    (App.Instance.oMessageNavPage.RootPage as MessagePage).GetSMSMessageThread(
                        oCall.PublicNumber, oCall.OtherPartyNumber);

                // An existing thread loads into the shared chat page view model before any
                // navigation happens.
                if (oThread != null)
                {
                    Utilities.ShowUserDialog(AppStrings.Loading);

                    App.Instance.oChatPage.oChatPageViewModel.CallerIDName = oThread?.callerIdName;

                    await App.Instance.oChatPage.oChatPageViewModel.InitLoading(oThread, true);
                    // When the loaded thread already has items, the page is pushed first and a
                    // non-awaited refresh from LastMessageId 0 follows; with no items, the refresh
                    // is awaited before the push.
                    if ((App.Instance.oChatPage.oChatPageViewModel.Items != null) &&
                        (App.Instance.oChatPage.oChatPageViewModel.Items.Count() > 0))
                    {
                        // The shared chat page is pushed only while it has no Parent, i.e. it is
                        // not already attached to the navigation hierarchy.
                        if (App.Instance.oChatPage.Parent == null)
                        {
                            await Navigation.PushAsync(App.Instance.oChatPage,
                                AppSettings.Animations);
                            App.Instance.oChatPage.oChatPageViewModel.LastMessageId = 0;
                            App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread);
                        }
                    }
                    else
                    {
                        if (App.Instance.oChatPage.Parent == null)
                        {
                            await App.Instance.oChatPage.oChatPageViewModel
                                .RefreshData(false, oThread);
                            await Navigation.PushAsync(App.Instance.oChatPage,
                                AppSettings.Animations);
                        }
                    }
                }
                else
                {
                    // A new page is created on every such tap with the selected contact, its
                    // unfiltered number and the chosen public number.
                    App.Instance.oNewMessagePage =
                        new NewMessagePage(oContact, rawPhoneNumber, null, oCall.PublicNumber);
                    if (App.Instance.oNewMessagePage.Parent == null)
                    {
                        await Navigation.PushAsync(App.Instance.oNewMessagePage,
                            AppSettings.Animations);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                // Runs on every exit path, including the early return after an empty public-number
                // choice.
                Utilities.HideUserDialog();
            }
        }

        /// <summary>
        /// Places an outbound call to the tapped contact: it validates and formats the number,
        /// optionally confirms, resolves the public number, then routes the call to TDM or VoIP
        /// depending on settings and permissions. Every failure is logged and ends the attempt.
        /// </summary>
        private async void CallTapped(object obj)
        {
            try
            {
                Logger.Info("");

                // A second call is refused while one is active; the user only gets a toast.
                if (App.Instance.AppVoIP.oCallService.IsActiveCall())
                {
                    Utilities.ToastMessage($"Call in progress. Please wait.");
                    return;
                }

                Contact oContactSelect = obj as Contact;
                string rawName = oContactSelect?.Name;
                string rawPhoneNumber = oContactSelect?.Number;

                // The contact name and raw number are kept, and Friendly preserves the unfiltered
                // number for display in the confirmation dialog.
                Call oCall = new Call(CallType.VoIP, Direction.Outbound)
                {
                    OtherPartyNumber_ContactName = rawName,
                    OtherPartyNumber = rawPhoneNumber ?? ""
                };
                oCall.OtherPartyNumber_Friendly = oCall.OtherPartyNumber;

                oCall.OtherPartyNumber =
                   new string(oCall.OtherPartyNumber.Where(c =>
                       char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());

                // Because the filter keeps '#', a contact number "123#" survives stripping and is
                // compared here, then reduced to "123" below.
                const string i911Number = "123#";
                const string i911Number_Stripped = "123";

                if (oCall.OtherPartyNumber == i911Number)
                {
                    oCall.OtherPartyNumber = i911Number_Stripped; //Strip out the #
                }

                //Verify calling number.
                bool IsValidNumber = false;
                // Parsing sits in its own try, so a parse failure leaves IsValidNumber false and
                // leads to the invalid-number alert instead of the outer catch.
                try
                {
                    oCall.OtherPartyNumber_PhoneNumber =
                        PhoneNumbersFormat.oPhoneNumberUtil.Parse(oCall.OtherPartyNumber,
                            AppSettings.DialingFromRegion);
                    IsValidNumber =
                        PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oCall
                            .OtherPartyNumber_PhoneNumber);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }

                // "123" bypasses validation entirely, so it is dialled even when the parser
                // rejects it.
                if (IsValidNumber == false && oCall.OtherPartyNumber != i911Number_Stripped)
                {
                    await App.Instance?.oMasterDetailedPage?.DisplayAlert("",
                        $"Invalid Number: {Environment.NewLine}{oCall.OtherPartyNumber}", "OK");
                    return;
                }

                //Verify format of calling number.

                oCall.OtherPartyNumber_E164 =
                    oCall.OtherPartyNumber == i911Number_Stripped
                        ? i911Number_Stripped
                        : PhoneNumbersFormat.oPhoneNumberUtil.Format(
                            oCall.OtherPartyNumber_PhoneNumber,
                            PhoneNumbers.PhoneNumberFormat.E164);

                // Numbers with country code 1 get NATIONAL formatting, e.g. "+12025550123" becomes
                // "(202) 555-0123"; all others reuse the E.164 string, or "123" as is. The
                // null-conditional covers a number that was never parsed.
                if (oCall.OtherPartyNumber_PhoneNumber?.CountryCode == 1)
                {
                    oCall.OtherPartyNumber_Formatted =
                        PhoneNumbersFormat.oPhoneNumberUtil.Format(
                            oCall.OtherPartyNumber_PhoneNumber,
                            PhoneNumbers.PhoneNumberFormat.NATIONAL);
                }
                else
                {
                    oCall.OtherPartyNumber_Formatted = oCall.OtherPartyNumber == i911Number_Stripped
                        ? i911Number_Stripped
                        : oCall.OtherPartyNumber_E164;
                }

                // A confirmation is shown only when both voipDefault and callConfirmations are
                // set; otherwise result is true and the call proceeds without asking.
                bool result = AppSettingsPageViewModel.voipDefault && AppSettingsPageViewModel.callConfirmations ? await App.Instance?.oMasterDetailedPage.DisplayAlert(oCall.OtherPartyNumber_Friendly, "", "Call", "Cancel") : true;

                if (!result)
                    return;

                // Both branches normalize the public number to E.164 by parsing in
                // AppSettings.DialingFromRegion; the nickname is kept only when it differs from
                // the number, otherwise it becomes empty.
                string oPublicNumber = null;
                if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                {
                    string mChosenBravetoNickname =
                        await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);

                    if (!string.IsNullOrWhiteSpace(mChosenBravetoNickname))
                    {
                        oPublicNumber =
                            App.Instance.BravetoAPI.GetPublicNumber(mChosenBravetoNickname);

                        oCall.PublicNumber =
                            PhoneNumbersFormat.oPhoneNumberUtil.Format(
                                PhoneNumbersFormat.oPhoneNumberUtil.Parse(oPublicNumber,
                                    AppSettings.DialingFromRegion),
                                PhoneNumbers.PhoneNumberFormat.E164);

                        // When the lookup returns the nickname unchanged, the nickname is treated
                        // as absent and Friendly is empty.
                        oCall.PublicNumber_NickName = oPublicNumber != mChosenBravetoNickname
                            ? mChosenBravetoNickname
                            : string.Empty;
                        oCall.PublicNumber_Friendly = oCall.PublicNumber_NickName;

                        oCall.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(
                            oCall.PublicNumber, AppSettings.DialingFromRegion,
                            PhoneNumbers.PhoneNumberFormat.NATIONAL);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    oPublicNumber = App.Instance.AppStates.ActivePublicNumber;

                    oCall.PublicNumber =
                        PhoneNumbersFormat.oPhoneNumberUtil.Format(
                            PhoneNumbersFormat.oPhoneNumberUtil.Parse(
                                App.Instance.AppStates.ActivePublicNumber,
                                AppSettings.DialingFromRegion),
                            PhoneNumbers.PhoneNumberFormat.E164);
                    oCall.PublicNumber_NickName =
                        oPublicNumber != App.Instance.AppStates.ActivePublicNumberNickName
                            ? App.Instance.AppStates.ActivePublicNumberNickName
                            : string.Empty;
                    oCall.PublicNumber_Friendly = oCall.PublicNumber_NickName;

                    oCall.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(
                        oCall.PublicNumber, AppSettings.DialingFromRegion,
                        PhoneNumbers.PhoneNumberFormat.NATIONAL);
                }

                // Routing: TDM is used when TDM is enabled and either VoIP is disabled or VoIP is
                // not the default. With VoIP on, TDM on and voipDefault false, the call goes TDM;
                // with TDM off, it goes VoIP.
                bool VoIPEnabled = AppSettings.VoIPEnabled;
                bool TDMEnabled = AppSettings.TDMEnabled;

                if (VoIPEnabled || TDMEnabled)
                {
                    if (TDMEnabled && (!AppSettingsPageViewModel.voipDefault || !VoIPEnabled))
                    {
                        // Permission is queried first and its stored status is then checked;
                        // without a grant the tap ends silently with no message.
                        await DevicePermissions.QueryPermissions(AppStates.PermissionType.Phone, false);
                        if (DevicePermissions.oPermissionPhone ==
                            Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            await App.Instance.AppTDM.MakeCall(View as ContentPage, oCall);
                        }
                    }
                    else
                    {
                        await DevicePermissions.QueryPermissions(AppStates.PermissionType.Microphone, false);

                        if (DevicePermissions.oPermissionMicrophone ==
                            Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            // Only the VoIP path needs an Internet connection; the TDM path never
                            // checks for one.
                            if (!App.Instance.IsConnected())
                            {
                                await App.Instance.oMasterDetailedPage.DisplayAlert("Error",
                                    "Not connected to Internet.", "OK");

                                return;
                            }

                            await App.Instance.AppVoIP.MakeCall(View as ContentPage, oCall);
                        }
                    }
                }
                else
                {
                    // With both transports disabled, the user only sees an alert and no call is
                    // attempted.
                    await App.Instance?.oMasterDetailedPage.DisplayAlert("",
                        "VoIP nor TDM are enabled. Please enable one or the other.", "OK");
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Opens a contact's detail page. A tap that only closes an open swipe item, a tap while
        /// list taps are disabled, or a null argument does nothing further.
        /// </summary>
        public async void ContactsTapped(object obj)
        {
            try
            {
                Logger.Trace("");

                if (AmendSwipe())
                    return;

                if (App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.DisableListTap)
                {
                    return;
                }

                if (obj == null)
                {
                    return;
                }

                // A new detail page is built per tap and its data is refreshed before the push, so
                // it is already populated when it appears.
                App.Instance.oContactsPage.oContactsDetailPage =
                    new ContactsDetailPage(obj as Contact);

                await App.Instance.oContactsPage.oContactsDetailPage.oContactDetailsPageViewModel
                    .RefreshData("ContactsTapped");

                if (App.Instance.oContactsPage.oContactsDetailPage.Parent == null)
                {
                    await Navigation.PushAsync(App.Instance.oContactsPage.oContactsDetailPage,
                        AppSettings
                            .Animations);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// The link page is created once and cached on App.Instance; the number only matters on
        /// that first creation, and later calls push the cached instance whatever number is passed.
        /// </summary>
        public async Task DeviceNumberPage(string devicePhoneNumber)
        {
            try
            {
                if (!string.IsNullOrEmpty(devicePhoneNumber))
                {
                    if (App.Instance.oLinkYourMobilePage == null)
                    {
                        App.Instance.oLinkYourMobilePage =
                            new LinkYourMobilePage(devicePhoneNumber);
                    }
                    await Navigation.PushAsync(App.Instance.oLinkYourMobilePage);
                }
                else
                {
                    if (App.Instance.oLinkYourMobilePage == null)
                    {
                        App.Instance.oLinkYourMobilePage = new LinkYourMobilePage();
                    }
                    await Navigation.PushAsync(App.Instance.oLinkYourMobilePage);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Posts the clearing to the main thread and returns without waiting for it to run; the
        /// list and the view are emptied inside that callback.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        ItemsGrouped.Clear();
                        View.Clear();
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// CallerName only feeds the debug log. The wait, busy flag and main-thread rebuild make
        /// this safe to call from message handlers and the command alike.
        /// </summary>
        public async Task RefreshData([CallerMemberName] string CallerName = "")
        {
            try
            {
                IsRecordsVisible = !(ItemsGrouped != null && ItemsGrouped.Count > 0);

                // Refreshing is refused only when the app is both sleeping and initialized.
                if ((App.Instance.AppStates.Sleeping) && (App.Instance.AppStates.Initialized))
                {
                    Logger.Warn($"Shouldn't get here!");
                    return;
                }

                Logger.Debug($"CallerName: {CallerName}");

                // Polls every 200 ms for at most 150 rounds (30 seconds), logging on rounds 1, 6,
                // 11 and so on; after a timeout it continues with whatever grouped list
                // DeviceContacts currently holds.
                int iWaitLimit = 0;
                //Pause here while we get device contacts!
                while (DeviceContacts.Retrieving && iWaitLimit++ < 150) //30 seconds max
                {
                    await Task.Delay(200);

                    if (iWaitLimit % 5 == 1)
                        Logger.Debug("Waiting...");
                }

                IsBusy = true;

                // The rebuild runs on the main thread because ItemsGrouped is bound to the UI; the
                // method itself returns before the callback completes.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        ItemsGrouped.Clear();
                        foreach (Grouping<string, Contact> oGrouping in DeviceContacts
                            .oContactListGrouped)
                        {
                            ItemsGrouped.Add(oGrouping);
                        }

                        // Replays the saved search as a text change from "" to StrSearch; the
                        // early return still runs the finally, so IsBusy is cleared and the empty
                        // flag is recomputed.
                        if (!string.IsNullOrEmpty(StrSearch))
                        {
                            TextChangedEventArgs textChangedEventArgs =
                                new TextChangedEventArgs("", StrSearch);
                            App.Instance.oContactsPage.SearchBar_OnTextChanged(null,
                                textChangedEventArgs);
                            return;
                        }

                        IsRecordsVisible = !(ItemsGrouped != null && ItemsGrouped.Count > 0);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                    finally
                    {
                        IsBusy = false;

                        // The loading dialog is hidden only while the contacts page is showing and
                        // device contacts have finished retrieving.
                        if ((AppConstants.InContactsPage) && (DeviceContacts.Retrieved))
                        {
                            Utilities.HideUserDialog();
                        }

                        IsRecordsVisible = !(ItemsGrouped != null && ItemsGrouped.Count > 0);
                    }
                });

                // Evaluated right after posting, possibly before the callback has run, so it
                // reflects the collection as it is at that moment.
                IsRecordsVisible = !(ItemsGrouped != null && ItemsGrouped.Count > 0);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Broadcasts RefreshContacts for other subscribers to act on; it changes no state here,
        /// and Task.Yield gives the method an asynchronous completion.
        /// </summary>
        public async Task ReloadData()
        {
            try
            {
                Logger.Debug("");

                MessagingCenter.Send<AppStates>(App.Instance.AppStates,
                    AppStates.Commands.RefreshContacts.ToString());
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            await Task.Yield();
        }

        /// <summary>
        /// Returns true only when exactly one swipe view is tracked as open: that view is closed
        /// and removed, and the caller then treats the tap as consumed. With zero or several
        /// tracked views, nothing changes and it returns false.
        /// </summary>
        public bool AmendSwipe()
        {
            bool Amend = false;
            try
            {
                if (App.Instance.oContactsPage.swipeViews.Count == 1)
                {
                    App.Instance.oContactsPage.swipeViews[0].Close();
                    App.Instance.oContactsPage.swipeViews.Remove(App.Instance.oContactsPage.swipeViews[0]);
                    Amend = true;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return Amend;
        }
    }
}
