using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignoutPopup : PopupPage
    {
        public SignoutPopup()
        {
            InitializeComponent();
        }
    }

}
