/*
 * Shows a popup whose XAML content is bound to a BlockCallerPageViewModel. Each of the four
 * constructors loads the layout, then passes its own set of arguments to the matching view-model
 * constructor. Apart from that binding context, the page keeps no state.
 */
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteBlockCallerPage : PopupPage
    {
        public DeleteBlockCallerPage(ConfigureDetails oConfigureDetails, VoiceMailResponse oVoiceMailResponse,string VoiceName)
        {
            // InitializeComponent runs first so the XAML elements exist before the binding context
            // is set and their bindings resolve.
            InitializeComponent();
            BindingContext = new BlockCallerPageViewModel(oConfigureDetails, oVoiceMailResponse, VoiceName);
        }

        public DeleteBlockCallerPage(string formattedNumber, string publicNumber, int id)
        {
            InitializeComponent();
            // Unlike the other constructors, this one adds a fixed "delete" argument that does not
            // come from its caller.
            BindingContext = new BlockCallerPageViewModel(formattedNumber,publicNumber,id,"delete");
        }

        public DeleteBlockCallerPage(ConfigureDetails oConfigureDetails, Treatment treatment, string VoiceName)
        {
            InitializeComponent();
            BindingContext = new BlockCallerPageViewModel(oConfigureDetails,treatment, VoiceName);
        }

        public DeleteBlockCallerPage(ConfigureDetails oConfigureDetails, ObservableCollection<FaxNotificationEmail> emailItems, string Emails, int SelectedItem, string PageName)
        {
            InitializeComponent();
            // The email collection, its text and the selected index go to the view model
            // unchanged.
            BindingContext = new BlockCallerPageViewModel(oConfigureDetails,emailItems, Emails, SelectedItem, PageName);
        }
    }
}
