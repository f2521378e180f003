/*
 * A partial popup page whose constructor only loads the controls described in its compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.Xaml;
using CalbeVio.CustomControls;
using CalbeVio.ViewModels;
using Acr.UserDialogs;


namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockCallerPage : PopupPage
    {
        public BlockCallerPage()
        {
            // Named XAML elements stay unassigned until this call runs.
            InitializeComponent();
        }
    }
}
