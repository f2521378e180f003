/*
 * Shows a popup page whose XAML bindings read from a view model that the caller supplies.
 */
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockStatusPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public BlockStatusPage(BlockCallerPageViewModel blockCallerPageViewModel)
        {
            InitializeComponent();

            // This is set after InitializeComponent, so the controls built from the XAML resolve
            // their bindings against this view model.
            BindingContext = blockCallerPageViewModel;
        }
    }
}
