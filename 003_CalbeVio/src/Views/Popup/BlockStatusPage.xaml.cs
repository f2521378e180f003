/*
 * Shows a popup page and sets its binding context to the block-caller view model instance the
 * caller passes in.
 */
using Rg.Plugins.Popup.Pages;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Popup
{
    public partial class BlockStatusPage : PopupPage
    {
        public BlockStatusPage(BlockCallerPageViewModel blockCallerPageViewModel)
        {
            InitializeComponent();
            BindingContext = blockCallerPageViewModel;
        }
    }
}
