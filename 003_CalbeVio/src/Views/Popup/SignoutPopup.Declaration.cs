using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

namespace CalbeVio.Views.Popup
{
    public partial class SignoutPopup : PopupPage
    {

    }
}
