/*
 * Hosts a popup bound to a view model built from its navigation and a voice name; when the popup
 * is detached, the greeting text is reset from that voice's stored prompt.
 */
using NLog;
using Rg.Plugins.Popup.Pages;

using System;

using CalbeVio.ViewModels.PopupViewModel;

namespace CalbeVio.Views.Popup
{
    public partial class GreetingPopup : PopupPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        GreetingPopupViewModel oGreetingPopupViewModel;
        public GreetingPopup(string VoiceName)
        {
            try
            {
                InitializeComponent();
                // The field keeps this view model so OnParentSet can reach it later.
                BindingContext = oGreetingPopupViewModel = new GreetingPopupViewModel(Navigation, VoiceName);
                oGreetingPopupViewModel.SaveGreetingTextEnabled = false;

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        protected override void OnParentSet()
        {
            try
            {
                // Parent is null once the popup is removed, so entered text is overwritten.
                if (Parent == null)
                {

                    // A failed lookup is caught and logged, leaving the text unchanged.
                    oGreetingPopupViewModel.GreetingText = oGreetingPopupViewModel.tempPromptText[oGreetingPopupViewModel.VoiceName];
                    base.OnParentSet();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
