/*
 * Backs the sign-out confirmation popup. The constructor picks one of four confirmation messages
 * from whether a call is active and whether the app should quit, wires the confirm and close
 * commands, and sizes the header and footer rows from the screen height. Confirming hangs up,
 * closes every popup, and then either logs out or exits the app; closing only dismisses the
 * popups.
 */
using NLog;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.PopupViewModel
{
    public class SignoutPopupViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private bool _quit;

        public bool Quit
        {
            get => _quit;
            set
            {
                if (_quit == value)
                {
                    return;
                }

                _quit = value;
                OnPropertyChanged();
            }
        }

        private bool activeCall;

        public bool ActiveCall
        {
            get => activeCall;
            set
            {
                if (activeCall == value)
                {
                    return;
                }

                activeCall = value;
                OnPropertyChanged();
            }
        }

        private string strExitConfirmation;

        public string StrExitConfirmation
        {
            get => strExitConfirmation;
            set
            {
                if (strExitConfirmation == value)
                {
                    return;
                }

                strExitConfirmation = value;
                OnPropertyChanged();
            }
        }

        public SignoutPopupViewModel(bool isActiveCall, bool quit = false)
        {
            ActiveCall = isActiveCall;
            Quit = quit;
            // The outer choice is the active call and the inner is quit. An active call with quit
            // false gives "Hangup and Sign out.", and no call with quit true gives "Sign out and
            // Quit."; each is followed by a new line and "Are you sure?".
            StrExitConfirmation = !isActiveCall ? !quit ? "Sign out." + Environment.NewLine + "Are you sure?" : "Sign out and Quit." + Environment.NewLine + "Are you sure?" : !quit ? "Hangup and Sign out." + Environment.NewLine + "Are you sure?" : "Hangup, Sign out and Quit." + Environment.NewLine + "Are you sure?";
            Cmdconfirm = new Command(ConfirmSignout);
            CmdClosePopup = new Command(ClosePopuup);
            // Row heights come from App.PercentageWithScreenHeight with 2 for the header and 3 for
            // the footer, assigned after the message and commands.
            HeaderGridLength = new GridLength(App.PercentageWithScreenHeight(2));
            FooterGridLength = new GridLength(App.PercentageWithScreenHeight(3));
        }

        private GridLength headerGridLength;

        public GridLength HeaderGridLength
        {
            get => headerGridLength;
            set
            {
                if (headerGridLength.Equals(value))
                {
                    return;
                }

                headerGridLength = value;
                OnPropertyChanged();
            }
        }

        private GridLength footerGridLength;

        public GridLength FooterGridLength
        {
            get => footerGridLength;
            set
            {
                if (footerGridLength.Equals(value))
                {
                    return;
                }

                footerGridLength = value;
                OnPropertyChanged();
            }
        }

        private Command cmdconfirm;
        public Command Cmdconfirm { get => cmdconfirm; set { if (Equals(cmdconfirm, value)) { return; } cmdconfirm = value; OnPropertyChanged(); } }

        private Command cmdClosePopup;
        public Command CmdClosePopup { get => cmdClosePopup; set { if (Equals(cmdClosePopup, value)) { return; } cmdClosePopup = value; OnPropertyChanged(); } }


        public async void ConfirmSignout()
        {
            try
            {
                // The hang-up call is made whether or not ActiveCall is true, before any popup is
                // closed.
                App.Instance.AppVoIP.oCallService.hangUp();

                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    // Awaited, so every popup is gone before logout or exit starts.
                    await PopupNavigation.Instance.PopAllAsync();

                }
                // Quit chooses between LogoutFull with false and Exit. An exception from either is
                // logged, and the popups stay closed.
                if (Quit == false)
                {
                    await App.Instance.LogoutFull(false);
                }
                else
                {

                    await App.Instance.Exit();
                }

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public void ClosePopuup()
        {
            try
            {
                // Unlike confirm, the pop is not awaited and the call is left untouched.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    var poptask = PopupNavigation.Instance.PopAllAsync();

                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

    }
}
