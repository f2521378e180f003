/*
 * Places an outgoing call on behalf of a call record by first checking the device's own phone
 * number and then asking the Braveto API to connect the call. MakeCall stops early, returning
 * false, if the stored device number is not ten digits, matches one of the account's virtual
 * numbers, or fails phone-number validation for the dialing region. On success it may show iOS
 * call instructions, then dials the public number from the device. A busy dialog is shown while
 * the request runs and hidden on every path after it, including exceptions.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Diagnostics;

using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.PushNotification;
using NLog;

namespace CalbeVio.Helper
{
    public class AppTDM
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public AppTDM ()
		{
        }

        /// <summary>
        /// Returns true only when CallThrough succeeds and the local dial has been started; every
        /// validation failure, API refusal or exception yields false after telling the user.
        /// </summary>
        public async Task<Boolean> MakeCall (Page oContentPage, Call inCall)
		{
            Boolean ret = false;

            Logger.Debug("Source PublicNumber: " + inCall.PublicNumber + ", OtherPartyNumber: " + inCall.OtherPartyNumber);

            try
            {
                // The number passes only when it is ten digits, such as "5551234567", or is
                // exactly "123"; "555-123-4567" fails the digit test and opens the setup prompt
                // instead.
                if(!(AppSettings.DevicePhoneNumber.All(char.IsDigit) && AppSettings.DevicePhoneNumber.Length == 10) &&
                   AppSettings.DevicePhoneNumber != "123")
                {
                    await App.Instance.SetupDevicePhoneNumber(false);
                    return ret;
                }
                
                // If App.Instance or BravetoAPI is null the comparison sees null, which is not
                // true, so this check is skipped.
                if (App.Instance?.BravetoAPI?.oVirtualNumbers.Any(i => i.number == AppSettings.DevicePhoneNumber) == true)
                {
                    await App.Instance.oMasterDetailedPage.DisplayAlert("Invalid", "Please input the mobile phone number linked to this device rather than your Braveto number.", "OK");
                    return ret;
                }

                var oPhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(AppSettings.DevicePhoneNumber, AppSettings.DialingFromRegion);
                if (!PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oPhoneNumber))
                {
                    await App.Instance.oMasterDetailedPage.DisplayAlert("Invalid Device Number", "Before making calls, open your CalbeVio Settings by tapping \"Menu icon(top left)\" -> \"Settings\" -> \"App\" and enter the phone number for this device.", "OK");
                    return ret;
                }

                Utilities.ShowUserDialog("Connecting Call");

                // The device's own number goes to the API in E.164 form for DialingFromRegion, and
                // the other party's number is sent already in E.164 form.
                if (await App.Instance.BravetoAPI.CallThrough(inCall.PublicNumber, PhoneNumbersFormat.GetE164Number(AppSettings.DevicePhoneNumber, AppSettings.DialingFromRegion), inCall.OtherPartyNumber_E164))
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        App.Instance.oCallInstructionsPage.SetCallInstructions(inCall.OtherPartyNumber_Formatted, inCall.PublicNumber_Formatted);

                        // Popping before pushing leaves only one instructions page on the stack
                        // when calls are made repeatedly.
                        App.Instance.PopCallInstructionPage();
                        App.Instance.PushCallInstructionPage();

                        App.Instance.tmrCallInstructions.Change(15000, -1);
                    }

                    App.Instance.oUtils.MakeTDMPhoneCall(inCall.PublicNumber, inCall.PublicNumber);
                    ret = true;
                }
                else
                {
                    await App.Instance.oMasterDetailedPage.DisplayAlert("Error", "There was a problem making the call.", "OK");
                }

                // Reached after both the success and error branches; the catch block hides the
                // dialog separately.
                Utilities.HideUserDialog();

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Utilities.HideUserDialog();
                await App.Instance.oMasterDetailedPage.DisplayAlert("Error", "There was a problem making the call.", "OK");
            }

            return ret;
        }

    }
}
