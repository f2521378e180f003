/*
 * Shows one knowledge-base article in a popup. The title and HTML body are copied from the
 * ConfigurationInfo once, at construction, and the close command pops the topmost popup.
 */
using System;
using System.Linq;
using NLog;
using Rg.Plugins.Popup.Services;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Configuration
{
    /// <summary>
    /// Shows one knowledge-base article (title and HTML body) in a popup.
    /// </summary>
    public class ConfigurationInfoPopupViewModel : ViewModelBase
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public string PopupTitle { get; }

        public string PopupContext { get; }

        public Command CmdClosePopup { get; }

        public ConfigurationInfoPopupViewModel(ConfigurationInfo oConfigurationInfo)
        {
            // Values are read once, so later changes to the article object do not reach the popup.
            PopupTitle = oConfigurationInfo.title;
            PopupContext = oConfigurationInfo.body;
            CmdClosePopup = new Command(ClosePopupTapped);
        }

        private async void ClosePopupTapped()
        {
            try
            {
                // Pops only when a popup is on the stack; any error while closing is logged, not
                // thrown.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
