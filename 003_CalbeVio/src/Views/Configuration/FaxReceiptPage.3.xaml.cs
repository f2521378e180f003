/*
 * Keeps the fax receipt section of the shared configure view model in step with the page being
 * attached or detached. On attach it recomputes list height and fetches configuration details for
 * the active public number, then stores them and refreshes status. On detach each fax email row
 * leaves edit mode and gets its edit option back, and fax entry editing is switched off.
 */
using MvvmHelpers;
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.CustomControls;
using CalbeVio.Helper;


namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaxReceiptPage : KeyBoardOverlapPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        protected override async void OnParentSet()
        {
            try
            {
                // A non-null Parent means the page was just attached; null means it was removed.
                if (Parent != null)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.GetListHeight("Fax Receipt");
                    App.Instance.BravetoAPI.GetConfigureDetails(App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber).ContinueWith(ConfigureDetails =>
                    {
                        // The continuation runs once the fetch finishes; a null result leaves the
                        // stored details unchanged.
                        if (ConfigureDetails.Result != null)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = ConfigureDetails.Result;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.faxHeight = 0;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails);
                        }
                    });
                }
                else
                {
                    // Every row is reset so that no row is still in edit mode after the page
                    // leaves.
                    for (var i = 0; i < App.Instance.oConfigurePage.oConfigurePageViewModel.FaxLstEmails.Count; i++)
                    {
                        if (App.Instance.oConfigurePage.oConfigurePageViewModel.FaxLstEmails[i].EditEntry)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.FaxLstEmails[i].EditEntry = false;
                        }
                        if (!App.Instance.oConfigurePage.oConfigurePageViewModel.FaxLstEmails[i].EnableEditOption)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.FaxLstEmails[i].EnableEditOption = true;
                        }
                    }
                    App.Instance.oConfigurePage.oConfigurePageViewModel.FaxEntryEditable = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // The base handler runs after either path, including when an exception was logged.
            base.OnParentSet();
        }
    }
}
