/*
 * Backs the incoming-call screen with accept and reject commands that hand off to the app's VoIP
 * call service. Accepting first awaits a Bluetooth permission check, but only on Android does the
 * result decide whether the call is accepted. Rejecting goes straight to the service. Both
 * commands skip the service call when the VoIP object or its call service is null, and both log
 * any exception.
 */
using Acr.UserDialogs;
using NLog;
using Rg.Plugins.Popup.Services;
using System;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    public class IncomingCallPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private Command _CmdAcceptCall;
        public Command CmdAcceptCall
        {
            get => _CmdAcceptCall;
            set
            {
                if (Equals(_CmdAcceptCall, value)) return;
                _CmdAcceptCall = value;
                OnPropertyChanged(nameof(CmdAcceptCall));
            }
        }

        private Command _CmdRejectCall;
        public Command CmdRejectCall
        {
            get => _CmdRejectCall;
            set
            {
                if (Equals(_CmdRejectCall, value)) return;
                _CmdRejectCall = value;
                OnPropertyChanged(nameof(CmdRejectCall));
            }
        }

        private string callerDisplayName;
        public string CallerDisplayName
        {
            get => callerDisplayName;

            set
            {
                if (string.Equals(callerDisplayName, value, StringComparison.Ordinal)) return;
                callerDisplayName = value;
                OnPropertyChanged(nameof(CallerDisplayName));
            }
        }

        private string calleeDisplayName;
        public string CalleeDisplayName
        {
            get => calleeDisplayName;

            set
            {
                if (string.Equals(calleeDisplayName, value, StringComparison.Ordinal)) return;
                calleeDisplayName = value;
                OnPropertyChanged(nameof(CalleeDisplayName));
            }
        }

        /// <summary>
        /// The commands are created once, here, so the page can bind to them as soon as the view
        /// model exists.
        /// </summary>
        public IncomingCallPageViewModel()
        {
            CmdAcceptCall = new Command(AcceptCall);
            CmdRejectCall = new Command(RejectCall);
        }

        private async void AcceptCall(object obj)
        {
            try
            {
                // The check runs on every platform, but only Android acts on it: NotAllowed shows
                // a toast and stops, Wating stops silently, and any other status goes on to
                // accept.
                var status = await Xamarin.Forms.DependencyService.Get<Interfaces.IUtils>().CheckBlueToothPermission();
                if(Device.RuntimePlatform == Device.Android)
                {
                    if (status == Helper.AppStates.VoIPPermission.NotAllowed)
                    {
                        Helper.Utilities.ToastMessage("VoIP Calls are not allowed");
                        return;
                    }
                    if(status == Helper.AppStates.VoIPPermission.Wating)
                        return;
                }
                Logger.Debug("");
                // The null-conditional covers both a missing VoIP object and a missing call
                // service, so a tap with either unset does nothing.
                if (App.Instance.AppVoIP?.oCallService != null)
                {
                    App.Instance.AppVoIP.oCallService.acceptCall();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private async void RejectCall(object obj)
        {
            try
            {
                Logger.Debug("");
                // Declining needs no permission check and uses the same null guard as accepting.
                if (App.Instance.AppVoIP?.oCallService != null)
                {
                    App.Instance.AppVoIP.oCallService.declineCall();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
