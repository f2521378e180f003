/*
 * Backs the in-call screen: the call state text and the duration are pushed in from outside, while
 * the heading, name and number are read on each access from the call held by the in-call page.
 * Setting CallState re-raises every property derived from it or from that call, so the view
 * refreshes them all at once. The hang-up command ends the call through the call service and
 * closes the page. The hold command toggles hold and stores the outcome in AppVoIP.CallOnHold
 * before the page redraws its buttons.
 */
using System;
using NLog;
using CalbeVio.Helper;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    /// <summary>
    /// The in-call screen: who is on the line, how long, and the hold and hang-up actions.
    /// </summary>
    public class CallInProgressPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shown as 00:00 until a duration is first set.
        /// </summary>
        private string _CallDuration = "00:00";
        public string CallDuration
        {
            get => _CallDuration;
            set
            {
                if (string.Equals(_CallDuration, value, StringComparison.Ordinal))
                    return;
                _CallDuration = value;
                OnPropertyChanged(nameof(CallDuration));
            }
        }

        private string _CallState;
        public string CallState
        {
            get => _CallState;
            set
            {
                if (string.Equals(_CallState, value, StringComparison.Ordinal))
                    return;
                _CallState = value;
                OnPropertyChanged(nameof(CallState));
                // These getters hold no state of their own, so without this loop the view would
                // keep the values computed for the previous state.
                foreach (var name in new[] { nameof(PublicNumberHeading), nameof(CalleeName), nameof(CalleeNumber), nameof(CallDurationVisbility),
                    nameof(FeedbackText), nameof(FeedbackVisibility), nameof(CallEndVisibility), nameof(SpeakerHideShow) })
                    OnPropertyChanged(name);
            }
        }

        // The call the page shows (AppVoIP.MakeCall hands it to the page): the company number it goes through.
        private Call PageCall => App.Instance?.oCallInProgressPage?.oCall;

        /// <summary>
        /// Empty while no call is attached; an inbound call reads "Call to", any other direction
        /// "Calling from".
        /// </summary>
        public string PublicNumberHeading => PageCall == null ? "" : PageCall.Direction == Direction.Inbound ? "Call to" : "Calling from";

        public string CalleeName => PageCall?.PublicNumber_NickName;

        public string CalleeNumber => PageCall?.PublicNumber_Formatted;

        public bool CallDurationVisbility => CallState == "Connected";

        /// <summary>
        /// For example, CallState "Ringing" gives FeedbackText "Ringing" with FeedbackVisibility
        /// true; "Connected" gives an empty text and shows the duration instead; a null or empty
        /// state hides both the feedback and the end button.
        /// </summary>
        public string FeedbackText => CallDurationVisbility ? "" : CallState;

        public bool FeedbackVisibility => !CallDurationVisbility && !string.IsNullOrEmpty(CallState);

        public bool CallEndVisibility => !string.IsNullOrEmpty(CallState);

        public ImageSource SpeakerHideShow => AppVoIP.LoudSpeakerStatus ? "resource://CalbeVio.Resource.ic_loud_active.svg" : "resource://CalbeVio.Resource.ic_volume.svg";

        private string _ContactName;
        public string ContactName
        {
            get => _ContactName;
            set
            {
                if (string.Equals(_ContactName, value, StringComparison.Ordinal))
                    return;
                _ContactName = value;
                OnPropertyChanged(nameof(ContactName));
            }
        }

        private string _ContactPhoneFormatted;
        public string ContactPhoneFormatted
        {
            get => _ContactPhoneFormatted;
            set
            {
                if (string.Equals(_ContactPhoneFormatted, value, StringComparison.Ordinal))
                    return;
                _ContactPhoneFormatted = value;
                OnPropertyChanged(nameof(ContactPhoneFormatted));
            }
        }

        private string _ContactPhoneType;
        public string ContactPhoneType
        {
            get => _ContactPhoneType;
            set
            {
                if (string.Equals(_ContactPhoneType, value, StringComparison.Ordinal))
                    return;
                _ContactPhoneType = value;
                OnPropertyChanged(nameof(ContactPhoneType));
            }
        }

        public Command CmdEndCall { get; }

        public Command CmdHold { get; }

        /// <summary>
        /// The mic and speaker taps (their handlers on the page change the call) then show the audio route.
        /// </summary>
        public Command MicHideShowTapCommand { get; }

        public Command SpeakerShowTapCommand { get; }

        public CallInProgressPageViewModel()
        {
            CmdEndCall = new Command(EndCall);
            CmdHold = new Command(HoldTapped);
            // Both taps share one command, which only re-raises SpeakerHideShow so the icon
            // follows AppVoIP.LoudSpeakerStatus.
            MicHideShowTapCommand = SpeakerShowTapCommand = new Command(() => OnPropertyChanged(nameof(SpeakerHideShow)));
        }

        /// <summary>
        /// Hangs up and closes the in-call page if it is showing.
        /// </summary>
        public async void EndCall()
        {
            try
            {
                Logger.Trace("");
                App.Instance.AppVoIP.oCallService.hangUp();
                // The pop happens only when the in-call page is the topmost modal, so a different
                // modal page is not closed by mistake.
                if (Utilities.IsTopOfModalStack(typeof(CallInProgressPage)))
                {
                    await App.Instance.oMasterDetailedPage.Navigation.PopModalAsync(AppSettings.Animations);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private async void HoldTapped()
        {
            int res = -1;
            try
            {
                Logger.Trace("");
                // Asks for the opposite of the current hold state; -1 means the request failed,
                // and the stored state is left as it was.
                res = await App.Instance.AppVoIP.oCallService.hold(!AppVoIP.CallOnHold);
                if (res == -1)
                {
                    Logger.Error("hold failed, result:" + res.ToString() + ", CallOnHold: " + (!AppVoIP.CallOnHold).ToString());
                    return;
                }
                // Any other result is taken as the new state: 1 means on hold and anything else
                // means not on hold. For example, asking for hold while off and getting 1 sets
                // CallOnHold to true.
                AppVoIP.CallOnHold = (res == 1);
                await App.Instance.oCallInProgressPage.UpdateButtonStatus();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
