/*
 * Displays a popup page whose XAML bindings are backed by a view model built from the given
 * forwarding items and configuration details.
 */
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Pages;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;
using CalbeVio.ViewModels.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallForwardingPopupPage : PopupPage
    {
        public CallForwardingPopupPage(ObservableCollection<CallForwardingItems> lstItems, ConfigureDetails oConfigureDetails)
        {
            InitializeComponent();
            // Setting the context after InitializeComponent lets the XAML bindings created there
            // resolve against this view model.
            this.BindingContext = new CallForwardingPopupViewModel(lstItems, oConfigureDetails);
        }
    }
}
