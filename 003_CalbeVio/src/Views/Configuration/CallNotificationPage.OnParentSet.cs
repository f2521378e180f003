/*
 * Reacts to the call notification page being attached or detached. On attach it calls
 * GetListHeight on the shared configure page view model and starts loading configuration details
 * for the active public number, then stores and applies them when they arrive. On detach it takes
 * every email row out of edit mode, enables its edit option, and marks entries as not editable.
 */
using System;
using CalbeVio.CustomControls;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    public partial class CallNotificationPage : KeyBoardOverlapPage
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        protected override async void OnParentSet()
        {
            try
            {
                // A non-null Parent means the page has just been attached; null means it has been
                // removed.
                if (Parent != null)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.GetListHeight("Call Notification");
                    App.Instance.BravetoAPI.GetConfigureDetails(App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber).ContinueWith(ConfigureDetails =>
                    {
                        // A fault or cancellation is only logged. A null result also leaves the
                        // stored details unchanged.
                        if (ConfigureDetails.IsFaulted || ConfigureDetails.IsCanceled)
                        {
                            Logger.Error(ConfigureDetails.Exception);
                            return;
                        }
                        if (ConfigureDetails.Result != null)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = ConfigureDetails.Result;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails);
                        }
                    });
                }
                else
                {
                    var lstEmails = App.Instance.oConfigurePage.oConfigurePageViewModel.LstEmails;
                    for (int i = 0; i < lstEmails.Count; i++)
                    {
                        if (lstEmails[i].EditEntry)
                        {
                            lstEmails[i].EditEntry = false;
                        }
                        if (!lstEmails[i].EnableEditOption)
                        {
                            lstEmails[i].EnableEditOption = true;
                        }
                    }
                    App.Instance.oConfigurePage.oConfigurePageViewModel.EntryEditable = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // The base call sits after the try block, so it runs even when the work above threw
            // and the error was logged.
            base.OnParentSet();
        }
    }
}
