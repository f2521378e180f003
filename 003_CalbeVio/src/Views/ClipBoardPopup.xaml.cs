/*
 * Shows a clipboard popup whose layout follows the dial pad's input: with an empty input string
 * only paste is offered, spanning the grid, otherwise copy is shown and paste narrows to one
 * column. When the popup is detached it clears the dial pad's clipboard-opened flag.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using CalbeVio.ViewModels;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClipBoardPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public ClipBoardPopupViewModel oClipBoardPopupViewModel;
        public ClipBoardPopup()
        {
            try
            {
                InitializeComponent();
                // The view model is kept in a field so OnParentSet can change its layout
                // properties later.
                BindingContext = oClipBoardPopupViewModel = new ClipBoardPopupViewModel();
                Resources["ClipBoardGridStyle"] = Resources["EntryPasteClipBoard"];

            }
            catch (Exception er)
            {
                Logger.Error(er);
            }

        }
        protected override void OnParentSet()
        {
            try
            {
                // Parent is null once the popup has been removed, so the flag is reset there.
                if(Parent == null)
                {
                    App.Instance.oDialPadPage.oDialPadPageViewModel.clipBoardOpened = false;
                }
                else if (string.IsNullOrEmpty(App.Instance.oDialPadPage.oDialPadPageViewModel.InputString))
                {
                    oClipBoardPopupViewModel.CopyVisible = false;
                    Resources["ClipBoardGridStyle"] = Resources["EntryPasteClipBoard"];
                    oClipBoardPopupViewModel.PasteColumnValue = 0;
                    // With copy hidden, paste starts at column 0 and spans three columns.
                    oClipBoardPopupViewModel.PasteColumnSpan = 3;
                }
                else
                {
                    oClipBoardPopupViewModel.CopyVisible = true;
                    Resources["ClipBoardGridStyle"] = Resources["EntryClipBoard"];

                    // With copy visible, paste takes only column 2.
                    oClipBoardPopupViewModel.PasteColumnValue = 2;
                    oClipBoardPopupViewModel.PasteColumnSpan = 1;
                }

            }
            catch (Exception er)
            {
                Logger.Error(er);
            }
            // Called outside the try, so the base handling runs even if the layout update throws.
            base.OnParentSet();
        }

    }
}
