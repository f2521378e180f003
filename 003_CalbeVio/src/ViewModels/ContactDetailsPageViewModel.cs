/*
 * Backs a contact details screen: it lists one contact's phone numbers and lets the user call or
 * text any of them. RefreshData copies the contact's Numbers into Items on the main thread, and
 * changes to IsBusy or oContact make the three commands re-query CanExecute. MakeCall cleans the
 * tapped number, checks it with the phone number library against AppSettings.DialingFromRegion,
 * may ask for confirmation, picks the outgoing public number, and then hands the call to TDM or
 * VoIP depending on settings and granted permissions. SendText either opens an existing SMS thread
 * in the shared chat page or starts a new message page. An UnAuthenticated broadcast through
 * MessagingCenter clears Items and the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CalbeVio.Interfaces;
using Plugin.ContactService.Shared;
using Xamarin.Forms;
using System.Windows.Input;
using NLog;
using CalbeVio.ViewModels.Base;
using CalbeVio.Helper;
using CalbeVio.Views.TextMessage;
using CalbeVio.ViewModels.Settings;

namespace CalbeVio.ViewModels
{
    public class ContactDetailsPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// View given to the constructor; Clear calls View.Clear, and MakeCall passes it on as a
        /// ContentPage.
        /// </summary>
        private IView _View;
        private IView View
        {
            get => _View;
            set
            {
                if (Equals(_View, value)) return;
                _View = value;
                OnPropertyChanged("View");
            }
        }

        private Contact ocontact;
        /// <summary>
        /// Backing field for IsBusy; volatile, so a read on any thread sees the latest write.
        /// </summary>
        private volatile bool busy;

        public ObservableCollection<string> Items { get; } = new ObservableCollection<string>();

        public ICommand RefreshDataCommand { get; }
        public ICommand MakeCallCommand { get; }
        public ICommand SendTextCommand { get; }
        //------------------------------------------------------------------------------------
        private INavigation _Navigation;
        public INavigation Navigation
        {
            get => _Navigation;
            set
            {
                if (Equals(_Navigation, value))
                {
                    return;
                }

                _Navigation = value;
                OnPropertyChanged("Navigation");
            }
        }
        public bool IsBusy
        {
            get => busy;
            set
            {
                if (busy == value)
                {
                    return;
                }

                busy = value;
                OnPropertyChanged("IsBusy");
                // Raises CanExecuteChanged on every command so that bound controls re-query them
                // whenever the busy state flips.
                RefreshCanExecutes();
            }
        }
        public Contact oContact
        {
            get => ocontact;
            set
            {
                if (ocontact == value)
                {
                    return;
                }

                ocontact = value;
                OnPropertyChanged("oContact");
                RefreshCanExecutes();
            }
        }
        public ContactDetailsPageViewModel(INavigation navigation, IView View, Contact inContact)
        {
            try
            {
                this.View = View;
                Navigation = navigation;
                // Sets the field rather than oContact so that RefreshCanExecutes does not run
                // here; at this point the command properties are still null and casting them would
                // throw.
                ocontact = inContact;

                // The int parameter is ignored; every command invocation reloads the same contact.
                RefreshDataCommand = new Command<int>(async (x) => await RefreshData());
                MakeCallCommand = new Command<string>(async (x) => await MakeCall(x));
                SendTextCommand = new Command<string>(async (x) => await SendText(x));

                // The subscription stays in place until Listen(false) is called on this same
                // instance.
                Listen(true);
            }
            catch (Exception ex)
            {
                // Constructor errors are only logged, so the caller can still receive an instance
                // whose commands were never created.
                Logger.Error(ex);
            }

        }
        /// <summary>
        /// The casts succeed because Command&lt;T&gt; derives from Command.
        /// </summary>
        private void RefreshCanExecutes()
        {
            ((Command)RefreshDataCommand).ChangeCanExecute();
            ((Command)MakeCallCommand).ChangeCanExecute();
            ((Command)SendTextCommand).ChangeCanExecute();
        }
        public void Listen(bool Enable)
        {
            try
            {
                Logger.Trace($"Enable: {Enable.ToString()}");
                if (Enable)
                {
                    // The message name is the enum member's name as a string, and only messages
                    // sent by an AppStates instance reach this handler.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async delegate (AppStates x)
                    {
                        await Clear();
                    });
                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        public async Task Clear()
        {
            try
            {
                // BeginInvokeOnMainThread does not wait, so the Task that Clear returns completes
                // before Items and the view are actually cleared.
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        Items.Clear();

                        View.Clear();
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
        /// <summary>
        /// CallerName is filled in by the compiler and is used only in the trace log.
        /// </summary>
        public async Task RefreshData([CallerMemberName] string CallerName = "")
        {
            try
            {
                // intentionally prevent polling API after logging out. 
                if (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized)
                {
                    Logger.Warn("Shouldn't get here!");
                    return;
                }

                Logger.Trace($"CallerName: {CallerName}");
                IsBusy = true;

                // Lets the method wait for the UI-thread refill, so IsBusy stays true until Items
                // holds the numbers.
                var populated = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        Items.Clear();

                        foreach (var number in ocontact.Numbers)
                        {
                            Items.Add(number);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                    finally
                    {
                        // Completing in finally makes sure the await below returns even when
                        // Numbers throws, for example when ocontact is null.
                        populated.TrySetResult(true);
                    }
                });
                await populated.Task;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Runs on every path, including the early return for a sleeping app, so IsBusy
                // never stays stuck at true.
                IsBusy = false;
            }
            await Task.Yield();
        }
        public async Task MakeCall(string inPhone)
        {
            // Each call attempt builds a fresh outbound Call; nothing from it is kept on the view
            // model.
            Call oCall = new Call(CallType.VoIP, Direction.Outbound);

            try
            {
                Logger.Info($"");

                // Only one active VoIP call is allowed, so a second attempt stops here with a
                // toast.
                if (App.Instance.AppVoIP.oCallService.IsActiveCall())
                {
                    Utilities.ToastMessage("Call in progress. Please wait.");
                    return;
                }

                oCall.OtherPartyNumber_ContactName = ocontact.Name;

                oCall.OtherPartyNumber = inPhone ?? ""; ////needs to be e.164 before we make the call.
                // The friendly form keeps the number exactly as it was tapped, before stripping,
                // and is later shown in the confirmation prompt.
                oCall.OtherPartyNumber_Friendly = oCall.OtherPartyNumber;
                // Keeps only digits, '+', '#' and ','. For example "+1 (555) 010-0100" becomes
                // "+15550100100".
                oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());
                // "123#" is reduced to "123". Later, "123" skips validation and is used unchanged
                // as both the E.164 and the formatted value.
                if (oCall.OtherPartyNumber == "123#")
                {
                    oCall.OtherPartyNumber = "123";
                }
                var isValid = false;
                try
                {
                    // If parsing throws, isValid stays false and the flow ends in the "Invalid
                    // Number" alert unless the number is "123".
                    oCall.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(oCall.OtherPartyNumber, AppSettings.DialingFromRegion);
                    isValid = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oCall.OtherPartyNumber_PhoneNumber);

                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
                if (isValid || oCall.OtherPartyNumber == "123")
                {
                    // Only a number that passed validation is formatted, for example
                    // "+15550100100".
                    oCall.OtherPartyNumber_E164 = oCall.OtherPartyNumber != "123" ? PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.E164) : "123";

                    //if it's a U.S. number, clean that number up for display
                    if (oCall.OtherPartyNumber_PhoneNumber?.CountryCode == 1)
                    {
                        // National format applies to country code 1 only. The ?. guards the case
                        // where the parse threw and no parsed number exists.
                        oCall.OtherPartyNumber_Formatted = PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.NATIONAL);
                    }
                    else
                    {
                        oCall.OtherPartyNumber_Formatted = (oCall.OtherPartyNumber != "123" ? oCall.OtherPartyNumber_E164 : "123");
                    }

                    // The prompt is skipped (answer is true) unless both voipDefault and
                    // callConfirmations are set.
                    var answer = !AppSettingsPageViewModel.voipDefault || !AppSettingsPageViewModel.callConfirmations;

                    if (!answer)
                    {
                        // DisplayAlert returns true when "Call" is pressed and false when "Cancel"
                        // is pressed.
                        answer = await App.Instance.oMasterDetailedPage.DisplayAlert($"{oCall.OtherPartyNumber_Friendly}", "", "Call","Cancel");
                    }

                    if (answer)
                    {
                        // Interpolation turns a null ActivePublicNumber into an empty string, so
                        // null falls through to the else branch.
                        if ($"{App.Instance.AppStates.ActivePublicNumber}" == "All Vumbers")
                        {
                            // The user picks the outgoing number; an empty or whitespace result
                            // means no choice was made, and no call is placed.
                            var chosenNumber = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);

                            if (!String.IsNullOrWhiteSpace(chosenNumber))
                            {
                                // The chosen entry is resolved to a number. If the result equals
                                // the chosen entry, the entry was already a number and the
                                // nickname is left empty.
                                var item = App.Instance.BravetoAPI.GetPublicNumber(chosenNumber);

                                // Parsing or formatting errors are not caught here; the outer
                                // catch logs them and no call is placed.
                                oCall.PublicNumber = PhoneNumbersFormat.oPhoneNumberUtil.Format(PhoneNumbersFormat.oPhoneNumberUtil.Parse(item, AppSettings.DialingFromRegion), PhoneNumbers.PhoneNumberFormat.E164);

                                oCall.PublicNumber_NickName = item == chosenNumber ? String.Empty : chosenNumber;
                                oCall.PublicNumber_Friendly = oCall.PublicNumber_NickName;
                                oCall.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(oCall.PublicNumber, AppSettings.DialingFromRegion, PhoneNumbers.PhoneNumberFormat.NATIONAL);
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            var item = App.Instance.AppStates.ActivePublicNumber;

                            oCall.PublicNumber = PhoneNumbersFormat.oPhoneNumberUtil.Format(PhoneNumbersFormat.oPhoneNumberUtil.Parse(App.Instance.AppStates.ActivePublicNumber, AppSettings.DialingFromRegion), PhoneNumbers.PhoneNumberFormat.E164);

                            // The nickname is kept only when it differs from the active number
                            // itself.
                            oCall.PublicNumber_NickName = item == App.Instance.AppStates.ActivePublicNumberNickName ? String.Empty : App.Instance.AppStates.ActivePublicNumberNickName;
                            oCall.PublicNumber_Friendly = oCall.PublicNumber_NickName;
                            oCall.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(oCall.PublicNumber, AppSettings.DialingFromRegion, PhoneNumbers.PhoneNumberFormat.NATIONAL);
                        }

                        //do we have VoIP/TDM calling enabled?
                        if (!AppSettings.VoIPEnabled && !AppSettings.TDMEnabled)
                        {
                            await App.Instance.oMasterDetailedPage.DisplayAlert("", "VoIP nor TDM are enabled. Please enable one or the other.", "OK");
                            return;
                        }
                        else if (AppSettings.TDMEnabled && (!AppSettingsPageViewModel.voipDefault || !AppSettings.VoIPEnabled))
                        {
                            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Phone, false);
                            // If phone permission is not granted, the method ends with no call and
                            // no message.
                            if (DevicePermissions.oPermissionPhone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                // View is passed with the as operator, so it arrives as null when
                                // the view is not a ContentPage.
                                await App.Instance.AppTDM.MakeCall(View as ContentPage, oCall);
                                return;
                            }
                        }
                        else
                        {
                            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Microphone, false);
                            if (DevicePermissions.oPermissionMicrophone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                await App.Instance.AppVoIP.MakeCall(View as ContentPage, oCall);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Shows the stripped number, not the text as it was tapped.
                    await App.Instance.oMasterDetailedPage.DisplayAlert("", "Invalid Number: " + Environment.NewLine + oCall.OtherPartyNumber, "OK");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Unlike MakeCall, no validation or E.164 formatting is done: the public number is used
        /// exactly as it comes from the settings or the lookup.
        /// </summary>
        private async Task SendText(string inPhone)
        {
            Call oCall = new Call(CallType.VoIP, Direction.Outbound);

            try
            {
                oCall.OtherPartyNumber_Raw = inPhone;

                // A null inPhone makes Where throw ArgumentNullException; the catch logs it and
                // finally still hides the dialog.
                oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber_Raw.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());

                if ($"{App.Instance.AppStates.ActivePublicNumber}" == "All Vumbers")
                {
                    var chosenNumber = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);
                    if (!String.IsNullOrWhiteSpace(chosenNumber))
                    {
                        oCall.PublicNumber = App.Instance.BravetoAPI.GetPublicNumber(chosenNumber);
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

                //tell the Recent Messages list to refresh
                MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivity.ToString());

                //get the message thread
                BravetoAPI.smsMessageThread oThread = (App.Instance.oMessageNavPage.RootPage as MessagePage).GetSMSMessageThread(oCall.PublicNumber, oCall.OtherPartyNumber);
                if (oThread != null)
                {
                    // The loading dialog opened here is closed by the finally block on every exit
                    // path, including the early return when no number is chosen.
                    Utilities.ShowUserDialog(AppStrings.Loading);
                    App.Instance.oChatPage.oChatPageViewModel.CallerIDName = oThread?.callerIdName;
                    await App.Instance.oChatPage.oChatPageViewModel.InitLoading(oThread, true);
                    // When the thread loads with messages, the chat page is pushed first and then
                    // refreshed. With no messages, it is refreshed first and then pushed. In both
                    // cases it is pushed only if it has no parent, that is, it is not already on a
                    // navigation stack.
                    if (App.Instance.oChatPage.oChatPageViewModel.Items != null && App.Instance.oChatPage.oChatPageViewModel.Items.Count() > 0)
                    {
                        if (App.Instance.oChatPage.Parent == null)
                        {
                            await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
                            App.Instance.oChatPage.oChatPageViewModel.LastMessageId = 0;
                            // RefreshData is not awaited, so SendText goes on to finish while the
                            // refresh runs.
                            App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread);
                        }
                    }
                    else
                    {
                        if (App.Instance.oChatPage.Parent == null)
                        {
                            await App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread);
                            await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
                        }
                    }
                }
                else
                {

                    // Writes the tapped number into the shared contact object before it is handed
                    // to the new message page.
                    this.oContact.Number = inPhone;
                    App.Instance.oNewMessagePage = new NewMessagePage(oContact, inPhone, null, oCall.PublicNumber);
                    if (App.Instance.oNewMessagePage.Parent == null)
                    {
                        await Navigation.PushAsync(App.Instance.oNewMessagePage, AppSettings.Animations);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                Utilities.HideUserDialog();
            }
        }
    }
}
