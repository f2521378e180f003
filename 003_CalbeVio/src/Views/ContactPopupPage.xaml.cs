/*
 * Code-behind for a popup page: the constructor builds the XAML view, sets a grid row height from
 * a screen-based value and binds a contacts view model given the page's Navigation, and a tap
 * handler closes the topmost popup.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ContactPopupPage
    {
        public ContactPopupPage()
        {
            InitializeComponent();
           
            double percentageHeight = App.PercentageWithScreen(100);
            // A GridLength built from a single number is an absolute height, assigned through the
            // property so bindings get notified.
            ContactsPopupRow = new GridLength(percentageHeight );
            
            BindingContext = new ContactsPopupViewModel(Navigation);
        }

        public GridLength contactsPopupRow;

        public GridLength ContactsPopupRow
        {
            get => contactsPopupRow;

            set
            {

                // Skipping equal values avoids raising a change notification when nothing changed.
                if (Equals(contactsPopupRow, value))
                    return;

                contactsPopupRow = value;
                OnPropertyChanged();
            }
        }

        async void TapGestureRecognizerClosePopup(System.Object sender, System.EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync();
        }

    }
}
