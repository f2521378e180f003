using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    /// <summary>
    /// The terms page is a web page with the same title bar as WebViewPage.
    /// </summary>
    public class TermsandConditionsPageViewModel : WebViewPageViewModel
    {
        public TermsandConditionsPageViewModel(INavigation navigation) : base(navigation)
        {
        }
    }
}
