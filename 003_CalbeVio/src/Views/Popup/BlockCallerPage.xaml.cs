/*
 * Shows a popup for blocking a caller, with each constructor building the view model from
 * different input: a number with its master id, an existing blocked-number record, or only the
 * public number. A tap on the picker arrow moves focus to the picker.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels;
using Acr.UserDialogs;
using PhoneNumbers;

namespace CalbeVio.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockCallerPage : PopupPage
    {
        public BlockCallerPage(string otherPartyNumber, string publicNumber, int masterId , string EndPoint)
        {
            InitializeComponent();
            BindingContext = new BlockCallerPageViewModel(otherPartyNumber, publicNumber, masterId, EndPoint) ;
            // Only this constructor unbinds the entry's text from the view model; the other two
            // keep the binding.
            entryBlockCaller?.RemoveBinding(Entry.TextProperty);
        }
        public BlockCallerPage(BlockedNumberWithDetail blockedNumberWithDetail, string publicNumber,string EndPoint)
        {
            InitializeComponent();
            BindingContext = new BlockCallerPageViewModel(blockedNumberWithDetail, publicNumber, EndPoint);
        }
        public BlockCallerPage(string publicNumber, string EndPoint)
        {
            InitializeComponent();
            BindingContext = new BlockCallerPageViewModel (publicNumber, EndPoint);
        }
        private void OnPickerArrowTaped(object sender, EventArgs args)
        {
            // Lets a tap on the arrow act like a tap on the picker itself.
            sendCallToPicker?.Focus();
        }
    }
}
