/*
 * Popup page whose layout comes from XAML, loaded by InitializeComponent.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Popup
{
    public partial class SignoutPopup : PopupPage
    {
        public SignoutPopup()
        {
            InitializeComponent();
        }
    }

}
