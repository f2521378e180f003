/*
 * Hosts a popup whose view model comes from one of three constructors: a treatment with configure
 * details and forward type, configure details with forward type, or an email string with a page
 * name. Typing handlers then act on that view model. Forwarding-number edits are reformatted and
 * enable saving only at full length. Email edits drop a trailing disallowed character. Taps focus
 * the pickers, and the three save buttons shrink while pressed and restore 100 ms after release.
 */
using Plugin.InputKit.Shared.Helpers;
using Rg.Plugins.Popup.Pages;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static CalbeVio.Helper.AppStates;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditNumberPopupPage : PopupPage
    {
        public EditNumberPopupViewModel oEditNumberPopupViewModel;

        public EditNumberPopupPage(Treatment treatment, ConfigureDetails configureDetails, ForwardType forwardType)
        {
            InitializeComponent();
            // The field and the BindingContext point at one view model, so the handlers below edit
            // the same instance the XAML bindings show.
            this.BindingContext = oEditNumberPopupViewModel = new EditNumberPopupViewModel(treatment,configureDetails, forwardType);

        }
        public EditNumberPopupPage(ConfigureDetails configureDetails, ForwardType forwardType)
        {
            InitializeComponent();
            this.BindingContext = oEditNumberPopupViewModel = new EditNumberPopupViewModel(configureDetails,forwardType);

        }

        public EditNumberPopupPage(string emails, string pageName)
        {
            InitializeComponent();
            this.BindingContext = oEditNumberPopupViewModel = new EditNumberPopupViewModel(emails, pageName);
        }

        private void Picker_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker from a tap lets a surrounding tappable area open it.
            Secondspicker.Focus();
        }

        private void ForwardNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                this.oEditNumberPopupViewModel.ForwardingNumber = this.oEditNumberPopupViewModel.FormatPhoneNumber(this.oEditNumberPopupViewModel.ForwardingNumber);
                // Saving is enabled only when the formatted number is exactly 14 characters long.
                // A null view model or number yields a null length, which is not 14, so saving
                // stays off.
                oEditNumberPopupViewModel.CanSave = oEditNumberPopupViewModel?.ForwardingNumber?.Length == 14;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        private void UserPicker_Tapped(object sender, EventArgs e)
        {
            Userpicker.Focus();
        }
        private void EmailEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // When the text contains any character outside the allowed set, only the last
                // character is removed, on the assumption that it was just typed; for example
                // "ab<" becomes "ab".
                if ((e != null && !string.IsNullOrWhiteSpace(oEditNumberPopupViewModel.EmailAddress) && !Regex.IsMatch(oEditNumberPopupViewModel.EmailAddress, "^[a-zA-Z0-9-@&%$#^*?/\\|!~`._\\s]+$")))
                {
                    oEditNumberPopupViewModel.EmailAddress = oEditNumberPopupViewModel.EmailAddress.Substring(0, oEditNumberPopupViewModel.EmailAddress.Length - 1);
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        private void Save_Pressed(object sender, EventArgs e)
        {
            // Pressing shrinks the button to 90 percent as touch feedback.
            emailSaveButton.Scale = 0.9;
        }
        private async void Save_Released(object sender, EventArgs e)
        {
            // The short delay keeps the shrunken state visible before the button returns to full
            // size.
            await Task.Delay(100);
            emailSaveButton.Scale = 1;
        }

        private void Forwarding_Save_Pressed(object sender, EventArgs e)
        {
            forwardingSaveButton.Scale = 0.9;
        }
        private async void Forwarding_Save_Released(object sender, EventArgs e)
        {
            await Task.Delay(100);
            forwardingSaveButton.Scale = 1;
        }
        private void WebDialer_Save_Pressed(object sender, EventArgs e)
        {
             webDialerSaveButton.Scale = 0.9;
        }
        private async void WebDialer_Save_Released(object sender, EventArgs e)
        {
            await Task.Delay(100);
            webDialerSaveButton.Scale = 1;
        }

    }


}
