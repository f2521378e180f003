/*
 * Drives a screen that links a mobile number to the device in two steps. SendConfirmationTapped
 * validates the entered number with the phone-number library, rejects the account's own virtual
 * numbers, asks the API to send an SMS code and then turns ConfirmationPage on. ContinueTapped
 * checks that code, registers the digits-only number with TDMCallUpdate, saves it to AppSettings
 * and copies it to the settings page. Entering the special VoIP value instead turns VoIP on.
 * IsLogin decides whether finishing pops back, or first puts the master-detail page beneath this
 * one.
 */
using NLog;
using PhoneNumbers;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Helper;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views.Popup;
using Xamarin.Forms;
using static CalbeVio.Helper.AppStates;

namespace CalbeVio.ViewModels
{
    public class LinkYourMobilePageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private Command _CmdSendConfirmation;
        public Command CmdSendConfirmation
        {
            get => _CmdSendConfirmation;
            private set
            {
                if (Equals(_CmdSendConfirmation, value)) return;
                _CmdSendConfirmation = value;
                OnPropertyChanged(nameof(CmdSendConfirmation));
            }
        }

        /// <summary>
        /// Only the constructor that takes isLogin creates this command; after the other two
        /// constructors it stays null.
        /// </summary>
        private Command _CmdSignout;
        public Command CmdSignout
        {
            get => _CmdSignout;
            private set
            {
                if (Equals(_CmdSignout, value)) return;
                _CmdSignout = value;
                OnPropertyChanged(nameof(CmdSignout));
            }
        }

        private Command _CmdContinue;
        public Command CmdContinue
        {
            get => _CmdContinue;
            private set
            {
                if (Equals(_CmdContinue, value)) return;
                _CmdContinue = value;
                OnPropertyChanged(nameof(CmdContinue));
            }
        }

        private Command _CmdResendCode;
        public Command CmdResendCode
        {
            get => _CmdResendCode;
            private set
            {
                if (Equals(_CmdResendCode, value)) return;
                _CmdResendCode = value;
                OnPropertyChanged(nameof(CmdResendCode));
            }
        }

        private INavigation _Navigation;
        public INavigation Navigation
        {
            get => _Navigation;
            set
            {
                if (Equals(_Navigation, value)) return;
                _Navigation = value;
                OnPropertyChanged(nameof(Navigation));
            }
        }

        private bool confirmationPage;
        public bool ConfirmationPage
        {
            get => confirmationPage;

            set
            {
                if (confirmationPage == value) return;
                confirmationPage = value;
                OnPropertyChanged(nameof(ConfirmationPage));
            }
        }

        /// <summary>
        /// Starts true; OnPrivateNumberChanged can only set it and OnFormatedPrivateNumberChanged
        /// can only clear it.
        /// </summary>
        private bool privateNumberChanged = true;
        public bool PrivateNumberChanged
        {
            get => privateNumberChanged;

            set
            {
                if (privateNumberChanged == value) return;
                privateNumberChanged = value;
                OnPropertyChanged(nameof(PrivateNumberChanged));
            }
        }

        private string privateNumber;
        public string PrivateNumber
        {
            get => privateNumber;

            set
            {
                if (string.Equals(privateNumber, value, StringComparison.Ordinal)) return;
                privateNumber = value;
                // Order matters: the raw number is compared first, then FormatedPrivateNumber is
                // recomputed, and its setter runs the clearing check on the formatted value.
                OnPrivateNumberChanged();
                FormatedPrivateNumber = AppConstants.FormatText(privateNumber);
                OnPropertyChanged(nameof(PrivateNumber));
            }
        }

        private string formatedPrivateNumber;
        public string FormatedPrivateNumber
        {
            get => formatedPrivateNumber;

            set
            {
                if (string.Equals(formatedPrivateNumber, value, StringComparison.Ordinal)) return;
                formatedPrivateNumber = value;
                OnFormatedPrivateNumberChanged();
                OnPropertyChanged(nameof(FormatedPrivateNumber));
            }
        }

        /// <summary>
        /// Set together on each successful code request: TempPrivateNumber keeps the number the
        /// code was sent to, and AlreadytryedNo gains its digits-only form, with repeats added
        /// again.
        /// </summary>
        public string TempPrivateNumber;
        public List<string> AlreadytryedNo = new List<string>();

        public bool TempConfirmationPage;

        private string confirmationCode;
        public string ConfirmationCode
        {
            get => confirmationCode;

            set
            {
                if (string.Equals(confirmationCode, value, StringComparison.Ordinal)) return;
                confirmationCode = value;
                OnPropertyChanged(nameof(ConfirmationCode));
            }
        }

        private bool isLogin;
        public bool IsLogin
        {
            get => isLogin;
            set
            {
                if (isLogin == value)
                {
                    return;
                }

                isLogin = value;
                OnPropertyChanged(nameof(IsLogin));
            }
        }

        /// <summary>
        /// Independent of PrivateNumber. If formatting throws, the exception is logged and
        /// inputString keeps the new value, with its notification already raised, while DisplayText
        /// is unchanged.
        /// </summary>
        private string inputString = "";
        public string InputString
        {
            get => inputString;
            set
            {
                try
                {
                    if (inputString == value)
                        return;
                    inputString = value;
                    OnPropertyChanged(nameof(InputString));
                    DisplayText = AppConstants.FormatText(inputString);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
        }

        private string displayText = "";
        public string DisplayText
        {
            get => displayText;
            set
            {
                if (displayText == value)
                    return;
                displayText = value;
                OnPropertyChanged(nameof(DisplayText));
            }
        }


        /// <summary>
        /// Writes the isLogin field directly, so no notification fires, and leaves CmdSignout
        /// unset; send and resend share one handler.
        /// </summary>
        public LinkYourMobilePageViewModel(INavigation navigation)
        {
            Navigation = navigation;
            isLogin = false;
            CmdSendConfirmation = new Command(SendConfirmationTapped);
            CmdContinue = new Command(ContinueTapped);
            CmdResendCode = new Command(SendConfirmationTapped);
        }
        /// <summary>
        /// The login-flow constructor: it is the only one that wires the sign-out command, and
        /// finishing here navigates into the master-detail page.
        /// </summary>
        public LinkYourMobilePageViewModel(INavigation navigation, bool isLogin)
        {
            Navigation = navigation;
            IsLogin = isLogin;
            CmdSignout = new Command(SignoutTapped);
            CmdSendConfirmation = new Command(SendConfirmationTapped);
            CmdContinue = new Command(ContinueTapped);
            CmdResendCode = new Command(SendConfirmationTapped);
        }
        /// <summary>
        /// Pre-fills the number through the PrivateNumber setter, which also computes
        /// FormatedPrivateNumber and PrivateNumberChanged before any command exists.
        /// </summary>
        public LinkYourMobilePageViewModel(INavigation navigation, string devicePhoneNumber)
        {
            Navigation = navigation;
            isLogin = false;
            PrivateNumber = devicePhoneNumber;
            CmdSendConfirmation = new Command(SendConfirmationTapped);
            CmdContinue = new Command(ContinueTapped);
            CmdResendCode = new Command(SendConfirmationTapped);
        }
        private async void ContinueTapped(object obj)
        {
            bool[] status = null;
            bool[] status1 = null;
            try
            {
                if (!Helper.Utilities.NetworkConnected())
                {
                    Helper.Utilities.ToastMessage(Helper.AppStrings.NetworkNotConected);
                    return;
                }

                // The code is validated against the current FormatedPrivateNumber, so editing the
                // number after sending checks the code against the new value.
                string confirmCode = ConfirmationCode;
                Helper.Utilities.ShowUserDialog(Helper.AppStrings.ValidatingCode);
                status = await App.Instance.BravetoAPI.ValidatePin(FormatedPrivateNumber, confirmCode);
                // ValidatePin results as handled here: null gives a retry toast, a false first
                // flag gives the generic retry alert, a false second flag gives the invalid-code
                // alert, and two true flags proceed.
                if (status != null)
                {
                    if (status[0])
                    {
                        if (status[1])
                        {
                            // Keeps only digits, '+', '#' and ','; for example "+1 (555) 123-4567"
                            // becomes "+15551234567". This form is what gets registered and
                            // stored.
                            string newDeviceNumber = new string(FormatedPrivateNumber.Where(c => char.IsDigit(c)
                        || (c == '+') || c == '#' || c == ',').ToArray());

                            status1 = await App.Instance?.BravetoAPI?.TDMCallUpdate(newDeviceNumber, Helper.AppSettings.PushSandBox);
                            // The number is saved only when the update returns both flags true;
                            // otherwise the busy dialog is hidden first so the alert is not
                            // covered.
                            if (status1 != null && status1[0] && status1[1])
                            {
                                Helper.AppSettings.DevicePhoneNumber = newDeviceNumber;
                                await AppSettings.Save();
                                // The settings view model gets the new value, and its change
                                // notification is raised explicitly so its bound display
                                // refreshes.
                                App.Instance.oAppSettingsPage.oAppSettingsPageViewModel.DevicePhoneNumber = Helper.AppSettings.DevicePhoneNumber;
                                App.Instance.oAppSettingsPage.oAppSettingsPageViewModel.OnPropertyChanged(nameof(App.Instance.oAppSettingsPage.oAppSettingsPageViewModel.DevicePhoneNumber));
                                // When the device is in the region numbers are dialed from and
                                // VoIP is the default, linking a mobile number switches that
                                // default off.
                                if (App.Instance.DeviceRegion == Helper.AppSettings.DialingFromRegion && App.Instance.oAppSettingsPage.oAppSettingsPageViewModel.VoIPDefault)
                                {
                                    App.Instance.oAppSettingsPage.oAppSettingsPageViewModel.VoIPDefault = false;
                                }
                                if (!IsLogin)
                                {
                                    await Navigation.PopAsync();
                                    return;
                                }
                                else
                                {
                                    // In the login flow the master-detail page is inserted below
                                    // this page, so popping leaves it on top instead of returning
                                    // to the login stack.
                                    Navigation.InsertPageBefore(App.Instance.oMasterDetailedPage, App.Instance.oLinkYourMobilePage);
                                    await Navigation.PopAsync();
                                }
                            }
                            else
                            {
                                Helper.Utilities.HideUserDialog();
                                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Please try again...", "", "OK");
                            }
                        }
                        else
                        {
                            Helper.Utilities.HideUserDialog();
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Confirmation Code is invalid" + Environment.NewLine 
                                + "Press Resend Code to receive again", "", "OK");
                        }

                    }
                    else
                    {
                        Helper.Utilities.HideUserDialog();
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Please try again...", "", "OK");
                    }
                }
                else
                {
                    Helper.Utilities.ToastMessage("Please try again...");
                }
                return;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Helper.Utilities.ToastMessage("Please try again...");
            }
            finally
            {
                // Hides the busy dialog on every exit, including the network-failure return where
                // it was never shown.
                Helper.Utilities.HideUserDialog();
            }
        }
        /// <summary>
        /// Opens SignoutPopup over this page; any exception is logged, and the finally block hides
        /// a busy dialog if one is showing.
        /// </summary>
        private async void SignoutTapped(object obj)

        {

            try
            {
                await Navigation.PushPopupAsync(new SignoutPopup(false,false));
                return;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                Helper.Utilities.HideUserDialog();
            }
        }
        /// <summary>
        /// The last parsed number, written and read only within SendConfirmationTapped.
        /// </summary>
        private PhoneNumber oPhoneNumber;
        private async void SendConfirmationTapped(object obj)
        {
            // Both the send and the resend button must pass a non-null parameter; an empty
            // formatted number is ignored with no feedback.
            if (obj == null || string.IsNullOrEmpty(FormatedPrivateNumber))
                return;
            try
            {
                if (!Helper.Utilities.NetworkConnected())
                {
                    Helper.Utilities.ToastMessage(Helper.AppStrings.NetworkNotConected);
                    return;
                }
                string phoneNumber = FormatedPrivateNumber;
                // Length counts the formatted string, separators included, so this is only a
                // coarse check before parsing; it also means the VoIP value below is reached only
                // if it is at least ten characters long.
                if( phoneNumber.Length < 10)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Invalid Phone Number",phoneNumber,"OK");
                    return;
                }
                // DialingFromRegion is the default region, so a number without a country prefix is
                // read as a number in that region.
                oPhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(phoneNumber, Helper.AppSettings.DialingFromRegion);
                if (PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oPhoneNumber))
                {
                    // Rejects the account's own virtual numbers by comparing the parsed national
                    // number as text: "+15551234567" gives 5551234567, which matches a virtual
                    // number stored as "5551234567".
                    if (!(App.Instance?.BravetoAPI?.oVirtualNumbers.Any(i => i.number == oPhoneNumber.NationalNumber.ToString())).Value)
                    {
                        Helper.Utilities.ShowUserDialog(Helper.AppStrings.SendingCode);
                        // Requests SMS delivery; the returned flags are read the same way as
                        // ValidatePin's in ContinueTapped.
                        var status = await App.Instance.BravetoAPI.ValidatePhone(FormatedPrivateNumber, "SMS");
                        if (status != null)
                        {
                            if (status[0])
                            {
                                if (status[1])
                                {
                                    TempPrivateNumber = PrivateNumber;
                                    AlreadytryedNo.Add(new string(privateNumber.Where(c => char.IsDigit(c)
                                    || (c == '+') || c == '#' || c == ',').ToArray()));
                                    // Switches the view to the code-entry state;
                                    // TempConfirmationPage keeps a copy of that state beside the
                                    // bound property.
                                    TempConfirmationPage = ConfirmationPage = true;
                                }
                                else
                                {
                                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Invalid Number", "", "OK");
                                }
                            }
                            else
                            {
                                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Please try again...", "", "OK");
                            }
                        }
                        else
                        {
                            Helper.Utilities.ToastMessage("Please try again...");
                        }
                    }
                    else
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Invalid", "Please input the mobile phone number linked to this device rather than your Braveto number.", "OK");
                    }
                    // Every path for a valid number ends here, so the dialog is hidden whichever
                    // alert was shown; this method has no finally block to do it.
                    Helper.Utilities.HideUserDialog();
                    return;
                }
                else
                {
                    if (!string.IsNullOrEmpty(phoneNumber))
                    {
                        // A number that failed validation but equals the app's VoIP string turns
                        // VoIP calling on instead of linking a mobile number.
                        if (phoneNumber == Helper.AppStrings.DeviceNumberVoIP)
                        {
                            Helper.Utilities.ShowUserDialog(Helper.AppStrings.TurningOnVoIP);
                            if (!App.Instance.oAppSettingsPage.oAppSettingsPageViewModel.VoIPDefault)
                            {
                                // When VoIP is not yet the default, registration starts for the
                                // link page and the method returns with the TurningOnVoIP dialog
                                // still up.
                                await App.Instance.AppVoIP.RegisterVoIP(true, VoIPPageType.LinkNumberPage);
                                return;
                            }
                            else
                            {
                                // VoIP is already the default: leave the screen the same way as
                                // after a successful link.
                                if (!IsLogin)
                                {
                                    await Navigation.PopAsync();
                                }
                                else
                                {
                                    Navigation.InsertPageBefore(App.Instance.oMasterDetailedPage, App.Instance.oLinkYourMobilePage);
                                    await Navigation.PopAsync();
                                }
                            }
                            // Clears the dialog title set for the VoIP message before hiding the
                            // dialog.
                            Helper.Utilities.uDialogs.Title = "";
                            Helper.Utilities.HideUserDialog();
                            return;
                        }
                        Logger.Debug("Invalid Phone Number: " + phoneNumber);
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Invalid Phone Number", phoneNumber, "OK");
                        return;
                    }
                    else
                    {
                        Logger.Debug("Skipped.");
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // The dialog is hidden here too, because it may have been shown before the
                // failure.
                Helper.Utilities.HideUserDialog();
                Helper.Utilities.ToastMessage("Please try again...");
            }
        }

        /// <summary>
        /// Compares the digits-only form of the new PrivateNumber with the stored device number and
        /// sets PrivateNumberChanged when they differ; a null PrivateNumber throws inside and is
        /// logged.
        /// </summary>
        private void OnPrivateNumberChanged()
        {
            try
            {
                string deviceNumber = new string(PrivateNumber.Where(c => char.IsDigit(c)
                        || (c == '+') || c == '#' || c == ',').ToArray());
                if(Helper.AppSettings.DevicePhoneNumber != deviceNumber)
                {
                    PrivateNumberChanged = true;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Clears PrivateNumberChanged when the digits-only formatted number equals the stored
        /// device number; an empty formatted value leaves the flag as it is.
        /// </summary>
        private void OnFormatedPrivateNumberChanged()
        {
            try
            {
                if (!string.IsNullOrEmpty( FormatedPrivateNumber))
                {
                    string deviceNumber = new string(FormatedPrivateNumber.Where(c => char.IsDigit(c)
                    || (c == '+') || c == '#' || c == ',').ToArray());

                    if (Helper.AppSettings.DevicePhoneNumber == deviceNumber)
                    {
                        PrivateNumberChanged = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Finishes the screen after VoIP registration: outside the login flow it refreshes the
        /// settings page data and pops, and in the login flow it puts the master-detail page below
        /// this page and pops.
        /// </summary>
        public async System.Threading.Tasks.Task VoIPRegistered()
        {
            try
            {
                if (!IsLogin)
                {
                    await App.Instance.oAppSettingsPage.oAppSettingsPageViewModel.RefreshData();
                    await Navigation.PopAsync();
                    return;
                }
                else
                {
                    Navigation.InsertPageBefore(App.Instance.oMasterDetailedPage, App.Instance.oLinkYourMobilePage);
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
