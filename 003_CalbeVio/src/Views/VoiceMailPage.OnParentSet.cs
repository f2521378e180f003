/*
 * Keeps the configure page's view model in step with this page's attachment. When the page gets a
 * parent, it fetches the configuration for the active public number and stores it with a reset and
 * status update. Depending on routeCallSubTreatment, it then turns voice mail and the record view
 * off (values 16 or 4) or on. When the parent is cleared, it pauses and reloads the voice-mail
 * player unless the player is already paused at position zero. Failures hide any user dialog and
 * are logged.
 */
using System;
using CalbeVio.Helper;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class VoiceMailPage : ContentPage
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        protected override async void OnParentSet()
        {
            try
            {
                if (Parent != null)
                {
                    OnPageAppeared = true;
                    var ConfigureDetails = await App.Instance.BravetoAPI.GetConfigureDetails(App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber);
                    {
                        if (ConfigureDetails != null)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = ConfigureDetails;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.ResetAudioResponse("VoiceMail");
                            App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails);
                        }
                    }
                    // A null fetch leaves the previously stored details in place, and those are
                    // what this test reads.
                    if (App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails.routeCallSubTreatment == 16 || App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails.routeCallSubTreatment == 4)
                    {
                        App.Instance.oConfigurePage.oConfigurePageViewModel.IsVoiceMailEnabled = false;
                        if (App.Instance.oConfigurePage.oConfigurePageViewModel.IsRecordViewOpen)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.IsRecordViewOpen = false;
                        }
                    }
                    else
                    {
                        App.Instance.oConfigurePage.oConfigurePageViewModel.IsVoiceMailEnabled = true;

                        if (!App.Instance.oConfigurePage.oConfigurePageViewModel.IsRecordViewOpen)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.IsRecordViewOpen = true;
                        }
                    }
                }
                else
                {
                    // Skips only the case of paused at position 0. A player still playing, or
                    // paused at position 12, is set to paused and reloaded.
                    if (!App.Instance.oConfigurePage.oConfigurePageViewModel.IsPaused || App.Instance.oConfigurePage.oConfigurePageViewModel.oURLPlayerVoiceMail.CurrentPosition > 0)
                    {
                        App.Instance.oConfigurePage.oConfigurePageViewModel.IsPaused = true;
                        App.Instance.oConfigurePage.oConfigurePageViewModel?.ReloadVM("VoiceMail");
                        App.Instance.oConfigurePage.oConfigurePageViewModel?.TimerStart(false, "VoiceMail");
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
            // Because the method is async void, the base call runs only after the awaited fetch
            // finishes or fails, and the caller does not wait for it.
            base.OnParentSet();
        }
    }
}
