/*
 * Serves the dial pad's clipboard popup. Copy puts the dial pad's InputString on the clipboard,
 * and paste replaces that input with the phone-number characters of the clipboard text. Each
 * action closes the popup when it ends, whether it worked or threw.
 */
using System;
using System.Linq;
using NLog;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using CalbeVio.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    /// <summary>
    /// Copy and paste of the dial pad's number.
    /// </summary>
    public class ClipBoardPopupViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The layout values start with copy shown and paste one column wide in column 2; no code
        /// here changes them.
        /// </summary>
        private bool _CopyVisible = true;
        public bool CopyVisible
        {
            get => _CopyVisible;
            set
            {
                if (_CopyVisible == value)
                    return;
                _CopyVisible = value;
                OnPropertyChanged(nameof(CopyVisible));
            }
        }

        private int _PasteColumnSpan = 1;
        public int PasteColumnSpan
        {
            get => _PasteColumnSpan;
            set
            {
                if (_PasteColumnSpan == value)
                    return;
                _PasteColumnSpan = value;
                OnPropertyChanged(nameof(PasteColumnSpan));
            }
        }

        private int _PasteColumnValue = 2;
        public int PasteColumnValue
        {
            get => _PasteColumnValue;
            set
            {
                if (_PasteColumnValue == value)
                    return;
                _PasteColumnValue = value;
                OnPropertyChanged(nameof(PasteColumnValue));
            }
        }

        public Command CmdCopy { get; }

        public Command CmdPaste { get; }

        public ClipBoardPopupViewModel()
        {
            CmdCopy = new Command(CopyTapped);
            CmdPaste = new Command(PasteTapped);
        }

        private async void CopyTapped()
        {
            try
            {
                await Clipboard.SetTextAsync(App.Instance.oDialPadPage.oDialPadPageViewModel.InputString);
                // The toast follows only a successful copy; a failure is just logged.
                Utilities.ToastMessage(AppStrings.TextCopy);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Runs after success and failure alike, so a tap closes the popup whether or not
                // the copy worked.
                await ClosePopup();
            }
        }

        /// <summary>
        /// Only the characters a phone number can hold are pasted.
        /// </summary>
        private async void PasteTapped()
        {
            try
            {
                var text = await Clipboard.GetTextAsync();
                // An empty clipboard leaves the current input unchanged.
                if (!string.IsNullOrEmpty(text))
                {
                    // Keeps digits and + * # , in their order, e.g. "+1 (555) 123-4567" becomes
                    // "+15551234567"; text with none of these characters leaves the input empty.
                    App.Instance.oDialPadPage.oDialPadPageViewModel.InputString = new string(text.Where(c => char.IsDigit(c) || c == '+' || c == '*' || c == '#' || c == ',').ToArray());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                await ClosePopup();
            }
        }

        private async System.Threading.Tasks.Task ClosePopup()
        {
            try
            {
                // Popping only when a popup is open avoids popping an empty stack; errors here are
                // logged rather than rethrown into the finally blocks.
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
