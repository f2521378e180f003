/*
 * Shows a popup whose view model gets this page's Navigation and the showAll flag, and tracks in
 * shared AppConstants whether the popup is attached. Each attach clears the stored result. Closing
 * pops the top popup.
 */
using NLog;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using CalbeVio.Helper;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class AllVumbersMasterDetailedPage : PopupPage
    {


        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public AllVumbersViewModel oAllVumbersViewModel;
        public AllVumbersMasterDetailedPage(bool showAll)
        {
            try
            {
                InitializeComponent();
                // One instance serves as both binding context and public field. If construction
                // throws, the error is only logged, and the field may stay null.
                BindingContext = oAllVumbersViewModel = new AllVumbersViewModel(Navigation, showAll);
            }
            catch (Exception ex)
            {

                Logger.Error(ex);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            try
            {
                // The check skips popping on an empty stack. PopAsync is not awaited, so its
                // asynchronous failures bypass this catch.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    PopupNavigation.Instance.PopAsync();
                }

            }
            catch (Exception ex)
            {

                Logger.Error(ex);
            }
        }
        protected override void OnParentSet()
        {
            // A non-null Parent means the page was attached; null means it was removed.
            if (Parent != null)
            {

                //Write code here that needs to be executed when the popup is actually shown on the UI
                AppConstants.AllVumbersPopupOpened = true;
                AppConstants.AllVumbersResult = string.Empty;

            }
            else
            {
                AppConstants.AllVumbersPopupOpened = false;
            }


            base.OnParentSet();
        }
    }
}
