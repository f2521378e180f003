/*
 * A popup page whose constructors load the XAML, size shared dropdown resources to the screen, and
 * bind a view model built from whichever inputs the caller has.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.ViewModels;

namespace CalbeVio.Views
{
    public partial class BlockCallerPage : PopupPage
    {
        public BlockCallerPage(string otherPartyNumber, string publicNumber, int masterId, string EndPoint)
        {
            InitializeComponent();
            ResourceStyles();
            BindingContext = new BlockCallerPageViewModel(otherPartyNumber, publicNumber, masterId, EndPoint);
            // Only this constructor drops the entry's Text binding, so after this the entry and
            // the view model no longer update each other.
            entryBlockCaller.RemoveBinding(Entry.TextProperty);
        }

        public BlockCallerPage(Helper.BravetoAPI.BlockedNumberWithDetail blockedNumberWithDetail, string publicNumber, string EndPoint)
        {
            InitializeComponent();
            ResourceStyles();
            BindingContext = new BlockCallerPageViewModel(blockedNumberWithDetail, publicNumber, EndPoint);
        }

        public BlockCallerPage(string publicNumber, string EndPoint)
        {
            InitializeComponent();
            ResourceStyles();
            BindingContext = new BlockCallerPageViewModel(publicNumber, EndPoint);
        }

        public void ResourceStyles()
        {
            // These keys live in application-wide resources, so every page reading them gets the
            // new right-only margin and size.
            Application.Current.Resources["DropdownMargin"] = new Thickness(0, 0, App.PercentageWithScreen(3), 0);
            Application.Current.Resources["DropdownHeightWidth"] = App.PercentageWithScreen(4);
        }
        void OnPickerArrowTaped(object sender, EventArgs args)
        {
            // The arrow tap is forwarded by focusing the picker.
            sendCallToPicker.Focus();
        }
    }
}
