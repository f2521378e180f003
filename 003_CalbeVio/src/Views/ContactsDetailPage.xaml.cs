/*
 * Shows one contact's details. The constructor wraps the contact in a view model and makes it the
 * binding context. Each time the page appears, it asks the app's home dashboard to show the public
 * number picker. Tapping a phone entry clears the list selection, and Cancel pops the page off the
 * navigation stack.
 */
using NLog;
using Plugin.ContactService.Shared;
using System;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class ContactsDetailPage : ContentPage , IView
    {
        /// <summary>
        /// One logger is shared by all instances; every handler here logs exceptions instead of
        /// rethrowing them.
        /// </summary>
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public ContactDetailsPageViewModel oContactDetailsPageViewModel;
        public Contact oContact;
        public ContactsDetailPage(Contact inContact)
        {
            try
            {
                InitializeComponent();
                oContact = inContact;
                // The view model gets this page's Navigation and the page itself. If
                // InitializeComponent throws, the binding context is never set.
                BindingContext = oContactDetailsPageViewModel = new ContactDetailsPageViewModel(Navigation, this, oContact);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                // A failure here is logged, and base.OnAppearing still runs.
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        public async Task Clear()
        {
           
        }

        void lvPhones_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem removes the row highlight after each tap.
                if (e.Item == null)
                    return;
                (sender as ListView).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        private async void tbiCancel_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // AppSettings.Animations decides whether the pop is animated.
                await Navigation.PopAsync(AppSettings.Animations);
            }
            #region Exception
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            #endregion
        }
    }
}
