using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

namespace CalbeVio.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignoutPopup : PopupPage
    {

    }
}
