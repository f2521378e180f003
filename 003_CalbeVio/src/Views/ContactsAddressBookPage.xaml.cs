/*
 * Shows one contact's phone numbers and hands a tapped number back to the shared new-message page
 * held on App.Instance. The constructor wraps the given contact in a ContactsAddressbookViewModel
 * that is both the binding context and the store of the chosen contact. Tapping a phone reduces it
 * to dial characters, fills the new-message page's destination, active contact and active phone,
 * then pops this page and one more page from the new-message page's navigation. Every handler logs
 * exceptions instead of rethrowing them.
 */
using NLog;
using Plugin.ContactService.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactsAddressBookPage : ContentPage, IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public ContactsAddressbookViewModel oContactsAddressbookViewModel;
        public Contact oContact;

        public ContactsAddressBookPage(Contact inContact)
        {
            try
            {
                InitializeComponent();

                this.oContact = inContact;

                // The view model gets this page and the contact; the same instance is kept in a
                // field because the handlers below read and replace its oContact.
                BindingContext = oContactsAddressbookViewModel = new ContactsAddressbookViewModel(this, this.oContact);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Calls the dashboard with false each time the page appears.
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task Clear()
        {
        }

        async void lvPhones_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem below raises the tap and selection events again with a
                // null item, which this check ignores.
                if (e.Item == null)
                {
                    return;
                }

                (sender as ListView).SelectedItem = null;
                String inNumber = e.Item.ToString();

                //Strip away the phonelabels, spaces and braces around phone numbers
                oContactsAddressbookViewModel.oContact.Number = new string(inNumber.Where(c => Char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());

                App.Instance.oNewMessagePage.oContactActive = null;

                // The destination shows the contact's name when it has one, otherwise the stripped
                // number.
                App.Instance.oNewMessagePage.oNewMessagePageViewModel.DestinationNumber = !string.IsNullOrEmpty(oContactsAddressbookViewModel.oContact.Name) ? oContactsAddressbookViewModel.oContact.Name : oContactsAddressbookViewModel.oContact.Number;
                App.Instance.oNewMessagePage.oContactActive = oContactsAddressbookViewModel.oContact;
                // The direct cast throws for a non-string item, and the catch below logs it.
                App.Instance.oNewMessagePage.oPhoneActive = (string)e.Item;
                await Navigation.PopAsync(AppSettings.Animations);
                await App.Instance.oNewMessagePage.Navigation.PopAsync(AppSettings.Animations);

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void lvContacts_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem == null)
                {
                    return;
                }

                // The selected item replaces the view model's contact; a non-Contact item gives
                // null.
                oContactsAddressbookViewModel.oContact = (sender as ListView).SelectedItem as Contact;
                (sender as ListView).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        async void tbiCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync(AppSettings.Animations);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
