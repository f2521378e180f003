/*
 * Compose screen for a new text message, whose recipient can be preset from a contact, a phone
 * string or a raw destination value. Editing the recipient field drops a preselected named
 * contact, and oPhoneActive then follows the view model's DestinationNumber. When the page is
 * detached from its parent, Clear wipes the typed text, recipient and chosen public number.
 */
using Plugin.ContactService.Shared;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.TextMessage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewMessagePage : ContentPage
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        public ViewModels.TextMessage.NewMessagePageViewModel oNewMessagePageViewModel;
        public string oPhoneActive;
        /// <summary>
        /// Set only when a contact is passed in, and reset to null once the user edits the
        /// recipient field.
        /// </summary>
        public Contact oContactActive;
        public bool sentFailedError = true;
        public string oSelectedPublicNumber;

         public NewMessagePage(Contact oContact = null, string oPhone = null, string inTo = null, string oPublicNumber = null)
         {
            try
            {
                InitializeComponent();
                BindingContext = oNewMessagePageViewModel = new ViewModels.TextMessage.NewMessagePageViewModel(Navigation);
                // Kept for the page's lifetime until Clear sets it to an empty string.
                oSelectedPublicNumber = oPublicNumber;
                destinationNumberEntry.TextChanged += ToContactsTextChanged;
                // A contact or phone given later overrides inTo, since they assign
                // DestinationNumber after it.
                if (inTo != null)
                {
                    oNewMessagePageViewModel.DestinationNumber = inTo;
                }
                if (oContact != null)
                {
                    // For a contact with Name "Ann" and Number "555", the field shows "Ann" while
                    // oPhoneActive holds "555".
                    oNewMessagePageViewModel.DestinationNumber = !string.IsNullOrEmpty(oContact.Name) ? oContact.Name : oContact.Number;
                    oContactActive = oContact;
                    oPhoneActive = oContact.Number;
                }
                else if (oPhone != null)
                {
                    oNewMessagePageViewModel.DestinationNumber = oPhone;
                    oPhoneActive = oPhone;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void ToContactsTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A named contact shows its name rather than a number, so any edit clears the
                // whole field and the contact rather than editing the name text.
                if (oContactActive != null && !string.IsNullOrEmpty(oContactActive.Name))
                {
                    oPhoneActive = "";
                    oNewMessagePageViewModel.DestinationNumber = "";
                    oContactActive = null;
                }

                // Reads the view model value, so the active phone becomes whatever text is now in
                // the recipient field.
                oPhoneActive = oNewMessagePageViewModel.DestinationNumber;
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnAppearing()
        {
            App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
            base.OnAppearing();
            try
            {
                imgPlusTo.IsVisible = ViewModels.Settings.AppSettingsPageViewModel.useContacts;
                // On Android, resize mode makes the window shrink above the soft keyboard.
                if (Device.RuntimePlatform == "Android")
                {
                    Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected async override void OnParentSet()
        {
            try
            {
                // A null Parent means the page has been removed, so its draft state is reset.
                if(Parent == null)
                {
                    await Clear();

                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnParentSet();
        }

        public async Task Clear()
        {
            try
            {
                // The UI reset is queued on the main thread, so the returned task completes before
                // it runs, while oPhoneActive is cleared at once.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        inputBarView.clearText();
                        oNewMessagePageViewModel.DestinationNumber = "";
                        oSelectedPublicNumber = "";
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });

                oPhoneActive = null;
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void UnFocusEntry()
        {
            destinationNumberEntry?.Unfocus();
        }
    }
}
